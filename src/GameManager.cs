using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's one T, made on first use and made again once its object is gone.
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}

namespace Com.MineTra.Mobile.L169P
{
    public class GameManager : UnitySingleton<GameManager>
    {
        public Language Language = new Language();
        public GameData Data = new GameData();
    }
}

/// <summary>
/// The game's strings: the key=value lines of Resources/language.
/// </summary>
public class Language
{
    private Dictionary<string, string> strings = new Dictionary<string, string>();

    public Language()
    {
        foreach (string line in Resources.Load<TextAsset>("language").text.Split('\n'))
        {
            int i = line.IndexOf('=');
            if (i > 0)
            {
                strings[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }
    }

    public string GetString(string key, string defaultValue)
    {
        string value;
        return strings.TryGetValue(key, out value) ? value : defaultValue;
    }
}

public class GameData
{
    public MysteryData mystery = new MysteryData();
}

/// <summary>
/// The mystery mode. Nothing in this code sets isGuide; while it is set the guide chain stops.
/// </summary>
public class MysteryData
{
    public bool isGuide;
}

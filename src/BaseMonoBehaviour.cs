using UnityEngine;
using Com.MineTra.Mobile.L169P;

/// <summary>
/// The game's scripts reach the managers, the main screen and the tables through this base.
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
    protected GameManager Manager
    {
        get { return UnitySingleton<GameManager>.Instance; }
    }

    protected main main
    {
        get { return main.instance; }
    }

    protected CacheData Cache
    {
        get { return CacheData.Instance; }
    }

    protected GameData Data
    {
        get { return Manager.Data; }
    }
}

public static class Debuger
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}

public static class ToolKit
{
    /// <summary>
    /// A copy of the prefab at path under parent, named name; gives its T.
    /// </summary>
    public static T loadPrefab<T>(string path, Transform parent, string name) where T : Component
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(path), parent);
        go.name = name;
        return go.GetComponent<T>();
    }
}

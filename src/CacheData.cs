using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's tables, read once from Resources.
/// </summary>
public class CacheData
{
    public static readonly CacheData Instance = new CacheData();
    public CacheWrap<guide> GuideList = new CacheWrap<guide>();
    public CacheWrap<guide_trigger> GuideTriggerList = new CacheWrap<guide_trigger>();
}

/// <summary>
/// The rows of the table named after T: tab-separated text, a header line of field names, the
/// first column the key. A key that isn't there gives null.
/// </summary>
public class CacheWrap<T> where T : class, new()
{
    private Dictionary<string, T> rows = new Dictionary<string, T>();

    public CacheWrap()
    {
        string[] lines = Resources.Load<TextAsset>(typeof(T).Name).text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        string[] fields = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            T row = new T();
            for (int j = 0; j < fields.Length; j++)
            {
                FieldInfo field = typeof(T).GetField(fields[j]);
                field.SetValue(row, Convert.ChangeType(cells[j], field.FieldType));
            }
            rows[cells[0]] = row;
        }
    }

    public T this[object key]
    {
        get
        {
            T row;
            rows.TryGetValue(key.ToString(), out row);
            return row;
        }
    }
}

public class guide
{
    public int id;
    public int next_id;
    public int click;
    public int type;
    public int style;
    public string movie;
    public string voice;
    public string model;
    public string desc;
}

public class guide_trigger
{
    public string trigger;
    public int guide_id;
}

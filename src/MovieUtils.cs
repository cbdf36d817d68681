using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Helpers for the cutscenes. Delays and shakes run on this singleton, so they go on while their
/// object is hidden; a delay is dropped once its object is destroyed.
/// </summary>
public class MovieUtils : UnitySingleton<MovieUtils>
{
    /// <summary>
    /// The T on go, else a new one.
    /// </summary>
    public static T getComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    public static void delayCall(GameObject go, float seconds, Action callback)
    {
        Instance.StartCoroutine(delay(go, seconds, callback));
    }

    private static IEnumerator delay(GameObject go, float seconds, Action callback)
    {
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            yield return null;
        }
        if (go)
        {
            callback();
        }
    }

    /// <summary>
    /// Moves go to times random spots within range of origin, interval seconds apart; with back it
    /// ends at origin.
    /// </summary>
    public static void shake(GameObject go, float range, Vector3 origin, int times, float interval, bool back)
    {
        if (times == 0)
        {
            if (back)
            {
                go.transform.localPosition = origin;
            }
            return;
        }
        go.transform.localPosition = origin + new Vector3(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range));
        delayCall(go, interval, delegate()
        {
            shake(go, range, origin, times - 1, interval, back);
        });
    }
}

// Small working replacement for the NGUI members that the game's code calls (NGUI can't be had
// here): event delegates, tweens, widgets, sprite animation, the typewriter, click listeners,
// NGUITools.AddChild and UICamera.mainCamera. Art is placeholder: sprites are names only.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private Callback callback;
    private bool oneShot;

    /// <summary>
    /// Adding a callback that is already in the list does nothing.
    /// </summary>
    public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (!list.Exists(d => d.callback == callback))
        {
            list.Add(new EventDelegate { callback = callback, oneShot = oneShot });
        }
    }

    /// <summary>
    /// Runs each delegate once and removes the one-shot ones; those added meanwhile wait for the
    /// next run.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            if (d.oneShot)
            {
                list.Remove(d);
            }
            d.callback();
        }
    }
}

public class UIWidget : MonoBehaviour
{
    public float alpha = 1;
}

public class UIPanel : UIWidget
{
    public Vector2 clipOffset;
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>
/// Placeholder art: the names of the atlas's sprites.
/// </summary>
public class UIAtlas
{
    public List<string> sprites = new List<string>();
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;

    /// <summary>
    /// Placeholder art has no size to take.
    /// </summary>
    public void MakePixelPerfect()
    {
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

/// <summary>
/// After delay, goes from 'from' to 'to' over duration, then stops and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float elapsed;

    public void ResetToBeginning()
    {
        elapsed = 0;
        apply(0);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float factor = duration > 0 ? System.Math.Min(1, (elapsed - delay) / duration) : 1;
        apply(factor);
        if (factor >= 1)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void apply(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void apply(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    protected override void apply(float factor)
    {
        GetComponent<UIWidget>().alpha = from + (to - from) * factor;
    }
}

/// <summary>
/// Plays on the UISprite of its object the atlas's sprites whose names begin with namePrefix.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = "";
    public bool loop = true;
    public int framesPerSecond = 30;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private bool playing;
    private int index;
    private float elapsed;

    public void Play()
    {
        playing = true;
    }

    public void ResetToBeginning()
    {
        index = 0;
        elapsed = 0;
        showFrame();
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < 1f / framesPerSecond)
        {
            return;
        }
        elapsed -= 1f / framesPerSecond;
        if (index + 1 < frames().Count)
        {
            index++;
        }
        else if (loop)
        {
            index = 0;
        }
        else
        {
            playing = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        showFrame();
    }

    List<string> frames()
    {
        return GetComponent<UISprite>().atlas.sprites.FindAll(s => s.StartsWith(namePrefix));
    }

    void showFrame()
    {
        List<string> names = frames();
        if (index < names.Count)
        {
            GetComponent<UISprite>().spriteName = names[index];
        }
    }
}

/// <summary>
/// Reveals its label's text at a steady rate of characters a second.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public bool isActive { get; private set; }
    private string fullText;
    private float shown;

    public void ResetToBeginning()
    {
        fullText = GetComponent<UILabel>().text;
        shown = 0;
        isActive = true;
        reveal();
    }

    public void Finish()
    {
        if (isActive)
        {
            shown = fullText.Length;
            reveal();
        }
    }

    void Update()
    {
        if (isActive)
        {
            shown += charsPerSecond * Time.deltaTime;
            reveal();
        }
    }

    void reveal()
    {
        int count = System.Math.Min(fullText.Length, (int)shown);
        GetComponent<UILabel>().text = fullText.Substring(0, count);
        if (count == fullText.Length)
        {
            isActive = false;
            EventDelegate.Execute(onFinished);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

public static class NGUITools
{
    /// <summary>
    /// A live copy of prefab under parent, at its origin, unrotated and unscaled.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

public class UICamera : MonoBehaviour
{
    private static UICamera current;

    public static Camera mainCamera
    {
        get { return current.GetComponent<Camera>(); }
    }

    void Awake()
    {
        current = this;
    }
}

using System;
using UnityEngine;

/// <summary>
/// A guide movie: plays its prefab's animation once, then runs the callback.
/// </summary>
public class GuideMovie1 : MonoBehaviour
{
    public UISpriteAnimation anim;

    public void showGuide(Action callback)
    {
        anim.ResetToBeginning();
        anim.Play();
        EventDelegate.Add(anim.onFinished, delegate()
        {
            callback();
        }, true);
    }
}

public class GuideMovie2 : GuideMovie1
{
}

using System;
using UnityEngine;

/// <summary>
/// The guide's message box: a step's text and its speaker.
/// </summary>
public class GuideMessage : MonoBehaviour
{
    public UILabel desc;
    public UISprite model;
    private Action callback;

    public void show(string text, string speaker, Action onTalk)
    {
        desc.text = text;
        model.spriteName = speaker;
        callback = onTalk;
    }

    /// <summary>
    /// Moves the message on: runs its callback, once, where there is one.
    /// </summary>
    public void showTalk()
    {
        if (callback != null)
        {
            Action act = callback;
            callback = null;
            act();
        }
    }
}

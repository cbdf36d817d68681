/*
 * Drives the built scene from standard input. Main reads lines until input ends, splits each on
 * spaces and hands the words to run, which picks a command by its first word and calls the
 * cutscene, terms page or guide objects that Scene.build wired up. A command counts as done only
 * when run returns true. An unknown command, a missing object or a malformed argument prints the
 * line back as skipped, and the loop moves on to the next line.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene, then runs the commands of standard input, one a line, and
/// makes the calls that the rest of the game would make.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.build();
        string line;
        // Console.ReadLine gives null at the end of input. One scene serves every line, so each
        // command sees what earlier ones left behind.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool done;
            try
            {
                // A line of only spaces has no words, counts as done and prints nothing.
                done = words.Length == 0 || run(scene, words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // These three cover a bad number, an unknown direction name, and a command missing
                // its argument, such as "wait" alone.
                done = false;
            }
            if (!done)
            {
                Console.WriteLine("skipped: " + line);
            }
        }
    }

    static bool run(Scene scene, string[] words)
    {
        GuideManager guide = scene.guide;
        switch (words[0])
        {
            case "wait":
                // Invariant culture, so "0.5" parses the same under any locale.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
            case "click":
                return Host.Click(words[1]);
            case "look":
                foreach (GameObject root in Host.roots)
                {
                    look(root.transform, "");
                }
                return true;
            case "cg":
                scene.cg.show(() => Console.WriteLine("[cg] over"));
                return true;
            case "scroll":
                scene.page.message.clipOffset = new Vector2(0, float.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
            case "guide":
                guide.showGuide(int.Parse(words[1]));
                return true;
            case "trigger":
                guide.checkShow(words[1]);
                return true;
            case "bind":
                return bind(guide, words);
            case "unbind":
                GameObject btn = GameObject.Find(words[1]);
                if (btn != null)
                {
                    guide.unbind(btn);
                }
                return btn != null;
            case "onfinish":
                int id = int.Parse(words[1]);
                // Each command declares its own id, so each callback prints the number it was
                // bound with.
                guide.bindFinish(id, () => Console.WriteLine("[guide] finished " + id));
                return true;
            case "checkguide":
                guide.checkGuide();
                return true;
            case "next":
                guide.checkNext();
                return true;
        }
        return false;
    }

    /// <summary>
    /// bind NAME ID [UP|DOWN|LEFT|RIGHT] [noclick]
    /// </summary>
    static bool bind(GuideManager guide, string[] words)
    {
        GameObject btn = GameObject.Find(words[1]);
        if (btn == null)
        {
            return false;
        }
        GuideManager.Dir dir = GuideManager.Dir.UP;
        bool noClick = false;
        // Words after the id may come in any order, and the last direction given wins. For
        // example, "bind bagBtn 3 LEFT noclick" gives LEFT with noClick set, while "bind bagBtn 3"
        // keeps UP and leaves the button clickable.
        for (int i = 3; i < words.Length; i++)
        {
            if (words[i] == "noclick")
            {
                noClick = true;
            }
            else
            {
                // This overload is case-sensitive, so "left" throws an ArgumentException and the
                // line is skipped.
                dir = Enum.Parse<GuideManager.Dir>(words[i]);
            }
        }
        // The id is parsed only after the object is found, so an unknown name returns false even
        // when the id is also bad.
        guide.bind(btn, int.Parse(words[2]), Vector2.zero, dir, noClick);
        return true;
    }

    /// <summary>
    /// Prints each active object, indented, with its local position and its text or sprite.
    /// </summary>
    static void look(Transform t, string indent)
    {
        // An inactive object is left out together with its whole subtree, because its children are
        // never visited.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        UILabel label = t.GetComponent<UILabel>();
        UISprite sprite = t.GetComponent<UISprite>();
        Console.WriteLine(indent + t.gameObject.name + " " + t.localPosition + (label != null ? " \"" + label.text + "\"" : "") + (sprite != null ? " [" + sprite.spriteName + "]" : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            look(t.GetChild(i), indent + "  ");
        }
    }
}

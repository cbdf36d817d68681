/*
 * Builds the UI hierarchy in code under an inactive root, fills the public fields the panels read,
 * and activates the root only at the end. Each panel has its own builder. All of them go through
 * add, which makes a named child at a local position, and through the sprite, label, button and
 * animation helpers built on it. Templates live under a separate prefabs object that is never
 * activated: the hero avatar for the cutscene and the two guide movies, which go into Host.prefabs
 * by path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code, as Unity would load them, the scene objects and prefabs that the panels' public
/// fields expect, then starts them. Art is a blank placeholder: sprite names only.
/// </summary>
public class Scene
{
    public CGPanel1 cg;
    public ClausePanel page;
    public GuideManager guide;
    public main mainScreen;

    public static Scene build()
    {
        Host.Reset();
        Scene scene = new Scene();
        GameObject root = new GameObject("UI Root");
        // The root stays inactive while the fields are filled, and build activates it as its last
        // step.
        root.SetActive(false);
        GameObject prefabs = new GameObject("prefabs");
        // This object is never activated, so the templates under it never run themselves.
        prefabs.SetActive(false);

        // The camera comes first. UICamera records itself as current when it wakes, and
        // UICamera.mainCamera reads the Camera on this same object.
        add<Camera>(root, "camera").gameObject.AddComponent<UICamera>();
        scene.mainScreen = buildMain(root);
        scene.page = buildPage(root);
        scene.cg = buildCutscene(root, prefabs);
        scene.guide = buildGuide(root);
        Host.prefabs["panles/guide/movie1"] = movie<GuideMovie1>(prefabs, "movie1");
        Host.prefabs["panles/guide/movie2"] = movie<GuideMovie2>(prefabs, "movie2");
        root.SetActive(true);
        return scene;
    }

    static main buildMain(GameObject root)
    {
        main screen = add<main>(root, "main");
        screen.chatPanel = label(screen.gameObject, "chatPanel", "chat", 0, -200).gameObject;
        screen.hero = sprite(screen.gameObject, "hero", 0, -100).gameObject;
        screen.indexPanel = sprite(screen.gameObject, "indexPanel").gameObject;
        screen.indexPanel.SetActive(false);
        // Only these two buttons get a UIButton and a click listener, which prints the pressed
        // object's name.
        foreach (GameObject btn in new[] { button(sprite(screen.gameObject, "bagBtn", 300, -250)), button(sprite(screen.gameObject, "shopBtn", -300, -250)) })
        {
            btn.AddComponent<UIButton>();
            UIEventListener.Get(btn).onClick = go => Console.WriteLine("[main] " + go.name + " pressed");
        }
        return screen;
    }

    static ClausePanel buildPage(GameObject root)
    {
        ClausePanel page = add<ClausePanel>(root, "page");
        page.message = add<UIPanel>(page.gameObject, "message");
        page.gb = new List<GameObject>();
        // Section i sits at y = -530·i inside the message panel, so section 23 is at -12190, far
        // below the first; the scroll command pans through them.
        for (int i = 0; i < 24; i++)
        {
            page.gb.Add(label(page.message.gameObject, "section" + i, "Terms, section " + i, 0, -530 * i).gameObject);
        }
        page.privaceBtn = button(label(page.gameObject, "privaceBtn", "Privacy", 200, 280));
        page.clauseBtn = button(label(page.gameObject, "clauseBtn", "Terms", -200, 280));
        page.descTxt100 = label(page.gameObject, "descTxt100", "Privacy policy").gameObject;
        page.descTxt100.SetActive(false);
        return page;
    }

    static CGPanel1 buildCutscene(GameObject root, GameObject prefabs)
    {
        CGPanel1 cg = add<CGPanel1>(root, "cg");
        GameObject panel = cg.gameObject;
        panel.AddComponent<UIPanel>();
        // The hero template is built under the prefabs object, not under the cutscene panel.
        cg.heroPrefab = avatar(prefabs, "hero").gameObject;
        cg.testBtn = button(label(panel, "testBtn", "Skip", 400, 280));
        cg.testAvatar = avatar(panel, "testAvatar");
        cg.map = sprite(panel, "map").gameObject;
        cg.earthBg = sprite(panel, "earthBg").gameObject;
        cg.earthBg2 = sprite(panel, "earthBg2").gameObject;
        cg.yunshi = sprite(panel, "yunshi").gameObject;
        cg.stone = animation(panel, "stone", "stonejump", 6, false);
        cg.stoneSprite = cg.stone.GetComponent<UISprite>();
        // The stone's atlas then holds stonejump0001–0006 and stand0001–0004. The animation plays
        // only names that start with its prefix, so the stand frames stay out of it.
        addFrames(cg.stoneSprite.atlas, "stand", 4);
        cg.star = animation(panel, "star", "star", 4, true);
        cg.hit = animation(panel, "hit", "hit", 3, false);
        cg.chongjibo = animation(panel, "chongjibo", "chongjibo", 8, false);
        cg.chongjibo2 = animation(panel, "chongjibo2", "chongjibo2", 4, true);
        cg.stoneLight = animation(panel, "stoneLight", "stoneLight", 6, false);
        cg.showTxt = label(panel, "showTxt", "", 0, -250);
        cg.typeEffect = cg.showTxt.gameObject.AddComponent<TypewriterEffect>();
        cg.stoneLight.gameObject.SetActive(false);
        // The cutscene starts hidden as a whole, along with everything built under it.
        panel.SetActive(false);
        return cg;
    }

    static GuideManager buildGuide(GameObject root)
    {
        GuideManager guide = add<GuideManager>(root, "guide");
        guide.gameObject.AddComponent<UIPanel>();
        guide.black = button(sprite(guide.gameObject, "black"));
        guide.skip = button(label(guide.gameObject, "skip", "", 400, 280));
        guide.arrow = sprite(guide.gameObject, "arrow").gameObject;
        guide.msgBox = add<GuideMessage>(guide.gameObject, "msgBox");
        guide.msgBox.desc = label(guide.msgBox.gameObject, "desc", "");
        guide.msgBox.model = sprite(guide.msgBox.gameObject, "model", -200, 0);
        return guide;
    }

    static MovieAvatar avatar(GameObject parent, string name)
    {
        MovieAvatar avatar = add<MovieAvatar>(parent, name);
        avatar.body = sprite(avatar.gameObject, "body");
        avatar.emotion = sprite(avatar.gameObject, "emotion", 0, 60);
        avatar.talk = label(avatar.gameObject, "talk", "");
        return avatar;
    }

    /// <summary>
    /// T is GuideMovie1 or a subclass such as GuideMovie2. The anim plays ten frames named after
    /// the movie, for example movie10001 to movie10010, once, at ten a second.
    /// </summary>
    static GameObject movie<T>(GameObject prefabs, string name) where T : GuideMovie1
    {
        T movie = add<T>(prefabs, name);
        movie.anim = animation(movie.gameObject, "anim", name, 10, false);
        return movie.gameObject;
    }

    static T add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component
    {
        GameObject go = new GameObject(name);
        // A child made under the inactive root or prefabs object stays asleep until build
        // activates the root.
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go.AddComponent<T>();
    }

    static UISprite sprite(GameObject parent, string name, float x = 0, float y = 0)
    {
        UISprite sprite = add<UISprite>(parent, name, x, y);
        sprite.spriteName = name;
        return sprite;
    }

    static UILabel label(GameObject parent, string name, string text, float x = 0, float y = 0)
    {
        UILabel label = add<UILabel>(parent, name, x, y);
        label.text = text;
        return label;
    }

    static GameObject button(Component widget)
    {
        // A button here is only a BoxCollider on the widget's object, and that object is returned.
        widget.gameObject.AddComponent<BoxCollider>();
        return widget.gameObject;
    }

    /// <summary>
    /// A sprite animation whose placeholder frames are prefix0001 and on, ten a second.
    /// </summary>
    static UISpriteAnimation animation(GameObject parent, string name, string prefix, int frames, bool loop)
    {
        UISprite image = sprite(parent, name);
        image.atlas = new UIAtlas();
        addFrames(image.atlas, prefix, frames);
        UISpriteAnimation animation = image.gameObject.AddComponent<UISpriteAnimation>();
        animation.namePrefix = prefix;
        animation.loop = loop;
        // At ten a second, a non-looping animation of 6 frames shows frame 1, steps through frames
        // 2 to 6 over five ticks, and fires onFinished on the sixth tick, 0.6 seconds after it
        // starts.
        animation.framesPerSecond = 10;
        // Shows the first frame before anything calls Play.
        image.spriteName = prefix + "0001";
        return animation;
    }

    static void addFrames(UIAtlas atlas, string prefix, int frames)
    {
        for (int i = 1; i <= frames; i++)
        {
            // Frame numbers start at 1 and have four digits: i = 1 gives prefix0001. With frames
            // set to 0, nothing is added.
            atlas.sprites.Add(prefix + i.ToString("0000"));
        }
    }
}

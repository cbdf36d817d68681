/*
 * Plays the CGPanel1 cutscene through the host, one 1/30 s frame at a time, and checks what it
 * showed and how it ended. The first test records each caption when the type effect finishes and
 * each new speech line of an active avatar, then compares both, in order, with the language
 * strings. The second test checks that the skip button appears only after three seconds and that
 * skipping fades the panel out with a single callback. The assembly attribute runs the tests one
 * at a time, because the host keeps the whole scene in static lists.
 */
using System.Collections.Generic;
using System.Linq;
using Com.MineTra.Mobile.L169P;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CutsceneTests
{
    static string text(string key)
    {
        return GameManager.Instance.Language.GetString(key, null);
    }

    [Fact]
    public void showPlaysTheWholeCutsceneAndCallsBackOnce()
    {
        Scene scene = Scene.build();
        CGPanel1 cg = scene.cg;
        int calls = 0;
        List<string> captions = new List<string>();
        List<string> talks = new List<string>();
        cg.show(() => calls++);
        EventDelegate.Add(cg.typeEffect.onFinished, () => captions.Add(cg.showTxt.text), false);
        // The loop stops at the first callback or after 6000 frames (200 s at 30 frames a second),
        // whichever comes first. The extra 10 s after it gives any second callback time to show
        // up.
        for (int frame = 0; frame < 200 * 30 && calls == 0; frame++)
        {
            Host.Run(Time.deltaTime);
            foreach (MovieAvatar avatar in avatars(cg))
            {
                if (avatar.talk.gameObject.activeInHierarchy && !talks.Contains(avatar.talk.text))
                {
                    talks.Add(avatar.talk.text);
                }
            }
        }
        Host.Run(10);

        Assert.Equal(1, calls);
        Assert.Equal(new[] { 1, 2, 3, 4 }.Select(i => text("CGPanel1.addText" + i)), captions);
        IEnumerable<string> falls = new[] { 1, 2, 3 }.Select(i => text("CGPanel1.showHeroFallDown" + i));
        IEnumerable<string> lines = new[] { 11, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }.Select(i => text("CGPanel1.showTalkMsg" + i));
        Assert.Equal(falls.Concat(lines), talks);
        Assert.Equal(-400, cg.stone.transform.localPosition.x);
        Assert.DoesNotContain(avatars(cg), a => a != cg.testAvatar);
        Assert.False(cg.gameObject.activeSelf);
    }

    static IEnumerable<MovieAvatar> avatars(CGPanel1 cg)
    {
        return Enumerable.Range(0, cg.transform.childCount).Select(i => cg.transform.GetChild(i).GetComponent<MovieAvatar>()).Where(a => a != null).ToList();
    }

    [Fact]
    public void skipButtonAppearsAfterThreeSecondsAndFadesThePanelOut()
    {
        Scene scene = Scene.build();
        int calls = 0;
        scene.cg.show(() => calls++);
        Host.Run(2.9f);
        // Click is false while no active object named testBtn with a collider exists. Checking at
        // 2.9 s and again at 3.1 s brackets the three-second mark.
        Assert.False(Host.Click("testBtn"));
        Host.Run(0.2f);

        Assert.True(Host.Click("testBtn"));
        Host.Run(0.5f);
        Assert.Equal(0, calls);
        Assert.True(scene.cg.gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.Equal(1, calls);
        Assert.False(scene.cg.gameObject.activeSelf);
        Host.Run(120);
        Assert.Equal(1, calls);
    }
}

/*
 * Checks GuideManager's chain of steps against the guide entries in CacheData, each test on a
 * fresh scene, since xUnit builds a new instance (and so runs the field initializer) for every
 * test. Steps advance through clicks on the overlay named black, clicks on cloned bound buttons,
 * checkGuide or checkNext. After each move the tests read the message box text, the guide's active
 * state and isGuide.
 */
using Com.MineTra.Mobile.L169P;
using UnityEngine;
using Xunit;

public class GuideTests
{
    Scene scene = Scene.build();

    GuideManager guide
    {
        get { return scene.guide; }
    }

    string message
    {
        get { return guide.msgBox.desc.text; }
    }

    static string desc(int id)
    {
        return CacheData.Instance.GuideList[id].desc;
    }

    [Fact]
    public void levelTriggerOpensTheIndexPanelAndTheMaskMovesTalkStepsToTheEnd()
    {
        guide.checkShow("level_2");
        Assert.True(scene.mainScreen.indexPanel.activeSelf);
        Assert.True(guide.gameObject.activeSelf);
        Assert.Equal(desc(201), message);

        Host.Click("black");
        Assert.Equal(desc(202), message);
        Host.Click("black");
        Assert.False(guide.gameObject.activeSelf);
        Assert.False(guide.isGuide);
    }

    [Fact]
    public void guideStartedByIdMovesOnAndOtherTriggersLeaveTheIndexPanel()
    {
        guide.showGuide(201);
        Host.Click("black");
        Assert.Equal(desc(202), message);

        guide.checkShow("firstLogin");
        Assert.False(scene.mainScreen.indexPanel.activeSelf);
        Assert.Equal(desc(101), message);
    }

    [Fact]
    public void tipClonesTheButtonAndItsClickPressesTheRealOne()
    {
        GameObject bag = GameObject.Find("bagBtn");
        int pressed = 0, finished = 0;
        UIEventListener.Get(bag).onClick = go => pressed++;
        // Step 102 is bound to bagBtn with the arrow on the left; 103 is bound to shopBtn pointing
        // down, with an extra true. The final false Click shows that step 103 leaves no active
        // shopBtn(Clone) with a collider.
        guide.bind(bag, 102, Vector2.zero, GuideManager.Dir.LEFT);
        guide.bind(GameObject.Find("shopBtn"), 103, Vector2.zero, GuideManager.Dir.DOWN, true);
        guide.bindFinish(102, () => finished++);
        guide.showGuide(102);

        GameObject clone = GameObject.Find("bagBtn(Clone)");
        Assert.Equal(guide.transform, clone.transform.parent);
        Assert.Equal(bag.transform.position, clone.transform.position);
        Assert.Equal(new Vector3(220, -250), guide.arrow.transform.localPosition);
        Assert.Equal(200, guide.msgBox.transform.localPosition.y);

        Host.Click("bagBtn(Clone)");
        // The clone is removed through the host's end-of-frame destroy queue, so a single frame
        // must pass before Find can return null.
        Host.Run(Time.deltaTime);
        Assert.Equal(1, pressed);
        Assert.Equal(1, finished);
        Assert.Null(GameObject.Find("bagBtn(Clone)"));
        Assert.Equal(desc(103), message);
        Assert.Equal(new Vector3(-300, -260), guide.arrow.transform.localPosition);

        Assert.False(Host.Click("shopBtn(Clone)"));
        Host.Click("black");
        Assert.Equal(desc(104), message);
    }

    [Fact]
    public void clickStepWaitsForItsButtonUntilCheckGuide()
    {
        GameObject bag = GameObject.Find("bagBtn");
        guide.bind(bag, 102);
        // With bagBtn unbound, clicking black leaves the guide on 101. Step 102 moves on only once
        // the button is bound again and checkGuide is called.
        guide.unbind(bag);
        guide.checkShow("firstLogin");
        Host.Click("black");
        Assert.Equal(desc(101), message);

        guide.bind(bag, 102);
        guide.checkGuide();
        Assert.Equal(desc(102), message);
        Assert.NotNull(GameObject.Find("bagBtn(Clone)"));
    }

    [Fact]
    public void movieStepPlaysItsPrefabOverTheOverlayAndRemovesIt()
    {
        guide.showGuide(104);
        GameObject movie = GameObject.Find("movie1");
        Assert.Equal(guide.transform, movie.transform.parent);
        Host.Click("black");
        Assert.Equal(desc(104), message);

        Host.Run(2);
        // After two seconds the movie object has been destroyed; Assert.False relies on the stub's
        // bool conversion, which is false for a destroyed object.
        Assert.False(movie);
        guide.checkNext();
        Assert.Equal(desc(105), message);

        guide.showGuide(301);
        Assert.NotNull(GameObject.Find("movie2"));
        Assert.False(guide.black.activeSelf);
    }

    [Fact]
    public void skipClosesTheOverlayEndsTheGuideAndRestoresTheMusic()
    {
        guide.checkShow("firstLogin");
        Assert.Equal(0.3f, SoundManager.Instance.music.volume);
        Host.Click("skip");
        Assert.False(guide.gameObject.activeSelf);
        Assert.False(guide.isGuide);
        Assert.Equal(1, SoundManager.Instance.music.volume);
    }

    [Fact]
    public void mysteryGuideStopsTheChain()
    {
        // With the mystery guide flag set, the chain halts after 201: the panel closes but isGuide
        // stays true.
        GameManager.Instance.Data.mystery.isGuide = true;
        guide.checkShow("level_2");
        Host.Click("black");
        Assert.False(guide.gameObject.activeSelf);
        Assert.Equal(desc(201), message);
        Assert.True(guide.isGuide);
    }
}

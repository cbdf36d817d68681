/*
 * Each test scrolls the clause page by setting the clip offset of its message panel and running
 * one 1/30 s host frame, then checks which entries of its gb list are active. One test walks three
 * scroll offsets and expects four consecutive section indices each time. The other switches to the
 * privacy text and back with the two buttons, checking the sections and counting click sounds in
 * the console output.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ClauseTests
{
    static int[] shown(ClausePanel page)
    {
        return Enumerable.Range(0, page.gb.Count).Where(i => page.gb[i].activeSelf).ToArray();
    }

    static void scroll(ClausePanel page, float y)
    {
        page.message.clipOffset = new Vector2(0, y);
        Host.Run(Time.deltaTime);
    }

    [Fact]
    public void eachScrollBandKeepsItsFourSectionsActive()
    {
        ClausePanel page = Scene.build().page;
        scroll(page, 0);
        Assert.Equal(new[] { 0, 1, 2, 3 }, shown(page));
        scroll(page, -5000);
        Assert.Equal(new[] { 8, 9, 10, 11 }, shown(page));
        scroll(page, -20000);
        Assert.Equal(new[] { 20, 21, 22, 23 }, shown(page));
    }

    [Fact]
    public void privacyAndTermsButtonsSwitchDocumentsWithTheClickSound()
    {
        ClausePanel page = Scene.build().page;
        StringWriter output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            scroll(page, -1500);
            Host.Click("privaceBtn");
            scroll(page, -2500);
            Assert.True(page.descTxt100.activeSelf);
            Assert.Empty(shown(page));

            Host.Click("clauseBtn");
            Assert.False(page.descTxt100.activeSelf);
            scroll(page, -2500);
            Assert.Equal(new[] { 4, 5, 6, 7 }, shown(page));
        }
        finally
        {
            System.Console.SetOut(console);
        }
        // The stub's AudioSource prints one line per PlayOneShot, starting "[sound] " and then the
        // clip name, so the two button clicks should give exactly two such lines for the click
        // clip.
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l.StartsWith("[sound] sound/click")));
    }
}

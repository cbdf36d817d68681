/*
 * Keeps only four neighbouring gb objects active, chosen each frame from how far the message
 * panel's clip offset has scrolled down, while the clause view is selected. The two buttons switch
 * between that view and the privacy view, which shows descTxt100, hides all gb objects and stops
 * the per-frame selection by clearing acc.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClausePanel : BaseMonoBehaviour
{
    /// <summary>
    /// Ordered sections of the clause text. Indexes are only compared and never read past Count, so
    /// a shorter list just leaves later windows with fewer objects.
    /// </summary>
    public List<GameObject> gb;
    public GameObject privaceBtn;
    public GameObject clauseBtn;
    public GameObject descTxt100;
    public UIPanel message;
    /// <summary>
    /// True while the clause view is shown; Update does nothing while it is false.
    /// </summary>
    public bool acc = true;

    public void Awake()
    {
        UIEventListener.Get(privaceBtn.gameObject).onClick = onClick;
        UIEventListener.Get(clauseBtn.gameObject).onClick = onClick;
    }
    /// <summary>
    /// Bands are 1060 units tall. y &gt;= -980 shows entries 0..3, and band k (k &gt;= 1), covering
    /// y from -980 - 1060k up to but not including -980 - 1060(k-1), shows 2k..2k+3, so
    /// neighbouring windows share two entries. For y = -2500, k is 2 and entries 4..7 are shown.
    /// </summary>
    private void Update()
    {
        if (acc) { 
        if (message.clipOffset.y >= -980)
        {
            for (int i = 0; i < gb.Count; i++)
            {
                    // Every pass walks the whole list, so entries outside the window are turned
                    // off as well as the window turned on.
                    if(i==1||i==2||i==3||i==0)
                    {
                        gb[i].gameObject.SetActive(true);
                    }
                    else { gb[i].gameObject.SetActive(false); }
              
            }
        }
        else
        {
            // The lower bound in each else branch is already implied by the failed check above, so
            // only the upper limit picks the band.
            if (message.clipOffset.y < -980 && message.clipOffset.y >= -2040)
            {
                    for (int j = 0; j < gb.Count; j++)
                    {
                        if (j == 3 || j == 4 || j == 5||j==2)
                        {
                            gb[j].gameObject.SetActive(true);
                        }
                        else { gb[j].gameObject.SetActive(false); }

                    }
                }
            else
                {
                    if (message.clipOffset.y < -2040 && message.clipOffset.y >= -3100)
                    {
                        for (int a = 0; a < gb.Count; a++)
                        {
                            if (a == 5 || a == 6 || a == 7 || a == 4)
                            {
                                gb[a].gameObject.SetActive(true);
                            }
                            else { gb[a].gameObject.SetActive(false); }

                        }
                    }
                    else
                    {
                        if (message.clipOffset.y < -3100 && message.clipOffset.y >= -4160)
                        {
                            for (int a = 0; a < gb.Count; a++)
                            {
                                if (a == 7 || a == 8 || a == 9 || a == 6)
                                {
                                    gb[a].gameObject.SetActive(true);
                                }
                                else { gb[a].gameObject.SetActive(false); }

                            }
                        }
                        else
                        {
                            if (message.clipOffset.y < -4160 && message.clipOffset.y >= -5220)
                            {
                                for (int a = 0; a < gb.Count; a++)
                                {
                                    if (a == 9 || a == 10 || a == 11 || a == 8)
                                    {
                                        gb[a].gameObject.SetActive(true);
                                    }
                                    else { gb[a].gameObject.SetActive(false); }

                                }
                            }
                            else
                            {
                                if (message.clipOffset.y < -5220 && message.clipOffset.y >= -6280)
                                {
                                    for (int a = 0; a < gb.Count; a++)
                                    {
                                        if (a == 11 || a == 12 || a == 13 || a == 10)
                                        {
                                            gb[a].gameObject.SetActive(true);
                                        }
                                        else { gb[a].gameObject.SetActive(false); }

                                    }
                                }
                                else
                                {
                                    if (message.clipOffset.y < -6280 && message.clipOffset.y >= -7340)
                                    {
                                        for (int a = 0; a < gb.Count; a++)
                                        {
                                            if (a == 13 || a == 14 || a == 15 || a == 12)
                                            {
                                                gb[a].gameObject.SetActive(true);
                                            }
                                            else { gb[a].gameObject.SetActive(false); }

                                        }
                                    }
                                    else
                                    {
                                        if (message.clipOffset.y < -7340 && message.clipOffset.y >= -8400)
                                        {
                                            for (int a = 0; a < gb.Count; a++)
                                            {
                                                if (a == 15 || a == 16 || a == 17 || a == 14)
                                                {
                                                    gb[a].gameObject.SetActive(true);
                                                }
                                                else { gb[a].gameObject.SetActive(false); }

                                            }
                                        }
                                        else
                                        {
                                            if (message.clipOffset.y < -8400 && message.clipOffset.y >= -9460)
                                            {
                                                for (int a = 0; a < gb.Count; a++)
                                                {
                                                    if (a == 17 || a == 18 || a == 19 || a == 16)
                                                    {
                                                        gb[a].gameObject.SetActive(true);
                                                    }
                                                    else { gb[a].gameObject.SetActive(false); }

                                                }
                                            }
                                            else
                                            {
                                                if (message.clipOffset.y < -9460 && message.clipOffset.y >= -10520)
                                                {
                                                    for (int a = 0; a < gb.Count; a++)
                                                    {
                                                        if (a == 19 || a == 20 || a == 21 || a == 18)
                                                        {
                                                            gb[a].gameObject.SetActive(true);
                                                        }
                                                        else { gb[a].gameObject.SetActive(false); }

                                                    }
                                                }
                                                else {
                                                    // Open-ended last band: everything below -10520
                                                    // keeps entries 20..23.
                                                    if (message.clipOffset.y < -10520)
                                                    {
                                                        for (int a = 0; a < gb.Count; a++)
                                                        {
                                                            if (a == 23 || a == 20 || a == 21 || a == 22)
                                                            {
                                                                gb[a].gameObject.SetActive(true);
                                                            }
                                                            else { gb[a].gameObject.SetActive(false); }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
        }
        }
    }

    /// <summary>
    /// Both buttons share this handler and are told apart by reference; any other sender only plays
    /// the click sound.
    /// </summary>
    void onClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (go == clauseBtn)
        {
            descTxt100.gameObject.SetActive(false);
            // Per-frame banding resumes on the next Update.
            acc = true;
        }
        else if (go == privaceBtn)
        {
            descTxt100.gameObject.SetActive(true);
            // acc is cleared so the next Update does not turn the sections back on after they are
            // hidden below.
            acc = false;
            for (int i = 0; i < gb.Count; i++)
            {
                gb[i].gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Runs a step-by-step tutorial overlay. Screens first register their buttons against guide ids
 * with bind; then a trigger string or an id starts a guide entry taken from cached tables. An
 * entry with a bound button shows a copy of that button above a dark blocker, with an arrow beside
 * it, and forwards clicks on the copy to the real button. An entry with no bound button shows only
 * a message box, and a movie entry loads a prefab. When the message box finishes or the copy is
 * clicked, checkNext runs any finish action for the current id and follows next_id until it is
 * zero.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideManager : BaseMonoBehaviour
{
    public GameObject skip;
    public GameObject arrow;
    public GameObject black;
    public GuideMessage msgBox;

    private UIPanel panel;
    private GameObject fromTarget;
    private GameObject target;
    private GameObject movieObj;

    /// <summary>
    /// Maps a guide id to its GuideInfo; bind and unbind write it, and showGuide reads it to decide
    /// between Talk and Tip.
    /// </summary>
    private Hashtable btnList;
    private CacheWrap<guide> gList;
    private CacheWrap<guide_trigger> triggerList;
    /// <summary>
    /// Maps a guide id to one Action, which checkFinish runs when that entry completes.
    /// </summary>
    private Hashtable finishList;

    private guide nowGuide;
    private Type nowType;
    private GuideInfo gInfo;
    public bool isGuide;
    /// <summary>
    /// delayCheck sets this and checkNext clears it straight away, so BlackClick only ignores
    /// clicks that arrive during that synchronous call.
    /// </summary>
    private bool isCheck;
    /// <summary>
    /// True while an entry that needs a click is waiting for its button to be bound; checkGuide
    /// retries that entry.
    /// </summary>
    private bool checkShowGuide;

    public void Awake()
    {
        if (panel == null)
        {
            panel = GetComponent<UIPanel>();
        }

        // The overlay starts hidden and is shown only when showGuide activates it.
        gameObject.SetActive(false);
        UIEventListener.Get(black).onClick = BlackClick;
        UIEventListener.Get(skip).onClick = skipClick;

        skip.GetComponent<UILabel>().text = Manager.Language.GetString("GuideManager.skip", "");
    }

    public void OnEnable()
    {
        main.chatPanel.gameObject.SetActive(false);
        main.hideHero();
    }

    public void OnDisable()
    {
        SoundManager.SetVolumeMusic(1);
        if (movieObj != null)
        {
            Destroy(movieObj);
        }
    }

    public void showGuide(int id)
    {
        guide info = CacheData.Instance.GuideList[id];
        showGuide(info);
    }

    public void checkGuide()
    {
        if (checkShowGuide == true)
        {
            showGuide(nowGuide);
        }
    }

    public void showGuide(guide info)
    {
        if (btnList == null)
        {
            btnList = new Hashtable();
        }
        nowGuide = info;
        isGuide = true;
        gInfo = (GuideInfo)btnList[info.id];
        arrow.SetActive(false);
        // With click == 1 and no bound button, the entry is parked instead of shown as talk, and
        // nowGuide keeps it for checkGuide.
        if (info.click == 1 && gInfo == null)
        {
            checkShowGuide = true;
            return;
        }

        if (string.IsNullOrEmpty(info.voice) == false)
        {
            Debuger.Log("[Guide voice]-> " + info.voice + " ");
            SoundUtils.PlayGuideSFX(info.voice);
        }

        checkShowGuide = false;
        // canShowGuide controls visibility only, so all the guide state above is still set when it
        // returns false.
        gameObject.SetActive(main.canShowGuide());
        // Type 3 entries get no blocker, which leaves the UI underneath clickable.
        black.SetActive(info.type != 3);

        if (string.IsNullOrEmpty(info.movie))
        {
            if (gInfo == null)
            {
                gInfo = new GuideInfo();
                gInfo.id = info.id;
                nowType = Type.Talk;
            }
            else
            {
                nowType = Type.Tip;
            }
            if (nowType == Type.Tip)
            {
                GameObject btn = gInfo.btn;
                fromTarget = btn;

                if (target != null)
                {
                    target.SetActive(false);
                    Destroy(target);
                }

                // The copy is parented next to the original so the original's local transform
                // values can be applied to it unchanged. Moving it under this overlay afterwards
                // keeps its world position by default, so it renders in the overlay right over the
                // real button.
                target = NGUITools.AddChild(gameObject, btn);
                target.SetActive(true);
                target.transform.parent = fromTarget.transform.parent;

                // Converts the button's world position into the UI camera's local space, which is
                // the point showArrow offsets from.
                Vector3 toPos = UICamera.mainCamera.transform.InverseTransformPoint(btn.transform.position);

                showArrow(toPos, gInfo.deff, gInfo.dir);
                target.transform.localScale = btn.transform.localScale;
                target.transform.localRotation = btn.transform.localRotation;
                target.transform.localPosition = btn.transform.localPosition;
                target.transform.parent = transform;
                target.SetActive(true);

                // With noClick the copy is only for display: its colliders are removed so clicks
                // fall through to the blocker, and BlackClick then removes the copy.
                if (gInfo.noClick == false)
                {
                    var fromSprite = fromTarget.GetComponent<UISprite>();
                    if (fromSprite != null)
                    {
                        var targetSprite = target.GetComponent<UISprite>();
                        targetSprite.spriteName = fromSprite.spriteName;
                    }

                    UIEventListener.Get(target).onClick = ButtonClick;
                }
                else
                {
                    var boxs = target.GetComponentsInChildren<BoxCollider>();
                    for (int i = 0; i < boxs.Length; ++i)
                    {
                        DestroyImmediate(boxs[i]);
                    }
                }

                // Re-enables the UIButton on both the copy and the original whenever the copy has
                // one.
                var btn1 = target.GetComponent<UIButton>();
                if(btn1)
                {
                    btn1.isEnabled = true;
                    btn1 = fromTarget.GetComponent<UIButton>();
                    btn1.isEnabled = true;
                }

                msgBox.show(info.desc, info.model, delayCheck);
            }
            else if (nowType == Type.Talk)
            {
                msgBox.show(info.desc, info.model, delayCheck);
                target = null;
                arrow.SetActive(false);
            }

            // style is read as a percentage from top to bottom. For example, style 0 gives m = 1
            // and y = 500, style 50 gives y = 0, and style 100 gives y = -500.
            float m = (100 - info.style) / 100f;
            float y = 1000 * m - 500;

            msgBox.transform.localPosition = new Vector3(0, y);
        }
        else if (info.movie == "movie1")
        {
            // Movie entries pass no callback to the message box, so nothing here advances to
            // next_id once the message finishes.
            msgBox.show(info.desc, info.model, null);
            msgBox.transform.localPosition = new Vector3(0, 120);

            fromTarget = null;
            target = null;
            arrow.SetActive(false);

            GuideMovie1 movie = ToolKit.loadPrefab<GuideMovie1>("panles/guide/movie1", transform, "movie1");
            movieObj = movie.gameObject;
            movie.showGuide(delegate ()
            {
                Destroy(movie.gameObject);
                movie.gameObject.SetActive(false);
            });
        }
        else if (info.movie == "movie2")
        {
            msgBox.show(info.desc, info.model, null);
            msgBox.transform.localPosition = new Vector3(0, 120);

            fromTarget = null;
            target = null;
            arrow.SetActive(false);

            GuideMovie2 movie = ToolKit.loadPrefab<GuideMovie2>("panles/guide/movie2", transform, "movie2");

            movieObj = movie.gameObject;
            movie.showGuide(delegate ()
            {
                Destroy(movie.gameObject);
                movie.gameObject.SetActive(false);
            });
        }
        else
        {
            Debuger.Log(info.movie + " 不支持！");
        }
    }

    /// <summary>
    /// Places the arrow next to the target point: 60 above for UP, 10 below and flipped vertically
    /// for DOWN, and 80 to the side and rotated ±90 degrees for LEFT and RIGHT. deff is added last;
    /// a Vector2 passed in arrives with z = 0.
    /// </summary>
    public void showArrow(Vector3 toPos, Vector3 deff, Dir dir)
    {
        if (dir == Dir.UP)
        {
            arrow.transform.localRotation = Quaternion.identity;
            arrow.transform.localScale = new Vector3(1, 1, 0);
            arrow.transform.localPosition = new Vector3(toPos.x, toPos.y + 60) + deff;
        }
        else if (dir == Dir.DOWN)
        {
            arrow.transform.localRotation = Quaternion.identity;
            arrow.transform.localScale = new Vector3(1, -1, 0);
            arrow.transform.localPosition = new Vector3(toPos.x, toPos.y - 10) + deff;
        }
        else if (dir == Dir.LEFT)
        {
            arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
            arrow.transform.localScale = new Vector3(1, 1, 0);
            arrow.transform.localPosition = new Vector3(toPos.x - 80, toPos.y) + deff;
        }
        else if (dir == Dir.RIGHT)
        {
            arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
            arrow.transform.localScale = new Vector3(1, 1, 0);
            arrow.transform.localPosition = new Vector3(toPos.x + 80, toPos.y) + deff;
        }

        arrow.SetActive(true);
    }

    /// <summary>
    /// Ends the guide at once without running finish actions or following next_id.
    /// </summary>
    private void skipClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        isGuide = false;
        if (target)
        {
            target.SetActive(false);
            Destroy(target);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls the original button's onClick delegate with the original object, so its handler
    /// behaves as if the real button had been pressed. Then it removes the copy and moves on
    /// through delayCheck.
    /// </summary>
    private void ButtonClick(GameObject obj)
    {
        if (fromTarget != null)
        {
            var listener = UIEventListener.Get(fromTarget);
            if (listener.onClick != null)
            {
                listener.onClick(fromTarget);
            }
        }

        target.SetActive(false);
        Destroy(target);
        gameObject.SetActive(false);
        delayCheck();
    }

    /// <summary>
    /// For a Tip whose copy is clickable, blocker clicks do nothing, so the user has to press the
    /// highlighted copy. A noClick Tip and a Talk entry call msgBox.showTalk instead.
    /// </summary>
    public void BlackClick(GameObject obj)
    {
        if (isCheck == true)
        {
            return;
        }

        if (nowType == Type.Tip)
        {
            if (gInfo != null && gInfo.noClick == true)
            {
                if (target != null)
                {
                    target.SetActive(false);
                    Destroy(target);
                }
                msgBox.showTalk();
            }
        }
        else
        {
            msgBox.showTalk();
        }
    }

    /// <summary>
    /// Looks up triggerStr in the trigger table and starts its guide. Clearing checkShowGuide first
    /// drops any entry still waiting for a button.
    /// </summary>
    public void checkShow(string triggerStr)
    {
        if (triggerList == null)
        {
            triggerList = Cache.GuideTriggerList;
        }

        if(gList == null)
        {
            gList = Cache.GuideList;
        }

        guide_trigger info = triggerList[triggerStr];

        if (info != null)
        {
            guide info1 = gList[info.guide_id];
            Debuger.Log("[Guide trigger]-> " + triggerStr + " ");
            if (info1 != null)
            {
                checkShowGuide = false;
                // Triggers whose name contains "level" open the index panel before the guide is
                // shown.
                if (triggerStr.IndexOf("level", StringComparison.Ordinal) != -1)
                {
                    main.showIndexPanel();
                }
                showGuide(info1);
            }
            else
            {
                Debuger.Log("guide" + info.guide_id + " 引导数据配置错误");
            }
        }
    }

    private void delayCheck()
    {
        isCheck = true;
        checkNext();
    }

    /// <summary>
    /// The finish action for the current id runs before any next step. While Data.mystery.isGuide
    /// is set the chain stops here, and the overlay hides only if no button copy is on screen.
    /// </summary>
    public void checkNext()
    {
        isCheck = false;
        checkFinish();
        if (Data.mystery.isGuide)
        {
            Debuger.Log("[Mystery Guide]");
            if(target == null)
            {
                gameObject.SetActive(false);
            }
            return;
        }

        if(target != null)
        {
            target.SetActive(false);
            Destroy(target);
        }

        // A next_id of 0 marks the last entry of a chain.
        if (nowGuide.next_id == 0)
        {
            isGuide = false;
            gameObject.SetActive(false);
            Debuger.Log("[Guide Over]");
            return;
        }
        else
        {
            Debuger.Log("[Guide Next]->" + nowGuide.next_id);
        }

        if(gList == null)
        {
            gList = Cache.GuideList;
        }

        guide info = gList[nowGuide.next_id];

        if (info != null)
        {
            showGuide(info);
        }
        else
        {
            Debuger.Log("guide" + nowGuide.next_id + " 引导数据配置错误");
        }

    }

    public void checkFinish()
    {
        if (finishList == null)
        {
            return;
        }

        // A Hashtable returns null for a missing key, so an id with no bound action does nothing.
        Action act = (Action)finishList[nowGuide.id];
        if (act != null)
        {
            act();
        }
    }

    public void bindFinish(int guideId, Action act)
    {
        if (finishList == null)
        {
            finishList = new Hashtable();
        }
        // Only one action is kept per id, so a later bindFinish replaces an earlier one.
        finishList[guideId] = act;
    }

    /// <summary>
    /// Gives every id in guideList the same button, offset, direction and noClick flag, and
    /// replaces any earlier binding for those ids. Entries must be boxed ints or the cast throws.
    /// </summary>
    public void bind(GameObject btn, ArrayList guideList, Vector2 deff = new Vector2(), Dir dir = Dir.UP, bool noClick = false)
    {

        if(gList == null)
        {
            gList = Cache.GuideList;
        }

        if (btnList == null)
        {
            btnList = new Hashtable();
        }

        if (guideList != null)
        {
            for (int i = 0; i < guideList.Count; i++)
            {
                GuideInfo gInfo = new GuideInfo();

                gInfo.id = (int)guideList[i];
                gInfo.btn = btn;
                gInfo.deff = deff;
                gInfo.dir = dir;
                gInfo.noClick = noClick;
                btnList[gInfo.id] = gInfo;
            }
        }
    }

    public void bind(GameObject btn, int guideId, Vector2 deff = new Vector2(), Dir dir = Dir.UP, bool noClick = false)
    {
        bind(btn, new ArrayList() { guideId }, deff, dir, noClick);
    }

    /// <summary>
    /// Removes every binding whose button is btn. The ids are collected first because removing from
    /// a Hashtable while enumerating its Values throws.
    /// </summary>
    public void unbind(GameObject btn, int guideId = 0)
    {
        ArrayList arr = new ArrayList();

        foreach (var item in btnList.Values)
        {
            GuideInfo gInfo = (GuideInfo)item;

            if (gInfo.btn == btn)
            {
                arr.Add(gInfo.id);
            }
        }

        for (int i = 0; i < arr.Count; i++)
        {
            btnList.Remove(arr[i]);
        }
    }

    public enum Dir
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }

    public enum Type
    {
        Talk,
        Tip
    }

    /// <summary>
    /// Binding record for one guide id: the button to copy, the arrow direction and offset, and
    /// whether the copy accepts clicks.
    /// </summary>
    public class GuideInfo
    {
        public GameObject btn;
        public Dir dir;
        public int id;
        public Vector2 deff;
        public bool noClick;
    }
}

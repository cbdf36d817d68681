/*
 * Plays a scripted cutscene as a chain of NGUI tween, sprite-animation and avatar callbacks, where
 * each finished step starts the next: earth pans, star twinkle, yunshi, a black screen, chongjibo,
 * the stone glow and map, heroes dropping onto the stone, five hits, a group dialogue, and finally
 * the stone walking off and the panel fading out. Spawned avatars are children of this object
 * tracked in heroList, and clear() destroys them and nulls hero0..hero4, so each scene clears
 * before spawning its own set. Captions queue in textList and are typed one at a time. The panel
 * ends by fading out, deactivating and firing the callback given to show once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using Com.MineTra.Mobile.L169P;
/// <summary>
/// 连招cg
/// </summary>
public class CGPanel1 : MonoBehaviour
{
    public GameObject heroPrefab;
    /// <summary>
    /// Skip button: clicking it runs showHide(true), which fades the panel out and fires the stored
    /// callback.
    /// </summary>
    public GameObject testBtn;
    public MovieAvatar testAvatar;

    public GameObject map;

    /// <summary>
    /// Every avatar made by creatHeros, in creation order; heroJumpStone treats the last entry as
    /// the lead hero. It is created only in show(), so show must run before any avatar is spawned.
    /// </summary>
    ArrayList heroList;
    /// <summary>
    /// Name pool for the background crowd, indexed at random; a name can be picked more than once.
    /// </summary>
    ArrayList nameNomalList;

    public GameObject earthBg;
    public GameObject earthBg2;
    public GameObject yunshi;
    public UISpriteAnimation stone;
    public UISprite stoneSprite;
    public UISpriteAnimation star;
    public UISpriteAnimation hit;
    public UISpriteAnimation chongjibo;
    public UISpriteAnimation chongjibo2;
    public UISpriteAnimation stoneLight;
    public UILabel showTxt;
    public TypewriterEffect typeEffect;
    /// <summary>
    /// FIFO queue of caption strings; showText removes from the front.
    /// </summary>
    ArrayList textList;
    /// <summary>
    /// Ground line used as the y for avatar moves and as the stone's starting height.
    /// </summary>
    const float initY = 68;
    /// <summary>
    /// Each scene spawns this many crowd avatars before its lead hero, so a scene holds heroCount +
    /// 1 avatars.
    /// </summary>
    const int heroCount = 5; //岩石里面的平凡人个数
    const string heroName0 = "guodasitansen"; //萌新
    const string heroName1 = "caomaolufei";
    const string heroName2 = "qingtianzhu";
    const string heroName3 = "gangtiexia";
    const string heroName4 = "saber";
    /// <summary>
    /// hero0..hero3 are assigned by showF4 and hero4 by createSomeHero or showHitStone; clear()
    /// nulls all five.
    /// </summary>
    MovieAvatar hero0,hero1,hero2,hero3,hero4;
    /// <summary>
    /// Resting position of the stone; hideAll and showStone put it back here, and showStoneStand
    /// tweens away from it.
    /// </summary>
    Vector3 stoneInit = new Vector3(-4, initY);

    bool isFirst;
    /// <summary>
    /// Set by show and fired at most once by showHide(true), which then nulls it.
    /// </summary>
    private Action _callBack;
    void Awake()
    {
        UIEventListener.Get(testBtn).onClick = onClick;
        hideAll();
        // Created here because clear(), reached from OnDisable and show, clears textList without a
        // null check.
        textList = new ArrayList();
        testAvatar.show("999999");
        testAvatar.gameObject.SetActive(false);
        // isFirst is only read in this class, so with its default false the skip button stays
        // hidden now and appears 3 seconds later through Invoke.
        if (!isFirst)
        {
            Invoke("showTestBtn", 3);
        }
        testBtn.gameObject.SetActive(isFirst);

       
        nameNomalList = new ArrayList {"zabing",
        "kulouzhanshi",
        "zhainan",
        "kulougongjianshou",
        "longtao",
        "xiaolanggou",
        "dagongzai",
        "xiongda",
        "zabingtoumu",
        "youxicainiao",
        "miaoxingren",
        "yelang",
        "weiguanqunzhong",
        "lurenjia",
        "gegewu",
        "kuloufashi",
        "juren",
        "huitailang",
        "gongwuyuan",
        "shitouren",
        "tianshiqiubite",
        "meimo","guodasitansen","xionger"};

    }

    /// <summary>
    /// Called by name through Invoke, so renaming it stops the skip button from appearing.
    /// </summary>
    void showTestBtn()
    {
        testBtn.gameObject.SetActive(true);
    }


    void onClick(GameObject go)
    {
        showHide(true);
    }


    public void OnEnable()
    {
        
    }

    public void OnDisable()
    {
        // showHide's final SetActive(false) lands here, so the spawned avatars and queued captions
        // are dropped whenever the panel goes inactive.
        clear();
    }

    /// <summary>
    /// Activating a first-time panel runs Awake before this continues, and Start runs later, so the
    /// callback and a fresh heroList are in place before showMovie spawns avatars.
    /// </summary>
    public void show(Action callback)
    {
        gameObject.SetActive(true);
        _callBack = callback;
        clear();
        heroList = new ArrayList();
    }
    // Use this for initialization
    public void Start()
    {
        // Start runs only on the first activation, so the sequence starts once per object.
        showMovie();
    }

  
    
    void showMovie()
    {
        gameObject.SetActive(true);
        //主角
        StartCoroutine(createSomeHero("xiongda"));
        StartCoroutine(createSomeHero("xionger"));
        clear();
        hideAll();
        showEarth();
    }

    /// <summary>
    /// First stage: earthBg pans from y 53 to 209 over 6 seconds, then showStoneFall runs. The star
    /// fades in after 3.2 seconds over 0.2 seconds and then replays its sprite animation. Any
    /// running typing is finished and the caption hidden before two captions are queued, so the
    /// first one starts typing at once.
    /// </summary>
    void showEarth()
    {
        earthBg.SetActive(true);
        TweenPosition earthPosTween = MovieUtils.getComponent<TweenPosition>(earthBg);
        earthPosTween.duration = 6;
        earthPosTween.from = new Vector2(0, 53);
        earthPosTween.delay = 0;
        earthPosTween.to = new Vector2(0, 209);
        earthPosTween.ResetToBeginning();
        earthPosTween.PlayForward();
        // The last argument makes the handler one-shot, so it is removed after it fires and a
        // replay of this tween does not call it twice.
        EventDelegate.Add(earthPosTween.onFinished, showStoneFall, true);
        //star
        TweenAlpha starTween = MovieUtils.getComponent<TweenAlpha>(star.gameObject);
        starTween.duration = 0.2f;
        starTween.from = 0;
        starTween.delay = 3.2f;
        starTween.to = 1;
        starTween.ResetToBeginning();
        starTween.PlayForward();
        star.gameObject.SetActive(true);
        typeEffect.Finish();
        showTxt.gameObject.SetActive(false);
        addText(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.addText1",""));
        addText(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.addText2",""));
        EventDelegate.Add(starTween.onFinished, delegate()
        {
            star.ResetToBeginning();
            star.Play();
        }, true);
    }
    /// <summary>
    /// Second stage: earthBg2 pans from y 108 to 154 over 6 seconds while yunshi moves from
    /// (215,190) to (85,120); when the pan ends, a 1-second black screen leads to showChongjibo.
    /// </summary>
    void showStoneFall()
    {
        earthBg.SetActive(false);
        earthBg2.SetActive(true);
        star.gameObject.SetActive(false);
        addText(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.addText3", ""));
        //earth
        TweenPosition earthPosTween = MovieUtils.getComponent<TweenPosition>(earthBg2);
        earthPosTween.duration = 6;
        earthPosTween.from = new Vector2(0, 108);
        earthPosTween.delay = 0;
        earthPosTween.to = new Vector2(0, 154);
        earthPosTween.ResetToBeginning();
        earthPosTween.PlayForward();
        EventDelegate.Add(earthPosTween.onFinished, delegate()
        {
            showBlackScreen(1,showChongjibo);
        }, true);
        //yunshi
        yunshi.SetActive(true);
        TweenPosition yunshiTween = MovieUtils.getComponent<TweenPosition>(yunshi);
        // Same duration as the earth pan, so yunshi arrives as the pan ends and the black screen
        // cuts in.
        yunshiTween.duration = earthPosTween.duration;
        yunshiTween.from = new Vector2(215,190);
        yunshiTween.delay = 0;
        yunshiTween.to = new Vector2(85, 120);
        yunshiTween.ResetToBeginning();
        yunshiTween.PlayForward();

    }

    /// <summary>
    /// Plays chongjibo while shaking it and chongjibo2, both centred on chongjibo's position. When
    /// chongjibo finishes, chongjibo2 plays and fades from 1 to 0 over 0.5 seconds after a
    /// 1.5-second delay, 2 seconds in all, and a 0.5-second black screen then leads to
    /// showStoneLight.
    /// </summary>
    void showChongjibo()
    {
        stone.gameObject.SetActive(false);
        chongjibo.gameObject.SetActive(true);
        chongjibo2.gameObject.SetActive(false);
        chongjibo.ResetToBeginning();
        chongjibo.Play();
        MovieUtils.shake(chongjibo.gameObject,20,chongjibo.transform.localPosition,8, 0.05f,true);
        //chongjibo2
        MovieUtils.shake(chongjibo2.gameObject, 50, chongjibo.transform.localPosition, 5,0.05f,true);
        EventDelegate.Add(chongjibo.onFinished, delegate()
        {
            chongjibo.gameObject.SetActive(false);
            chongjibo2.gameObject.SetActive(true);
            chongjibo2.ResetToBeginning();
            chongjibo2.Play();
            TweenAlpha ta = MovieUtils.getComponent<TweenAlpha>(chongjibo2.gameObject);
            ta.duration = 0.5f;
            ta.from = 1;
            ta.delay = 1.5f;
            ta.to = 0;
            ta.ResetToBeginning();
            ta.PlayForward();
            EventDelegate.Add(ta.onFinished, delegate()
            {
                showBlackScreen(0.5f,showStoneLight);
            }, true);

        }, true);
        
    }

    /// <summary>
    /// Fades the stone in over 0.5 seconds. After 1.2 seconds stoneLight plays and the map fades in
    /// over 1 second after a 0.8-second delay, so the map is fully shown 3 seconds after the stone
    /// fade ends. Caption 4 is then queued, and 3 seconds later the hero scenes begin.
    /// </summary>
    void showStoneLight()
    {
        showStone();
        TweenAlpha ta = MovieUtils.getComponent<TweenAlpha>(stone.gameObject);
        ta.duration = 0.5f;
        ta.from = 0;
        ta.delay = 0;
        ta.to = 1;
        ta.ResetToBeginning();
        ta.PlayForward();
        EventDelegate.Add(ta.onFinished, delegate()
        {
            MovieUtils.delayCall(stone.gameObject, 1.2f, delegate()
            {
                stoneLight.gameObject.SetActive(true);
                stoneLight.ResetToBeginning();
                stoneLight.Play();
                //map
                map.SetActive(true);
                TweenAlpha tweenAlpha = MovieUtils.getComponent<TweenAlpha>(map);
                tweenAlpha.duration = 1;
                tweenAlpha.from = 0;
                tweenAlpha.delay = 0.8f;
                tweenAlpha.to = 1;
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
                EventDelegate.Add(tweenAlpha.onFinished, delegate()
                {
                    addText(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.addText4", ""));
                    MovieUtils.delayCall(map, 3, showHeroRunAndFallDown);
                },true);
            });
        }, true);
    }

    /// <summary>
    /// Runs three fall-down scenes for heroName1, heroName2 and heroName3 on alternating sides
    /// (right, left, right), each started from the previous one's callback, then the stone-hitting
    /// scene for heroName4.
    /// </summary>
    void showHeroRunAndFallDown()
    {
        map.SetActive(true);
        showStone();
        showTxt.gameObject.SetActive(false);
        showHeroFallDown(heroName1, BaseAvatar.Face.Chaos, UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showHeroFallDown1", ""), false, delegate()
        {
            showHeroFallDown(heroName2, BaseAvatar.Face.Angry, UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showHeroFallDown2", ""), true, delegate()
            {
                showHeroFallDown(heroName3, BaseAvatar.Face.Sweat,UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showHeroFallDown3", ""), false, delegate()
                {
                    showHeroFallDownHitStone(heroName4, BaseAvatar.Face.Angry);
                });
            });
        });
    }
    //英雄旋身移动降落
    void showHeroFallDown(string heroName,BaseAvatar.Face face, string  talkMsg,bool isLeft,Action callback)
    {
        showStone();
        clear();

        //地面主角虚降 
        StartCoroutine(createSomeHero(heroName));
        // Relies on the coroutine having already filled heroList and hero4 before its yield; a
        // yield placed earlier in it would leave them empty here.
        heroJumpStone(isLeft, () =>
        {
            hero4.showEmotion(face);
            hero4.lookLeftAndRight(()=>
            {
                hero4.showTalkMsg(talkMsg, !isLeft, () =>
                {
                    hero4.showOutScreen(isLeft, initY, callback);
                }, 3, 0);
            }, 2, 0.7f);
        });
        
    }

    /// <summary>
    /// create some hero include hero4
    /// </summary>
    private IEnumerator createSomeHero(string heroName)
    {
        for (int i = 0; i < heroCount; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Count-1 can come up.
            creatHeros(nameNomalList[UnityEngine.Random.Range(0, nameNomalList.Count)] as string);
        }
       hero4 = creatHeros(heroName);
        yield return null;
    } 
    //英雄旋身碰石头
    void showHeroFallDownHitStone(string heroName, BaseAvatar.Face face)
    {
        clear();
        for (int i = 0; i < heroCount; i++)
        {
            creatHeros(nameNomalList[UnityEngine.Random.Range(0, nameNomalList.Count)] as string);
        }
        //角色
        MovieAvatar hero = creatHeros(heroName);
        heroJumpStone(true,()=>
        {
            hero.showEmotion(face);
            hero.lookLeftAndRight(()=>
            {
                hero.showMoveToStone(false, initY, ()=>
                {
                    showHitStone(hero);
                });
            },2,0.3f);
        });

    }

    /// <summary>
    /// After another move to the stone, showF4 brings in hero0..hero3 while the lead strikes five
    /// times. The long nested dialogue follows, each line started from the previous line's finish
    /// callback. It ends with the lead leaving and hero2's last line handing off to the
    /// parameterless showHeroFallDown.
    /// </summary>
    void showHitStone(MovieAvatar hero)
    {
        hero.showMoveToStone(false, initY, () =>
        {
            //出现f4
            showF4();
            //砸击 
            showHitTime(hero,5,()=> {
                // clear() at the start of this scene nulled hero4, so it is pointed at the
                // striking hero before the dialogue below uses it.
                hero4 = hero;
                hero4.showEmotion(BaseAvatar.Face.Questionmark);
                hero.lookLeftAndRight(()=> {

                    hero4.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg1",""), false, ()=> {
                        hero0.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg2", ""), true, ()=> {
                            hero0.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg3", ""), true, ()=>
                            {

                                stoneLight.gameObject.SetActive(true);
                                stoneLight.ResetToBeginning();
                                stoneLight.Play();
                                // One-shot handler, so the dialogue continues only after this run
                                // of stoneLight and is not repeated on later plays.
                                EventDelegate.Add(stoneLight.onFinished, delegate()
                                {
                                    hero4.showEmotion(BaseAvatar.Face.Love);
                                    hero4.showJump(Vector2.zero, Vector2.zero);
                                    hero4.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg4", ""), false, () =>
                                    {
                                        hero0.showEmotion(BaseAvatar.Face.Sweat);
                                        hero1.showEmotion(BaseAvatar.Face.Sweat);
                                        hero2.showEmotion(BaseAvatar.Face.Sweat);
                                        hero3.showEmotion(BaseAvatar.Face.Sweat);

                                        hero0.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg5", ""), true, () => {
                                            hero0.showEmotion(BaseAvatar.Face.dian);
                                            hero0.showOutScreen(false, initY, () => {

                                                // hero2 jumps at once, hero1 after 0.1 seconds and
                                                // hero3 after 0.2 seconds, giving a staggered hop
                                                // while hero2 talks.
                                                hero2.showJump(Vector2.zero, Vector2.zero);
                                                MovieUtils.delayCall(hero2.gameObject, 0.1f, () => {
                                                    hero1.showJump(Vector2.zero, Vector2.zero);
                                                    });
                                                
                                                MovieUtils.delayCall(hero3.gameObject, 0.2f, () => {
                                                    hero3.showJump(Vector2.zero, Vector2.zero);
                                                });
                                                hero2.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg6", ""), true, () => {

                                                    hero4.showEmotion(BaseAvatar.Face.Love);
                                                    hero2.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg7", ""), true, ()=> {
                                                        hero4.showEmotion(BaseAvatar.Face.Sweat);
                                                        hero2.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg8", ""), true, () => {

                                                             hero2.showEmotion(BaseAvatar.Face.Love);
                                                             hero4.showEmotion(BaseAvatar.Face.Angry);
                                                              hero4.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg9", ""), false, () => {
                                                                  hero4.showOutScreen(true, initY, () => {
                                                                      // The method group passed as an Action resolves to
                                                                      // the parameterless showHeroFallDown overload,
                                                                      // because only that one matches the delegate.
                                                                      hero2.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg10", ""), true, showHeroFallDown, 3, 0);
                                                                  });
                                                              },3,3f);
                                                        },3,2);
                                                    },3,2);

                                                },3,2);
                                            });
                                        },3,3);


                                    },3,3);

                                }, true);
                            }, 3, 0);
                        }, 3, 0);
                    }, 3, 0);
                },7,0.3f);
            });
        });
    }


    /// <summary>
    /// hero2, hero1 and hero3 fall in turn with delays 0.2, 0.4 and 0.6. Each landing starts that
    /// hero's exit and the next fall, and 2 seconds after hero3 has left the stone scene runs. Each
    /// offset argument is read from the hero's x when its call is built.
    /// </summary>
    void showHeroFallDown()
    {
        hero2.showMoveFallDown(0, true, initY, () => {
            hero2.showOutScreen(true, initY);
            hero1.showMoveFallDown(0, true, initY, () => {
                hero1.showOutScreen(true, initY);
                hero3.showMoveFallDown(0, true, initY, () => {
                    hero3.showOutScreen(true, initY, () => {
                        MovieUtils.delayCall( hero3.gameObject,2, showStoneStand);
                    });
                },0.6f,-hero3.transform.localPosition.x,0,0);
            },0.4f,-hero1.transform.localPosition.x,0,0);
        },0.2f, -hero2.transform.localPosition.x,0,0);

    }
    
    /// <summary>
    /// Fades the whole panel from alpha 1 to 0 over 1 second. On finish it snaps alpha back to 1
    /// with a zero-length tween, so the next activation starts visible, then deactivates, which
    /// runs OnDisable and clear. Only with isOver true is the stored callback fired and dropped.
    /// </summary>
    void showHide(bool isOver = false)
    {
        TweenAlpha ta = MovieUtils.getComponent<TweenAlpha>(gameObject);
        ta.duration = 1;
        ta.from = 1;
        ta.delay = 0;
        ta.to = 0;
        ta.ResetToBeginning();
        ta.PlayForward();
        EventDelegate.Add(ta.onFinished, delegate()
        {
            ta.duration = 0;
            ta.from = 1;
            ta.delay = 0;
            ta.to = 1;
            ta.ResetToBeginning();
            ta.PlayForward();
            gameObject.SetActive(false);
            if (isOver && _callBack != null)
            {
                _callBack();
                _callBack = null;
            }
        }, true);
    }

    /// <summary>
    /// Recurses through hit.onFinished: each call replays hit and the hero's attack and decrements
    /// num. With num 5 the calls see 5, 4, 3, 2 and 1; the last one reaches 0 and runs callback
    /// right away, without waiting for that final hit animation.
    /// </summary>
    void showHitTime(MovieAvatar hero,int num,Action callback)
    {
        hit.gameObject.SetActive(true);
        hit.ResetToBeginning();
        hit.Play();
        hero.showAttack();
        num--;
        if(num>0)
        {
            EventDelegate.Add(hit.onFinished, delegate()
            {
                showHitTime(hero, num, callback);
            }, true);
        }
        else
        {
            if(callback !=null)
            {
                callback();
            }
        }
    }

    /// <summary>
    /// Spawns and assigns hero0..hero3, which the dialogue in showHitStone reads; they enter with
    /// values -60, -120, -180 and -240, and hero0 speaks once it arrives.
    /// </summary>
    void showF4()
    {
        hero0 = creatHeros(heroName0);
        hero0.showEnterScreen(true, -60, initY, () =>
        {
            hero0.showTalkMsg(UnitySingleton<GameManager>.Instance.Language.GetString("CGPanel1.showTalkMsg11", ""), true, null,2.5f,0);
        }, 0.9f);
        //2
        hero2 = creatHeros(heroName2);
        hero2.showEnterScreen(true, -120, initY, null, 1);
        //1
        hero1 = creatHeros(heroName1);
        hero1.showEnterScreen(true, -180, initY, null, 1);
        //3
        hero3 = creatHeros(heroName3);
        hero3.showEnterScreen(true, -240, initY, null, 1);
    }

    /// <summary>
    /// Shows the stone as a still image: the animation is disabled, the first stonejump frame is
    /// set, and MakePixelPerfect sizes the sprite to that frame before it is placed at stoneInit.
    /// </summary>
    void showStone()
    {
        stone.gameObject.SetActive(true);
        stone.enabled = false;
        stoneSprite.spriteName = "stonejump0001";
        stoneSprite.MakePixelPerfect();
        stoneSprite.transform.localPosition = stoneInit;
    }

    /// <summary>
    /// Plays the stonejump frames once, then loops the stand frames while moving from stoneInit to
    /// x -400 at the same y over 1.2 seconds. Arrival calls showHide(true), which ends the
    /// cutscene.
    /// </summary>
    void showStoneStand()
    {
        stoneLight.gameObject.SetActive(false);
        stone.gameObject.SetActive(true);
        stone.enabled = true;
        stone.loop = false;
        stone.namePrefix = "stonejump";
        stone.ResetToBeginning();
        stone.Play();
        EventDelegate.Add(stone.onFinished, delegate()
        {
            stone.namePrefix = "stand";
            stone.loop = true;
            stone.ResetToBeginning();
            stone.Play();
            TweenPosition tp = MovieUtils.getComponent<TweenPosition>(stone.gameObject);
            Vector3 to = new Vector2(-400, stoneInit.y);
            tp.duration = 1.2f;
            tp.from = stoneInit;
            tp.delay = 0;
            tp.to = to;
            tp.ResetToBeginning();
            tp.PlayForward();
            EventDelegate.Add(tp.onFinished, delegate()
            {
                showHide(true);
            }, true);
        }, true);
    }

    /// <summary>
    /// Hides every layer hideAll covers and calls callback after time seconds through a delay bound
    /// to this object.
    /// </summary>
    void showBlackScreen(float time,Action callback)
    {
        hideAll();
        MovieUtils.delayCall(gameObject, time, callback);
    }

    //添加文字
    void addText(string showStr = null)
    {
        // Null or empty text is not queued, but the queue is still checked so a waiting caption
        // can start.
        if (!string.IsNullOrEmpty(showStr))
        {
            textList.Add(showStr);
        }
        showTalk();
    }
    //显示对话
    void showTalk()
    {
        if (!typeEffect.isActive)
        {
            showText();
        }
        else
        {
            CancelInvoke("showTalk");
            Invoke("showTalk", 1.5f);
        }
    }

    void showText()
    {
        // With the queue empty the current caption is left as it is.
        if (textList.Count == 0) return;
        showTxt.gameObject.SetActive(true);
        typeEffect.enabled = true;
        string tempStr = (string)textList[0];
        textList.RemoveAt(0);
        showTxt.text = tempStr;
        typeEffect.ResetToBeginning();
        // The one-shot finish handler calls showTalk again, so the queue drains itself one caption
        // at a time.
        EventDelegate.Add(typeEffect.onFinished, showTalk, true);
    }

    /// <summary>
    /// Every avatar but the last jumps onto the stone, each 0.5 seconds after the one before, and
    /// the last one falls in after all of them and alone carries callback. With 6 avatars the crowd
    /// starts at 0, 0.5, 1.0, 1.5 and 2.0 seconds and the lead at 2.5 seconds. heroList must hold
    /// at least one avatar.
    /// </summary>
    void heroJumpStone(bool left,Action callback)
    {
        for (int i = 0; i < heroList.Count - 1; i++)
        {
            jumpStone((MovieAvatar)heroList[i],0.5f*i,left,initY,null);
        }
        MovieAvatar hero =(MovieAvatar)heroList[heroList.Count - 1];
        hero.showMoveFallDown(0.5f * (heroList.Count - 1), left, initY, callback,0,0,0,0);
    }
    

    void jumpStone(MovieAvatar hero,float delay,bool left,float fromY,Action callback)
    {
        hero.jumpStone(delay, left, fromY, callback);
    }

    /// <summary>
    /// Instantiates heroPrefab as a child of the panel, shows the named avatar standing, and
    /// records it in heroList so clear() can destroy it. It returns null when the prefab has no
    /// MovieAvatar.
    /// </summary>
    MovieAvatar creatHeros(string monName)
    {
        GameObject obj = NGUITools.AddChild(gameObject, heroPrefab);
        if (obj != null)
        {
            MovieAvatar script = obj.GetComponent<MovieAvatar>();
            if (script)
            {
                script.show(monName);
                script.changeState = BaseAvatar.Action.stand;
                heroList.Add(script);
                return script;
            }
        }
        return null;
    }

    void hideAll()
    {
        earthBg2.SetActive(false);
        earthBg.SetActive(false);
        map.SetActive(false);
        yunshi.SetActive(false);
        star.gameObject.SetActive(false);
        showTxt.gameObject.SetActive(false);
        chongjibo.gameObject.SetActive(false);
        chongjibo2.gameObject.SetActive(false);
        hit.gameObject.SetActive(false);
        stone.gameObject.SetActive(false);
        // Moves the stone back to rest as well, so each stage starts from stoneInit.
        stone.transform.localPosition = stoneInit;
        
    }

    void clear()
    {
        // Captions are dropped first, so this works before show() has created heroList.
        textList.Clear();
        if (heroList == null)
            return;
        for (int i = 0; i < heroList.Count; i++)
        {
            MovieAvatar script = (MovieAvatar)heroList[i];
            // Destroy is deferred by Unity to the end of the frame, so the objects vanish after
            // this method returns.
            Destroy(script.gameObject);
        }
        hero0 = hero1 = hero2 = hero3 = hero4 = null;
        heroList.Clear();
    }

}

/*
 * Drives the main HUD panel. Awake finds every child widget by path and wires the button and
 * toggle handlers. Start hooks the Spine animation callbacks and subscribes to seven EventManager
 * events, and InitUI fills every counter once. After that the panel is driven by events: OnEvent
 * routes each update event to UpdateCoin, UpdateCash, UpdateOppo or UpdateProp, which read values
 * straight from GameManager and redraw them. Update runs frame timers for the floating auto-income
 * text, the gain-buff expiry, the buff-ad offer and the click cooldown; the two buff checks share
 * GameManager.buffStartTime, and a Test group shown and hidden by events holds debug controls.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using TapTap.Achievement;
using TapTap.Moment;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace ZalviRix
{
    /// <summary>
    /// Relies on UIBase for Start, Update and OnEvent, and each override here calls the base
    /// version first.
    /// </summary>
    public class MePanel : UIBase
    {
        /// <summary>
        /// 预定义变量
        /// </summary>
        //公共变量
        private Text coinText; //硬币文字
        /// <summary>
        /// Anchor whose local position is where the once-per-second auto-income text is spawned.
        /// </summary>
        private Transform autoClicker; //自动点击
        /// <summary>
        /// Next background music index for SwitchMusic; it starts at 1 and wraps to 0 after passing
        /// 4, so presses cycle 1, 2, 3, 4, 0, 1.
        /// </summary>
        private int counter = 1; //for test
        /// <summary>
        /// Adds up frame time so the auto-income text plays about once per second; it is reset to 0
        /// rather than reduced, so leftover time is dropped.
        /// </summary>
        private float timePassed; //计时器
        /// <summary>
        /// Interval in seconds shared by the buff-expiry and buff-ad checks in Update.
        /// </summary>
        private float oneSecond = 1f; //1出来好看点

        //变量
        private Text cashText;
        private Text propAText;
        private Text propBText;
        private Text propCText;
        private Text knowledgeText;
        private Text expText;
        private Transform buffTips;
        private Image buffImg;
        private Text buffRate;
        private Text buffTime;
        private Button settingBtn;
        private Button momentBtn;
        private GameObject redPoint;
        private Button achBtn;
        private Text chapterText;
        /// <summary>
        /// Day-phase markers; this class never assigns them, as it is a public field set through
        /// Unity serialization. UpdateOppo expects each entry to have Big and Small child images
        /// and maps entry i to TimeType 2 - i.
        /// </summary>
        public Transform[] oneDayTimes;
        private Transform dayNormal;
        private Transform dayEight;
        private Transform manualClicker;
        private Button clickBtn;
        private SkeletonAnimation skeletonAnimation;
        private Text versionCode;
        private Transform testParent;
        private Button testBtn;
        private Button reopenBtn;
        private Button claerCacheBtn;
        private InputField chapterInput;
        private Button openAllBtn;
        private Toggle testToggle;
        private Button switchMusic;
        private Text prologueTips;

        /// <summary>
        /// Throttles the buff-ad offer check in Update to about once per second.
        /// </summary>
        private float intervaltTimer;
        /// <summary>
        /// Throttles the buff-expiry check in Update to about once per second.
        /// </summary>
        private float buffTimer;
        /// <summary>
        /// Click cooldown flag: the click handler clears it and Update sets it back 0.1 seconds
        /// later, so at most one press per 0.1 seconds counts.
        /// </summary>
        private bool isHClickValid = true;
        /// <summary>
        /// Time since the last counted click; it only advances while isHClickValid is false.
        /// </summary>
        private float btnTimer;
        /// <summary>
        /// Rows that InitUI hides and that UpdateCash and UpdateProp reveal once their resource
        /// first appears.
        /// </summary>
        private GameObject cashGo;
        private GameObject propLevelOneGo;
        private GameObject propLevelTwoGo;

        /// <summary>
        /// Caches widgets by hierarchy path; Transform.Find returns null for a missing path, so a
        /// renamed child makes the chained GetComponent throw here. Handlers that call
        /// RemoveAllListeners first drop any listeners added earlier at runtime.
        /// </summary>
        public void Awake()
        {
            //实例化变量
            coinText = transform.Find("Top/Core/Coin/Value").GetComponent<Text>();
            autoClicker = transform.Find("Top/Core/Coin/AutoClicker");
            chapterText = transform.Find("Top/Core/Oppo/Chapter/Value").GetComponent<Text>();
            dayNormal = transform.Find("Top/Core/Oppo/DayNormal");
            dayEight = transform.Find("Top/Core/Oppo/DayEight");
            cashGo = transform.Find("Top/Core/Cash").gameObject;
            cashText = transform.Find("Top/Core/Cash/Value").GetComponent<Text>();
            propLevelOneGo = transform.Find("Top/Prop").gameObject;
            propAText = transform.Find("Top/Prop/propA/Value").GetComponent<Text>();
            propBText = transform.Find("Top/Prop/propB/Value").GetComponent<Text>();
            propCText = transform.Find("Top/Prop/propC/Value").GetComponent<Text>();
            propLevelTwoGo = transform.Find("Top/SecondProp").gameObject;
            knowledgeText = transform.Find("Top/SecondProp/knowledge/Value").GetComponent<Text>();
            expText = transform.Find("Top/SecondProp/exp/Value").GetComponent<Text>();
            buffTips = transform.Find("Top/BuffTips");
            buffImg = transform.Find("Top/BuffTips/CountDown/Fill").GetComponent<Image>();
            buffRate = transform.Find("Top/BuffTips/Gain/BuffRate").GetComponent<Text>();
            buffTime = transform.Find("Top/BuffTips/Time/BuffTime").GetComponent<Text>();

            settingBtn = transform.Find("Top/SettingBtn").GetComponent<Button>();
            settingBtn.onClick.RemoveAllListeners();
            settingBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BOOK_AND_SETTING);
                EventManager.Instance
                    .PostNotification(EVENT_TYPE.SHOW_SETTING_POPUP, this);
            });

            // The red point is shown by SHOW_RED_POINT in OnEvent and hidden here when the player
            // opens TapTap moments.
            momentBtn = transform.Find("Top/MomentBtn").GetComponent<Button>();
            momentBtn.gameObject.SetActive(true);
            redPoint = momentBtn.transform.Find("RedPoint").gameObject;
            momentBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BOOK_AND_SETTING);
                redPoint.SetActive(false);
                TapMoment.Open(Orientation.PORTRAIT);                
            });

            achBtn = transform.Find("Top/AchBtn").GetComponent<Button>();
            achBtn.onClick.RemoveAllListeners();
            achBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BOOK_AND_SETTING);
                TapAchievement.ShowAchievementPage();
            });


            // The manual clicker's local position is where PlayClickText spawns the floating text
            // inside the click button.
            manualClicker = transform.Find("ClickBtn/ManualClicker");
            clickBtn = transform.Find("ClickBtn").GetComponent<Button>();
            clickBtn.onClick.RemoveAllListeners();
            // The sound plays on every press, but the animation, floating text, home event, target
            // check and DealFirstBuilding run only after the 0.1 second cooldown has passed.
            clickBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BUILDING_CLICK);
                if (isHClickValid)
                {
                    isHClickValid = false;
                    GameManager.Instance.PlayAnimation(skeletonAnimation,
                        GameManager.Instance.GetAnimationName("pressed", 11, true));
                    MenuManager.Instance.PlayClickText(manualClicker.localPosition, clickBtn.transform);
                    //添加个事件 人往上跳
                    EventManager.Instance.PostNotification(EVENT_TYPE.SELF_HOME_ANIM, this);


                    // SetTarget(ChapTarget.Freedom) runs only when CheckTargetSetting returns
                    // true.
                    if (GameManager.Instance.CheckTargetSetting())
                    {
                        GameManager.Instance.SetTarget(ChapTarget.Freedom);
                        Debug.Log("你成为了一个自由人。");
                    }


                    DataManager.Instance.DealFirstBuilding();
                }
            });
            // Assigned after the handler is added; the handler only reads it when clicked, which
            // is after Awake ends.
            skeletonAnimation = clickBtn.GetComponent<SkeletonAnimation>();

            versionCode = transform.Find("Bottom/VersionCode").GetComponent<Text>();


            //test模块
            testParent = transform.Find("Test");
            testBtn = testParent.Find("TestBtn").GetComponent<Button>();
            testBtn.onClick.RemoveAllListeners();
            testBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BIG_BTN);
                EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_TEST_POPUP, this);
            });
            reopenBtn = testParent.Find("ReopenBtn").GetComponent<Button>();
            reopenBtn.onClick.RemoveAllListeners();
            reopenBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BIG_BTN);
                // Reloads only when the LevelSavedES3 key equals 1; GetInt returns 0 for a missing
                // key, so with no save an info message is posted instead.
                if(PlayerPrefs.GetInt("LevelSavedES3") == 1)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.LOADING_FADE_IN, null, new PassString(""));
                    // Loads the level save, clears the level achievement state and writes the save
                    // back, then restarts the Main scene so the loaded data is used.
                    SaveManager.Instance.LoadLevelGameByES3();
                    AchievementManager.Instance.ClearLevelGoodAchievement();
                    SaveManager.Instance.SaveGameByES3(false);
                    SceneManager.LoadScene("Main");
                }
                else
                {
                     EventManager.Instance
                         .PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("未发现章节存档"));
                }
               
            });
            chapterInput = testParent.Find("ClearCacheBtn/InputField").GetComponent<InputField>();
            claerCacheBtn = testParent.Find("ClearCacheBtn").GetComponent<Button>();
            claerCacheBtn.onClick.RemoveAllListeners();
            claerCacheBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BIG_BTN);
                EventManager.Instance.PostNotification(EVENT_TYPE.LOADING_FADE_IN, null, new PassString(""));
                // A non-empty field is parsed as the starting chapter, and an empty field means
                // chapter 0. Non-numeric text makes Convert.ToInt32 throw before PlayerPrefs is
                // cleared. Both paths then wipe all PlayerPrefs and load the start scene.
                if (chapterInput.text != "")
                {
                    DataManager.Instance.basicConfigure.initialLevel = Convert.ToInt32(chapterInput.text);
                    PlayerPrefs.DeleteAll();
                    SceneManager.LoadScene("StartHere!!!");
                }
                else
                {
                    DataManager.Instance.basicConfigure.initialLevel = 0;
                    PlayerPrefs.DeleteAll();
                    SceneManager.LoadScene("StartHere!!!");
                }
  
            });

            openAllBtn = testParent.Find("OpenAll").GetComponent<Button>();
            openAllBtn.onClick.RemoveAllListeners();
            openAllBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BIG_BTN);
                OpenAll();
            });

            testToggle = testParent.Find("TestToggle").GetComponent<Toggle>();
            testToggle.onValueChanged.RemoveAllListeners();
            // Turning the toggle on sets 1000 coins per click; turning it off sets 1.
            testToggle.onValueChanged.AddListener((bool value) =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BIG_BTN);
                OpenTestMode(value);
            });
            
            switchMusic = testParent.Find("SwitchMusic").GetComponent<Button>();
            switchMusic.onClick.RemoveAllListeners();
            switchMusic.onClick.AddListener((() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BIG_BTN);
                // Uses the current counter and then advances it; for example the fourth press sets
                // index 4 and wraps counter to 0, so the fifth press sets 0.
                AudioManager.Instance.SetBgmIdx(counter);
                Debug.Log("当前bgm索引："+counter);
                counter++;
                if (counter > 4)
                    counter = 0;
            }));
        }

        /// <summary>
        /// 开始
        /// </summary>
        public override void Start()
        {
            base.Start();
            //动画注册
            skeletonAnimation.state.Start += delegate(Spine.TrackEntry a)
            {
            };
            skeletonAnimation.state.End += delegate(Spine.TrackEntry a)
            {
            };
            // The Start and End callbacks do nothing. When any track entry completes, including
            // the pressed animation started by the click button, the idle animation is played
            // again.
            skeletonAnimation.state.Complete += delegate(Spine.TrackEntry a)
            {
                GameManager.Instance.PlayAnimation(skeletonAnimation,
                    GameManager.Instance.GetAnimationName("idle", 1, false), true);
            };

            //监听更新金币数量
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_COIN, this);
            // With UPDATE_COIN above, these are the seven events that OnEvent dispatches on.
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_CASH, this);
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_OPPO, this);
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_PROP, this);
            EventManager.Instance.AddListener(EVENT_TYPE.SHOW_RED_POINT, this);
            EventManager.Instance.AddListener(EVENT_TYPE.SHOW_TEST_MODULE, this);
            EventManager.Instance.AddListener(EVENT_TYPE.HIDE_TEST_MODULE, this);
        }

        /// <summary>
        /// Hides the cash row and both prop rows first, because UpdateCash and UpdateProp can only
        /// turn rows on. The calls below then re-show each row whose value is above 0 or whose
        /// appear flag is already set.
        /// </summary>
        public void InitUI()
        {
            propLevelOneGo.gameObject.SetActive(false);
            propLevelTwoGo.gameObject.SetActive(false);
            cashGo.gameObject.SetActive(false);

            versionCode.text = Application.version;

            // Levels 0 to 5 map to the prologue, chapters one to four and the final chapter; any
            // other level leaves the label unchanged.
            switch (LevelManager.Instance.CurrentLevel)
            {
                case 0:
                    chapterText.text = "序章";
                    break;
                case 1:
                    chapterText.text = "第一章";
                    break;
                case 2:
                    chapterText.text = "第二章";
                    break;
                case 3:
                    chapterText.text = "第三章";
                    break;
                case 4:
                    chapterText.text = "第四章";
                    break;
                case 5:
                    chapterText.text = "终章";
                    break;
            }

            UpdateCoin();
            // Passing isInit as true skips the cash pulse tween during setup.
            UpdateCash(true);
            UpdateOppo();
            // ResourceType.None takes the branch that reveals rows from current amounts without
            // pulsing any counter.
            UpdateProp(new PassResourceType(elmeria.ResourceType.None));
        }


        public override void Update()
        {
            // Runs the base update first, then four independent timers.
            base.Update();

            //自动产出动画
            timePassed += Time.deltaTime;
            // The floating auto-income text appears only when CoinsPerSecond is positive, but the
            // timer resets every second either way.
            if (timePassed >= 1)
            {
                if (GameManager.Instance.CoinsPerSecond > 0)
                {
                    MenuManager.Instance.PlayClickText(autoClicker.localPosition, autoClicker.parent, true);
                }

                timePassed = 0;
            }


            // Buff expiry is checked once per second while a buff is active. Elapsed time is the
            // wall clock (DateTime.Now) minus buffStartTime, so time that passes between frames or
            // outside the app also counts.
            if (GameManager.Instance.isInBuff)
            {
                //计时器
                buffTimer += Time.deltaTime;
                if (buffTimer > oneSecond)
                {
                    // Ends the buff, resetting gainRate to 1 and recomputing coins per second,
                    // when elapsed seconds exceed gainBuffTime or when elapsed is zero or
                    // negative. Elapsed is negative after the ad check below sets buffStartTime to
                    // DateTime.MaxValue. Example: with gainBuffTime 60, 61 elapsed seconds ends
                    // the buff.
                    if ((DateTime.Now - (GameManager.Instance.buffStartTime)).TotalSeconds >
                        DataManager.Instance.basicConfigure.gainBuffTime)
                    {
                        GameManager.Instance.gainRate = 1;
                        GameManager.Instance.isInBuff = false;
                        GameManager.Instance.UpdateCoinsPerSecond();
                    }
                    else if ((DateTime.Now - (GameManager.Instance.buffStartTime)).TotalSeconds <= 0)
                    {
                        GameManager.Instance.gainRate = 1;
                        GameManager.Instance.isInBuff = false;
                        GameManager.Instance.UpdateCoinsPerSecond();
                    }

                    // Runs even on the tick the buff ends; UpdateBuffTime hides the tips whenever
                    // elapsed time is negative or beyond gainBuffTime.
                    UpdateBuffTime();

                    buffTimer = 0;
                }
            }

            // While no buff ad is on offer, checks once per second whether buffAdsInterval seconds
            // have passed since buffStartTime, or whether that time lies in the future.
            if (!GameManager.Instance.isOfferBuffAds)
            {
                intervaltTimer += Time.deltaTime;
                if (intervaltTimer > oneSecond)
                {
                    if ((DateTime.Now - (GameManager.Instance.buffStartTime)).TotalSeconds >
                        DataManager.Instance.basicConfigure.buffAdsInterval)
                    {
                        // Marks the offer as made and sets buffStartTime to DateTime.MaxValue,
                        // which makes elapsed time negative. The popup is posted only if an ad is
                        // already cached; if none is cached, the flag is still set and this offer
                        // is skipped.
                        GameManager.Instance.isOfferBuffAds = true;
                        GameManager.Instance.buffStartTime = DateTime.MaxValue;
                        if (AdsManager.Instance.buffAdCached)
                        {
                            //进行弹窗
                            EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_GAIN_BUFF_TIPS, this);
                        }
                    }
                    else if ((DateTime.Now - (GameManager.Instance.buffStartTime)).TotalSeconds <= 0)
                    {
                        GameManager.Instance.isOfferBuffAds = true;
                        GameManager.Instance.buffStartTime = DateTime.MaxValue;
                        if (AdsManager.Instance.buffAdCached)
                        {
                            //进行弹窗
                            EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_GAIN_BUFF_TIPS, this);
                        }
                    }

                    intervaltTimer = 0;
                }
            }

            // Click cooldown: 0.1 seconds after a counted click, the click button accepts input
            // again.
            if (isHClickValid == false)
            {
                btnTimer += Time.deltaTime;
                //0.1秒的冷却时间 目前觉得0.1快比较合适
                if (btnTimer >= 0.1f)
                {
                    //可以点击
                    isHClickValid = true;
                    btnTimer = 0;
                }
            }
        }

        /// <summary>
        /// Posts UPDATE_BUTTON_STATE after every coin refresh so other listeners can react to the
        /// new total.
        /// </summary>
        public void UpdateCoin()
        {
            coinText.text = Tools.FormatNumberViaChinese(GameManager.Instance.Coins);
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_BUTTON_STATE, this);
        }

        /// <summary>
        /// Shows the cash row once cash is above 0 and sets isCashAppear, so the row stays visible
        /// even after cash falls back to 0. Except during init, the cash counter also pulses.
        /// </summary>
        public void UpdateCash(bool isInit = false)
        {
            cashText.text = GameManager.Instance.Cash.ToString();
            if (isInit == false)
            {
                ScaleAndBack(cashText.transform.parent);
            }

            if (GameManager.Instance.Cash > 0 || GameManager.Instance.isCashAppear)
            {
                cashGo.SetActive(true);
                GameManager.Instance.isCashAppear = true;
            }
        }

        /// <summary>
        /// Redraws the day strip and the day-phase markers from GameManager state, and also sets
        /// MapManager.CurrentTime and the audio day/night index.
        /// </summary>
        public void UpdateOppo()
        {
            //更新建筑次序
            var tmpBC = PoolManager.Instance.GetBuildingCtrlByKey(BuildingNameType.ZIZHAI);
            // The ZIZHAI building controller may be missing from the pool, so its tips are
            // refreshed only when it is found.
            if (tmpBC != null)
            {
                tmpBC.SetRTTips();
            }


            //判断当前是否处于八级建筑状态
            if (GameManager.Instance.isInDay8)
            {
                dayNormal.gameObject.SetActive(false);
                dayEight.gameObject.SetActive(true);
            }
            else
            {
                dayNormal.gameObject.SetActive(true);
                dayEight.gameObject.SetActive(false);
                // The current day index counts down from 7, one step per three unused time units
                // rounded up. For example, 9 unused gives 7 - 3 = 4, and 7 unused also gives 4,
                // because 7 / 3 rounds up to 3.
                var day = 7 - Mathf.CeilToInt(GameManager.Instance.GetUnusedTime() / 3f);

                // Days available out of 7; for example, 2 locked days gives 5.
                var unlockedDays = 7 - GameManager.Instance.GetLockedDays();

                for (int i = 0; i < dayNormal.childCount; i++)
                {
                    var tmpTrans = dayNormal.GetChild(i);
                    var tmpImage = tmpTrans.GetComponentInChildren<Image>();
                    var tmpHeadGo = tmpTrans.Find("Icon/Head").gameObject;
                    var tmpText = tmpTrans.GetComponentInChildren<Text>();

                    //如果在当天
                    if ((i == day && day != unlockedDays) || (i == day - 1 && day == unlockedDays))
                    {
                        tmpImage.sprite = DataManager.Instance.basicConfigure.currentDayIcon;
                        tmpHeadGo.SetActive(true);
                        tmpText.color = new Color(0.2196078f, 0.6666667f, 0);
                    }
                    else
                    {
                        // Every other child is greyed out: children before day show the used icon,
                        // those at or past unlockedDays show the locked icon, and those in between
                        // show the unlocked icon.
                        if (tmpHeadGo.activeSelf)
                        {
                            tmpHeadGo.SetActive(false);
                        }

                        tmpText.color = new Color(0.5254902f, 0.5254902f, 0.5254902f);
                        //如果在当天之前
                        if (i < day)
                        {
                            tmpImage.sprite = DataManager.Instance.basicConfigure.usedDayIcon;
                        }
                        else if (i >= unlockedDays)
                        {
                            tmpImage.sprite = DataManager.Instance.basicConfigure.lockedDayIcon;
                        }
                        else
                            tmpImage.sprite = DataManager.Instance.basicConfigure.unlockedDayIcon;
                    }

                    Tools.FormatImage(tmpImage);
                }
            }


            //更新日夜次序
            //首先确定当前更新哪个 从右往左
            int index = -1;
            // With no Oppos left, sibling order is restored and index 99 matches no marker, so
            // every marker shows its small image in grey. Time is set to Evening with audio index
            // 0.
            if (GameManager.Instance.Oppos <= 0)
            {
                //循环时间线
                for (int i = 0; i < oneDayTimes.Length; i++)
                {
                    oneDayTimes[i].SetSiblingIndex(i);
                }

                //首先是夜晚
                index = 99;
                MapManager.Instance.CurrentTime = TimeType.Evening;
                AudioManager.Instance.SetDayNight(0);
            }
            else
            {
                // Otherwise Oppos cycle through the three markers: remainder 1 selects marker 0,
                // remainder 2 selects marker 1, and remainder 0 restores sibling order and selects
                // marker 2. For example, Oppos 4 gives marker 0 and Oppos 6 gives marker 2.
                index = GameManager.Instance.Oppos % 3;
                //循环时间线
                if (index == 0)
                {
                    //重置时间线
                    for (int i = 0; i < oneDayTimes.Length; i++)
                    {
                        oneDayTimes[i].SetSiblingIndex(i);
                    }

                    index = 2;
                }
                else
                {
                    index = index - 1;
                }
            }

            for (int i = 0; i < oneDayTimes.Length; i++)
            {
                var dayTime = oneDayTimes[i];
                var bigImage = dayTime.Find("Big").GetComponent<Image>();
                var smallImage = dayTime.Find("Small").GetComponent<Image>();
                if (i == index)
                {
                    // Marker i sets TimeType 2 - i, so marker 0 gives TimeType 2 and marker 2
                    // gives TimeType 0. Audio gets that value plus 1, which keeps 0 for the
                    // no-Oppos case. Moving the marker to the last sibling draws it above the
                    // others.
                    MapManager.Instance.CurrentTime = (TimeType) (2 - i);
                    dayTime.SetAsLastSibling();
                    bigImage.gameObject.SetActive(true);
                    smallImage.gameObject.SetActive(false);
                    TimeAnim(bigImage, smallImage);
                    AudioManager.Instance.SetDayNight((int) MapManager.Instance.CurrentTime + 1);
                }
                else
                {
                    bigImage.gameObject.SetActive(false);
                    smallImage.gameObject.SetActive(true);
                    //判断是否是早上
                    if (i > index)
                    {
                        smallImage.color = new Color(1, 1, 1);
                    }
                    else
                    {
                        smallImage.color = new Color(0.49803922f, 0.49803922f, 0.49803922f);
                    }
                }
            }
        }

        /// <summary>
        /// Pulses the big image to twice its size and back over 0.2 seconds each way, since a
        /// two-loop Yoyo returns to the start.
        /// </summary>
        public void TimeAnim(Image bigImgage, Image smallImage)
        {
            bigImgage.transform.DOScale(2f, 0.2f).SetLoops(2, LoopType.Yoyo);
        }

        /// <summary>
        /// Always refreshes all five counters; the first switch then reveals rows and the second
        /// pulses only the counter for the passed type. None reveals rows from current amounts or
        /// earlier appear flags without setting any flag. A specific type reveals its row and sets
        /// its flag the first time, so the row survives the next InitUI.
        /// </summary>
        public void UpdateProp(PassResourceType passResourceType)
        {
            propAText.text = GameManager.Instance.PropA.ToString();
            propBText.text = GameManager.Instance.PropB.ToString();
            propCText.text = GameManager.Instance.PropC.ToString();
            knowledgeText.text = GameManager.Instance.Knowledge.ToString();
            expText.text = GameManager.Instance.Exp.ToString();

            switch (passResourceType.value)
            {
                case elmeria.ResourceType.None:
                    if (GameManager.Instance.PropA > 0 ||
                        GameManager.Instance.PropB > 0 ||
                        GameManager.Instance.PropC > 0 ||
                        GameManager.Instance.isPropOneAppear)
                    {
                        if (propLevelOneGo.activeSelf == false)
                        {
                            propLevelOneGo.SetActive(true);
                        }
                    }

                    if (GameManager.Instance.Knowledge > 0 ||
                        GameManager.Instance.Exp > 0 ||
                        GameManager.Instance.isPropTwoAppear)
                    {
                        if (propLevelTwoGo.activeSelf == false)
                        {
                            propLevelTwoGo.SetActive(true);
                        }
                    }

                    break;
                //序章资源显示
                case elmeria.ResourceType.Prop_A:
                case elmeria.ResourceType.Prop_B:
                case elmeria.ResourceType.Prop_C:
                    if (propLevelOneGo.activeSelf == false)
                    {
                        propLevelOneGo.SetActive(true);
                        GameManager.Instance.isPropOneAppear = true;
                    }

                    break;
                //第一章第二章
                case elmeria.ResourceType.KNOWLEDGE:
                case elmeria.ResourceType.EXP:
                    if (propLevelTwoGo.activeSelf == false)
                    {
                        propLevelTwoGo.SetActive(true);
                        GameManager.Instance.isPropTwoAppear = true;
                    }

                    break;
            }

            switch (passResourceType.value)
            {
                case elmeria.ResourceType.Prop_A:
                    ScaleAndBack(propAText.transform.parent);
                    break;
                case elmeria.ResourceType.Prop_B:
                    ScaleAndBack(propBText.transform.parent);
                    break;
                case elmeria.ResourceType.Prop_C:
                    ScaleAndBack(propCText.transform.parent);
                    break;
                case elmeria.ResourceType.KNOWLEDGE:
                    ScaleAndBack(knowledgeText.transform.parent);
                    break;
                case elmeria.ResourceType.EXP:
                    ScaleAndBack(expText.transform.parent);
                    break;
            }
        }

        /// <summary>
        /// DOKill(true) first completes any running tween on the target, so quick repeats restart
        /// from the settled scale instead of stacking; the pulse then goes to 1.5 and back over 0.2
        /// seconds.
        /// </summary>
        public void ScaleAndBack(Transform inTr)
        {
            inTr.DOKill(true);
            inTr.DOScale(1.5f, 0.1f).SetLoops(2, LoopType.Yoyo);
        }

        /// <summary>
        /// Shows the countdown only while elapsed time is at least 0 and time left is positive.
        /// Example: with gainBuffTime 60 and 12.4 seconds elapsed, 47.6 seconds are left, shown as
        /// 48 with the seconds suffix and a fill of 48 / 60 = 0.8.
        /// </summary>
        public void UpdateBuffTime()
        {
            buffRate.text = "x" + DataManager.Instance.basicConfigure.buffRate;
            var passedTime = (DateTime.Now - (GameManager.Instance.buffStartTime)).TotalSeconds;
            var todoTime = DataManager.Instance.basicConfigure.gainBuffTime - passedTime;
            if (passedTime >= 0 && todoTime > 0)
            {
                buffTips.gameObject.SetActive(true);

                buffTime.text = Mathf.CeilToInt((float) todoTime) + "秒";
                buffImg.fillAmount = Mathf.CeilToInt((float) todoTime) /
                                     (float) DataManager.Instance.basicConfigure.gainBuffTime;
            }
            else
            {
                buffTips.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Debug action: sets every pooled building to Unlocked at its level limit and lets each
        /// show its random content, then saves and posts a fade-in naming the Main scene.
        /// </summary>
        public void OpenAll()
        {
            print("open all clicked");
            //打开所有建筑
            foreach (var buildingController in PoolManager.Instance.buildingControllers)
            {
                buildingController.building.buildingState = BuildingState.Unlocked;
                buildingController.building.buildingLevel = buildingController.building.levelLimit;
                buildingController.TriggerRandomThingToShow();
            }

            SaveManager.Instance.SaveGameByES3(false);
            EventManager.Instance.PostNotification(EVENT_TYPE.LOADING_FADE_IN, null, new PassString("Main"));
        }

        /// <summary>
        /// Debug toggle for coins per click: 1000 while on, 1 while off.
        /// </summary>
        public void OpenTestMode(bool value)
        {
            if (value)
            {
                GameManager.Instance.CoinsPerClick = 1000;
            }
            else
            {
                GameManager.Instance.CoinsPerClick = 1;
            }
        }


        /// <summary>
        /// Dispatches the events subscribed in Start. UPDATE_PROP must carry a PassResourceType,
        /// because param is cast directly and UpdateProp reads its value. UPDATE_CASH passes false,
        /// so the cash counter pulses.
        /// </summary>
        public override void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            base.OnEvent(eventType, sender, param);
            switch (eventType)
            {
                case EVENT_TYPE.UPDATE_COIN:
                    UpdateCoin();
                    break;
                case EVENT_TYPE.UPDATE_CASH:
                    UpdateCash(false);
                    break;
                case EVENT_TYPE.UPDATE_OPPO:
                    UpdateOppo();
                    break;
                case EVENT_TYPE.UPDATE_PROP:
                    UpdateProp((PassResourceType) param);
                    break;
                case EVENT_TYPE.SHOW_RED_POINT:
                    redPoint.SetActive(true);
                    break;
                case EVENT_TYPE.SHOW_TEST_MODULE:
                    testParent.gameObject.SetActive(true);
                    break;
                case EVENT_TYPE.HIDE_TEST_MODULE:
                    testParent.gameObject.SetActive(false);
                    break;
            }
        }
    }
}

/*
 * Drives one building on the map: it reacts to clicks and game events, swaps sprites and materials
 * by building state and time of day, and draws head tips for the random things in rtList.
 * UpdateState is the main entry point: it dispatches on building.buildingState to the Set...State
 * methods and then picks a material with SetMat. A click first passes IsClickUI and
 * TriggerManager.canClick. It then stores this controller in PoolManager, clears the other
 * buildings' outlines through SET_SPRITE_NORMAL and requests the building popup.
 * TriggerRandomThingToShow moves random things from Hide to Show and saves them, and SetRTTips
 * redraws the tip icons from that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using elmeria;
namespace ZalviRix
{
    public class BuildingController : MonoBehaviour, IListener
    {
        public BuildingSO building;
        public MissionSO mission;
        /// <summary>
        /// Enabled only while the finished building is shown. ShowPreBuiliding disables it so the
        /// placeholder gets no OnMouseUp, which Unity sends only to colliders.
        /// </summary>
        private BoxCollider buildindCollider;
        public SpriteRenderer preBuildingRenderer;
        public Transform buildingParent;
        public SpriteRenderer buildingBgRenderer;
        public SpriteRenderer outlineRenderer;
        public SpriteRenderer shadowRenderer;
        public SpriteRenderer buildingRenderer;
        public SpriteRenderer buildingMaxRenderer;
        public GameObject smoke;
        public GameObject splotLight;
        public GameObject sparkle;
        public GameObject tips;
        public GameObject adsTips;
        public GameObject endTips;
        public Text cpsText;
        public GameObject hasUnlockThingGo;
        public GameObject hasUnlockBuildingGo;
        public Transform tipsContainer;
        public GameObject headTipsItem;
        /// <summary>
        /// Mirrors whether the outline is visible. SetOutline and SetNormal keep the two in step,
        /// and SetUnlockedState reads it to restore the outline after a sprite swap.
        /// </summary>
        public bool isSelected;
        /// <summary>
        /// Set once the sketch state has been shown, so a later Not_Unlocked update does not hide
        /// the building again.
        /// </summary>
        private bool hasShow;
        /// <summary>
        /// True while LevelUpAnim runs. It blocks a second level-up pop and the idle bounce in
        /// DelayAndAnim.
        /// </summary>
        private bool isAnim;
        /// <summary>
        /// Raycaster of the object named MainCanvas, which IsClickUI uses to ignore clicks that
        /// land on UI.
        /// </summary>
        private GraphicRaycaster _raycaster;

        [Header("data")]
        public List<RandomThingSO> rtList;
        public List<ProductSO> prodcutList;
        public List<PeopleSO> peopleList;

        
        void Awake()
        {
            _raycaster = GameObject.Find("MainCanvas").GetComponent<GraphicRaycaster>();
            buildindCollider = transform.GetComponent<BoxCollider>();
            // Each event type registered here has a case in OnEvent, so a new event needs both a
            // registration and a case.
            EventManager.Instance.AddListener(EVENT_TYPE.SELF_HOME_ANIM, this);
            EventManager.Instance.AddListener(EVENT_TYPE.SECOND_BUILD_ANIM, this);
            EventManager.Instance.AddListener(EVENT_TYPE.SET_SPRITE_NORMAL, this);
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_COIN, this);
            EventManager.Instance.AddListener(EVENT_TYPE.SHOW_GAIN_BUFF_TIPS, this);
            EventManager.Instance.AddListener(EVENT_TYPE.HIDE_GAIN_BUFF_TIPS, this);
            EventManager.Instance.AddListener(EVENT_TYPE.SET_CHAPTER_TARGET, this);
        }

        /// <summary>
        /// Unity calls this when the mouse is released over this collider. The click is ignored if
        /// the pointer is over UI or clicks are globally disabled.
        /// </summary>
        public virtual void OnMouseUp()
        {
            if(IsClickUI())
            {
                return;
            }

            if(!TriggerManager.Instance.canClick)
            {
                return;
            }

            AudioManager.Instance.PlayUiSound(MusicType.CLICK_POP);
            // Stored before the popup notification is posted, so PoolManager already holds the
            // clicked building when that event goes out.
            PoolManager.Instance.buildingController = this;
            // Every other listening building handles this by dropping its outline. This one skips
            // itself because it is the sender, so SetOutline below is not undone.
            EventManager.Instance.PostNotification(EVENT_TYPE.SET_SPRITE_NORMAL, this, null);
            SetOutline();
            EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_BUILDING_POPUP, this, null);

            // Clicking SISTER while it is Wait_Unlocked starts step 2. Clicking ZIZHAI at step 5
            // starts step 6 if HasDays is true and otherwise ends the step. Clicking ZIZHAI at
            // step 7 starts step 8. The second check sets guideId to 6, which the third does not
            // match, so one click advances at most one ZIZHAI step.
            if(GameManager.Instance.CheckGuide())
            {
                if(building.buildingKey == BuildingNameType.SISTER && building.buildingState == BuildingState.Wait_Unlocked)
                {
                    GameManager.Instance.guideId = 2;
                    EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(2));
                }

                if(building.buildingKey == BuildingNameType.ZIZHAI && GameManager.Instance.guideId == 5)
                {
                    if(GameManager.Instance.HasDays())
                    {
                        GameManager.Instance.guideId = 6;
                        EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(6));
                    }
                    else
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_END, this, null);
                    }
                }

                if(building.buildingKey == BuildingNameType.ZIZHAI && GameManager.Instance.guideId == 7)
                {
                    GameManager.Instance.guideId = 8;
                    EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(8));
                }
            }
        }

        /// <summary>
        /// Builds a pointer event at the current mouse position and raycasts it against the main
        /// canvas. Any hit means the click landed on UI.
        /// </summary>
        private bool IsClickUI()
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;

            List<RaycastResult> list = new List<RaycastResult>();
     
            _raycaster.Raycast(eventData, list);
     
            return list.Count > 0;
        }

        /// <summary>
        /// Layers all renderers around building.renderOrder. For example, renderOrder 20 gives
        /// background 15, shadow 18, outline 19, building 20 and max overlay 21.
        /// </summary>
        public void SetSortOrder()
        {
            buildingRenderer.sortingOrder = building.renderOrder;
            buildingMaxRenderer.sortingOrder = building.renderOrder + 1;
            buildingBgRenderer.sortingOrder = building.renderOrder - 5;
            outlineRenderer.sortingOrder = building.renderOrder - 1;
            shadowRenderer.sortingOrder = building.renderOrder - 2;
        }

        public void AddProduct(ProductSO inItem)
        {
            prodcutList.Add(inItem);
        }

        /// <summary>
        /// Shows the tips root and hides all its children, then reveals only the child for the
        /// given type. Any other TipsType leaves the root shown with no child active.
        /// </summary>
        public void ShowTips(TipsType tipsType)
        {
            tips.SetActive(true);
            GameManager.Instance.HideAllChildren(tips.transform);
            switch(tipsType)
            {
                case TipsType.Ads:
                adsTips.gameObject.transform.parent.localPosition = new Vector3(-0.8f, 0.6f, 0);
                adsTips.SetActive(true);
                break;
                case TipsType.End:
                endTips.SetActive(true);
                break;
            }
        }

        public void HideTips()
        {
            tips.SetActive(false);
        }

        /// <summary>
        /// Rebuilds the head icons in tipsContainer from scratch: all children are hidden, then
        /// slots are filled in order while index tracks the next free one. Example: with the days
        /// tip, two shown random things and one hidden thing, slots 0, 1-2 and 3 are used, and the
        /// building-unlock icon lands in slot 4.
        /// </summary>
        public void SetRTTips()
        {
            int index = 0;

            GameManager.Instance.HideAllChildren(tipsContainer);
            // The days-purchase tip appears only on ZIZHAI, when Oppos is 0 and HasDays is true.
            if(GameManager.Instance.Oppos == 0 && GameManager.Instance.HasDays() && building.buildingKey == BuildingNameType.ZIZHAI)
            {
                var go = GameManager.Instance.GetChild(tipsContainer, index, headTipsItem);
                var bgImg = go.transform.Find("HeadBg").GetComponent<Image>();
                bgImg.sprite = DataManager.Instance.basicConfigure.daysBuyTipsSprites[0];
                Tools.FormatImage(bgImg);
                var headImg = go.transform.Find("HeadBg/Head").GetComponent<Image>();
                headImg.sprite = DataManager.Instance.basicConfigure.daysBuyTipsSprites[1];
                Tools.FormatImage(headImg);
                index += 1;
            }

            var unlocks = GetShowRandomthing();
            // Random-thing icons appear only once the building's level is above 0.
            if(unlocks.Count > 0 && building.buildingLevel > 0)
            {
                for (int i = 0; i < unlocks.Count; i++)
                {
                    var item = unlocks[i];

                    var go = GameManager.Instance.GetChild(tipsContainer, i + index, headTipsItem);
                    var bgImg = go.transform.Find("HeadBg").GetComponent<Image>();
                    var headImg = go.transform.Find("HeadBg/Head").GetComponent<Image>();
                    // Things that trigger an ending use the head-frame set and the others use the
                    // unlock-frame set. Both are keyed by the string form of peopleKey.
                    if(item.isTriggerEnding)
                    {
                        bgImg.sprite = DataManager.Instance.basicConfigure.headFrameSprites[item.peopleKey.ToString()];
                        headImg.sprite = DataManager.Instance.basicConfigure.peopleHeadSprites[item.peopleKey];
                    }
                    else
                    {
                        bgImg.sprite = DataManager.Instance.basicConfigure.rtUnlockFrameSprites[item.peopleKey.ToString()];
                        headImg.sprite = DataManager.Instance.basicConfigure.peopleHeadSprites[item.peopleKey];
                    }

                    Tools.FormatImage(bgImg);
                    Tools.FormatImage(headImg);
                }
                index += unlocks.Count;
            }

            var hides = GetHideRandomThing();
            if(hides.Count > 0 && building.buildingLevel > 0)
            {
                for (int j = 0; j < hides.Count; j++)
                {
                    // Each hidden thing gets the shared lock frame and its person's locked head.
                    var go = GameManager.Instance.GetChild(tipsContainer, j + index, headTipsItem);
                    var bgImg = go.transform.Find("HeadBg").GetComponent<Image>();
                    bgImg.sprite = DataManager.Instance.basicConfigure.headFrameSprites["lock"];
                    Tools.FormatImage(bgImg);
                    var headImg = go.transform.Find("HeadBg/Head").GetComponent<Image>();
                    headImg.sprite = DataManager.Instance.basicConfigure.peopleLockHeadSprites[hides[j].peopleKey];
                    Tools.FormatImage(headImg);
                }
                index += hides.Count;
            }

            // The building-unlock icon takes the next free slot and does not advance index, so it
            // is the last one drawn.
            if(building.HasUnlockBuilding() && building.buildingLevel > 0)
            {
                var go = GameManager.Instance.GetChild(tipsContainer, index, headTipsItem);
                var bgImg = go.transform.Find("HeadBg").GetComponent<Image>();
                bgImg.sprite = DataManager.Instance.basicConfigure.buildingUnlockTipsSprites[0];
                Tools.FormatImage(bgImg);
                var headImg = go.transform.Find("HeadBg/Head").GetComponent<Image>();
                headImg.sprite = DataManager.Instance.basicConfigure.buildingUnlockTipsSprites[1];
                Tools.FormatImage(headImg);
            }
        }

        /// <summary>
        /// Applies the visuals for the current state and then picks the material. For Unlocked it
        /// also refreshes tips and shows the end tip on ZIZHAI or the ads tip on MOVIE_PLACE when
        /// their conditions hold.
        /// </summary>
        public void UpdateState()
        {
            switch(building.buildingState)
            {
                case BuildingState.Not_Unlocked:
                SetNotUnlockedState();
                break;

                case BuildingState.Wait_Unlocked:
                SetWaitUnlockedState();
                break;

                case BuildingState.Unlocked:
                SetUnlockedState();
                if(GetShowRandomthing().Count > 0)
                {
                    SetRTTips();
                }
                if(building.buildingKey == BuildingNameType.ZIZHAI)
                {
                    // && binds tighter than ||, so this reads as (no days left and Oppos at most
                    // 0) or isInDay8.
                    if(!GameManager.Instance.HasDays() && GameManager.Instance.Oppos <= 0 || GameManager.Instance.isInDay8)
                    {
                        ShowTips(TipsType.End);
                    }
                }
                // The ads tip needs the buff offer enabled and a buff ad already cached.
                if(building.buildingKey == BuildingNameType.MOVIE_PLACE && GameManager.Instance.isOfferBuffAds && AdsManager.Instance.buffAdCached)
                {
                    ShowTips(TipsType.Ads);
                }
                break;
            }
            // Runs after every state branch, so it replaces the default material that
            // SetUnlockedState just set.
            SetMat();
        }

        /// <summary>
        /// Hides the building and disables clicks. Once hasShow is set, this does nothing.
        /// </summary>
        public void SetNotUnlockedState()
        {
            if(hasShow)
            {
                return;
            }
            ShowPreBuiliding();
        }

        /// <summary>
        /// Shows the building frame and uses the sketch sprite as both building and outline. It
        /// then drops any selection and marks the building as shown.
        /// </summary>
        public void SetWaitUnlockedState()
        {
            ShowSufBuilding();
            SetBuildingSprite(DataManager.Instance.basicConfigure.sketchBuildingDic[building.buildingKey]);
            SetOutlineSprite(DataManager.Instance.basicConfigure.sketchBuildingDic[building.buildingKey]);
            SetNormal();
            hasShow = true;
        }

        /// <summary>
        /// Swaps the building, shadow, outline and max sprites to match the time of day. Morning
        /// and Afternoon have their own sets, and any other time uses the evening set.
        /// </summary>
        public void SetUnlockedState()
        {
            ShowSufBuilding();

            switch(MapManager.Instance.CurrentTime)
            {
                case TimeType.Morning:
                Tools.TimeChangeAnim(buildingRenderer, DataManager.Instance.basicConfigure.morBuildingSprites[building.buildingKey]);
                Tools.TimeChangeAnim(shadowRenderer, DataManager.Instance.basicConfigure.morShadowSprites[building.buildingKey]);
                SetOutlineSprite(DataManager.Instance.basicConfigure.morBuildingSprites[building.buildingKey]);
                SetBuildingMaxSprite(DataManager.Instance.basicConfigure.morBuildingSprites[building.buildingKey]);
                break;
                case TimeType.Afternoon:
                Tools.TimeChangeAnim(buildingRenderer, DataManager.Instance.basicConfigure.aftBuildingSprites[building.buildingKey]);
                Tools.TimeChangeAnim(shadowRenderer, DataManager.Instance.basicConfigure.aftShadowSprites[building.buildingKey]);
                SetOutlineSprite(DataManager.Instance.basicConfigure.aftBuildingSprites[building.buildingKey]);
                SetBuildingMaxSprite(DataManager.Instance.basicConfigure.aftBuildingSprites[building.buildingKey]);
                break;
                default:
                Tools.TimeChangeAnim(buildingRenderer, DataManager.Instance.basicConfigure.eveBuildingSprites[building.buildingKey]);
                Tools.TimeChangeAnim(shadowRenderer, DataManager.Instance.basicConfigure.eveShadowSprites[building.buildingKey]);
                SetOutlineSprite(DataManager.Instance.basicConfigure.eveBuildingSprites[building.buildingKey]);
                SetBuildingMaxSprite(DataManager.Instance.basicConfigure.eveBuildingSprites[building.buildingKey]);
                break;
            }

            // Reapplies the outline state so a selected building stays highlighted after the
            // sprite swap.
            if(isSelected)
            {
                SetOutline();
            }
            else 
            {
                SetNormal();
            }
            UpdateMaxState();
            SetDefaultMat();
        }

        /// <summary>
        /// The max overlay shows only when a building other than ZIZHAI has reached levelLimit.
        /// </summary>
        public void UpdateMaxState()
        {
            if(building.buildingKey != BuildingNameType.ZIZHAI && building.buildingLevel == building.levelLimit)
            {
                buildingMaxRenderer.gameObject.SetActive(true);
            }
            else
            {
                buildingMaxRenderer.gameObject.SetActive(false);
            }
        }

        public void SetNormal()
        {
            outlineRenderer.gameObject.SetActive(false);
            isSelected = false;
        }

        public void SetOutline()
        {
            outlineRenderer.gameObject.SetActive(true);
            isSelected = true;
        }

        public void SetPreBuildingSprite(Sprite sprite)
        {
            preBuildingRenderer.sprite = sprite;
        }

        public void SetBuildingBgSprite(Sprite sprite)
        {
            buildingBgRenderer.sprite = sprite;
        }

        public void SetBuildingSprite(Sprite sprite)
        {
            buildingRenderer.sprite = sprite;
        }

        public void SetOutlineSprite(Sprite sprite)
        {
            outlineRenderer.sprite = sprite;
        }

        public void SetBuildingMaxSprite(Sprite sprite)
        {
            buildingMaxRenderer.sprite = sprite;
        }

        public void SetShadowSprite(Sprite sprite)
        {
            shadowRenderer.sprite = sprite;
        }

        public void ShowPreBuiliding()
        {
            buildindCollider.enabled = false;
            buildingParent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Enables clicks, hides the placeholder and shows the building frame. The background
        /// sprite is set only for Morning, Afternoon and Evening; any other time keeps the current
        /// one.
        /// </summary>
        public void ShowSufBuilding()
        {
            buildindCollider.enabled = true;
            preBuildingRenderer.gameObject.SetActive(false);
            buildingParent.gameObject.SetActive(true);
            switch(MapManager.Instance.CurrentTime)
            {
                case TimeType.Morning:
                SetBuildingBgSprite(DataManager.Instance.basicConfigure.morSufBuildingBgSprites[building.buildingKey]);
                break;
                case TimeType.Afternoon:
                SetBuildingBgSprite(DataManager.Instance.basicConfigure.aftSufBuildingBgSprites[building.buildingKey]);
                break;
                case TimeType.Evening:
                SetBuildingBgSprite(DataManager.Instance.basicConfigure.eveSufBuildingBgSprites[building.buildingKey]);
                break;
            }
        }

        /// <summary>
        /// Level 0 gets the doodle material. Otherwise the building is normal when coins exceed the
        /// current cost or it is at levelLimit, and gray when neither holds. Example: a cost of 100
        /// with 100 coins gives gray, because the comparison is strict.
        /// </summary>
        public void SetMat()
        {
            if(building.buildingLevel == 0)
            {
                SetDoodleMat();
                return;
            }

            if(GameManager.Instance.Coins > building.GetCurrentCost() || building.buildingLevel == building.levelLimit)
            {
                SetNormalMat();
                return;
            }

            SetGrayMat();
        }

        /// <summary>
        /// Puts the same material as SetNormalMat straight onto buildingRenderer.
        /// </summary>
        public void SetDefaultMat()
        {
            buildingRenderer.material = DataManager.Instance.basicConfigure.normalMat;
        }

        public void SetDoodleMat()
        {
            buildingRenderer.material = DataManager.Instance.basicConfigure.doodleMat;
        }

        public void SetGrayMat()
        {
            SetBuildSpriteMat(DataManager.Instance.basicConfigure.ungradeMat);
        }

        public void SetNormalMat()
        {
            SetBuildSpriteMat(DataManager.Instance.basicConfigure.normalMat);
        }

        public void SetBuildSpriteMat(Material inMat)
        {
            buildingRenderer.material = inMat;
        }

        public void ShowInfo()
        {
            cpsText.transform.parent.gameObject.SetActive(true);
        }

        public void HideInfo()
        {
            cpsText.transform.parent.gameObject.SetActive(false);
        }

        public void SetCpsText(string cps)
        {
            cpsText.text = cps;
        }

        /// <summary>
        /// Idle bounce that stretches Y to 1.15 over 0.2 s and back after a random delay of up to
        /// 0.3 s. The random delay staggers buildings that receive the same event. It runs only on
        /// unlocked buildings and never during LevelUpAnim.
        /// </summary>
        public void DelayAndAnim()
        {
            if(isAnim)
            {
                return;
            }
            if(building.buildingState == BuildingState.Unlocked)
            {
                buildingRenderer.transform.DOScaleY(1.15f, 0.2f).SetDelay(UnityEngine.Random.Range(0.0f, 0.3f)).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutExpo).Restart(true);
            }
        }

        /// <summary>
        /// Raises the building and outline to orders 150 and 149 so the pop to scale 1.8 draws over
        /// its neighbours. When the two-loop yoyo completes, it restores the saved orders and
        /// clears isAnim.
        /// </summary>
        public void LevelUpAnim()
        {
            if(isAnim)
            {
                return;
            }
            isAnim = true;
            int buildingOrder = buildingRenderer.sortingOrder;
            buildingRenderer.sortingOrder = 150;
            int outlineOrder = outlineRenderer.sortingOrder;
            outlineRenderer.sortingOrder = 149;
            buildingRenderer.transform.parent.DOScale(1.8f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate()
            {
                isAnim = false;
                buildingRenderer.sortingOrder = buildingOrder;
                outlineRenderer.sortingOrder = outlineOrder;
            });
        }

        public void PlaySmokeAnim()
        {
            smoke.SetActive(true);
        }

        public void OnSmokeAnimEnd()
        {
            smoke.SetActive(false);
        }

        public void PlaySplotLightAnim()
        {
            // Deactivating first restarts the effect even if it is already active.
            splotLight.SetActive(false);
            splotLight.SetActive(true);
        }

        public void OnSplotLightAnimEnd()
        {
            splotLight.SetActive(false);
        }

        public void PlaySparkleAnim()
        {
            // Same off-then-on restart as the spotlight effect.
            sparkle.SetActive(false);
            sparkle.SetActive(true);
        }

        public void OnSparkleAnimEnd()
        {
            sparkle.SetActive(false);
        }

        /// <summary>
        /// Hide marks things still to unlock, while the shown list below takes both Show and
        /// Show_Detail.
        /// </summary>
        public List<RandomThingSO> GetHideRandomThing()
        {
            return rtList.FindAll(x => x.currentRTType == CurrentRTType.Hide);
        }

        public List<RandomThingSO> GetShowRandomthing()
        {
            return rtList.FindAll(x => x.currentRTType == CurrentRTType.Show || x.currentRTType == CurrentRTType.Show_Detail);
        }

        /// <summary>
        /// At levelLimit with hidden things left, every Hide thing becomes Show, is saved and
        /// announced, and then the tips are redrawn. Otherwise, from level 3 up, one hidden thing
        /// becomes Show with chance buildingLevel / levelLimit; for example, level 3 of 10 gives
        /// 0.3.
        /// </summary>
        public void TriggerRandomThingToShow()
        {
            if(building.buildingLevel == building.levelLimit && HasUnlockRandomThing())
            {
                rtList.ForEach(delegate(RandomThingSO x)
                {
                    if(x.currentRTType == CurrentRTType.Hide)
                    {
                        x.currentRTType = CurrentRTType.Show;
                        SaveManager.Instance.SaveRT(x);
                        // Posts an info message naming the thing's target building, which is
                        // looked up through DataManager.
                        EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString(string.Format("事件解锁！发生在 {0} 。", DataManager.Instance.FindTargetBuildingFromKey(x.targetBuilding).buildingName)));
                        // Unlocking xuzhang_ex during the guide starts step 3, in both branches.
                        if(GameManager.Instance.CheckGuide() && x.randomThingKey == "xuzhang_ex")
                        {
                            GameManager.Instance.guideId = 3;
                            EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(3));
                        }
                    }
                });
                SetRTTips();
            }
            else if(building.buildingLevel > 2)
            {
                float threshold = FindRatio();
                // The float overload of Random.Range includes both ends, so a ratio of 1 makes
                // this nearly certain.
                if(UnityEngine.Random.Range(0, 1f) < threshold)
                {
                    if(HasUnlockRandomThing())
                    {
                        // Find returns the first hidden entry, so this branch unlocks things in
                        // rtList order.
                        var rt = rtList.Find(x => x.currentRTType == CurrentRTType.Hide);
                        rt.currentRTType = CurrentRTType.Show;
                        SaveManager.Instance.SaveRT(rt);
                        SetRTTips();
                        if(GameManager.Instance.CheckGuide() && rt.randomThingKey == "xuzhang_ex")
                        {
                            GameManager.Instance.guideId = 3;
                            EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(3));
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// True when at least one thing in rtList is still Hide.
        /// </summary>
        public bool HasUnlockRandomThing()
        {
            if(rtList.Find(x => x.currentRTType == CurrentRTType.Hide) == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Float division, so a levelLimit of 0 yields infinity or NaN rather than an exception.
        /// </summary>
        public float FindRatio()
        {
            return (float)building.buildingLevel / (float)building.levelLimit;
        }

        /// <summary>
        /// Handles every registered event. Each case that concerns only some buildings returns
        /// early for the others.
        /// </summary>
        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            switch (eventType)
            {
                case EVENT_TYPE.SELF_HOME_ANIM:
                if(building.buildingKey != BuildingNameType.ZIZHAI)
                {
                    return;
                }
                buildingRenderer.transform.parent.GetComponent<DOTweenAnimation>().DORestart();
                break;

                case EVENT_TYPE.SECOND_BUILD_ANIM:
                if(building.buildingKey == BuildingNameType.ZIZHAI)
                {
                    return;
                }
                DelayAndAnim();
                break;

                case EVENT_TYPE.SET_SPRITE_NORMAL:
                // The sender keeps its outline and every other building clears its own.
                if(sender.gameObject == gameObject)
                {
                    return;
                }
                SetNormal();
                isSelected = false;
                break;

                // A change in coins rechecks affordability, switching between the normal and gray
                // materials.
                case EVENT_TYPE.UPDATE_COIN:
                SetMat();
                break;

                case EVENT_TYPE.SHOW_GAIN_BUFF_TIPS:
                if(building.buildingKey != BuildingNameType.MOVIE_PLACE)
                {
                    return;
                }
                ShowTips(TipsType.Ads);
                break;

                case EVENT_TYPE.HIDE_GAIN_BUFF_TIPS:
                if(building.buildingKey != BuildingNameType.MOVIE_PLACE)
                {
                    return;
                }
                HideTips();
                break;

                // Selects ZIZHAI and opens its popup the way a click would, but without the UI,
                // click and guide checks.
                case EVENT_TYPE.SET_CHAPTER_TARGET:
                if(building.buildingKey == BuildingNameType.ZIZHAI)
                {
                    PoolManager.Instance.buildingController = this;
                    SetOutline();
                    EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_BUILDING_POPUP, this, null);
                }
                break;
            }
        }
    }
}

/*
 * Drives a tabbed building popup. Each toggle in the toggles list switches the panel at the same
 * index in panels, and each panel's PageBase is reloaded whenever its tab is selected. ReloadPopup
 * decides which tabs are visible from the current building controller's tap types, state and lists
 * plus global game data. It then either selects the highest-priority visible tab on first show or
 * re-applies the tab already on. Two move events shrink the popup to zero scale or tween it back,
 * and disabling it deselects the building controller.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using Spine.Unity;
namespace ZalviRix
{
    //建筑弹窗
    public class BuildingPopup : PopupBase
    {
        /// <summary>
        /// True until the first ReloadPopup has picked a default tab. While true, toggles play no
        /// click sound, so the automatic selection on first show is silent.
        /// </summary>
        [HideInInspector]
        public bool isFirstShow=true;
        //界面挂载点
        [HideInInspector]
        public Transform panelParent;

        //面板
        [HideInInspector]
        public Transform randomthingPanel;
        [HideInInspector]
        public Transform selfHomePanel;
        [HideInInspector]
        public Transform buildingPanel;
        [HideInInspector]
        public Transform missionPanel;
        [HideInInspector]
        public Transform workPanel;
        [HideInInspector]
        public Transform cashBoxPanel;
        [HideInInspector]
        public Transform storePanel;
        [HideInInspector]
        public Transform boxPanel;
        [HideInInspector]
        public Transform peoplePanel;
        [HideInInspector]
        public Transform itemPanel;
        [HideInInspector]
        public Transform coursePanel;
        [HideInInspector]
        public Transform trainingPanel;
        [HideInInspector]
        public Transform dayPanel;
        [HideInInspector]
        public Transform chapterEndPanel;
        [HideInInspector]
        public Transform gainBuffPanel;
        /// <summary>
        /// Filled outside Awake and paired with toggles by index: panels[i] is the page for
        /// toggles[i]. Both lists must share that order, and panels needs at least as many entries
        /// as toggles.
        /// </summary>
        public List<Transform> panels;

        //面板按钮(Toggle)
        [HideInInspector]
        public RectTransform toggleParent;
        /// <summary>
        /// Enabled only while ReloadToggleState rearranges and rebuilds the tabs. It is then
        /// disabled, so moving a selected toggle to the last sibling changes only its draw order,
        /// not its position.
        /// </summary>
        [HideInInspector]
        private GridLayoutGroup horizontalLayout;
        [HideInInspector]
        public Toggle randomthingToggle;
        [HideInInspector]
        public Toggle selfHomeToggle;
        [HideInInspector]
        public Toggle buildingToggle;
        [HideInInspector]
        public Toggle missionToggle;
        [HideInInspector]
        public Toggle workToggle;
        [HideInInspector]
        public Toggle cashBoxToggle;
        [HideInInspector]
        public Toggle storeToggle;
        [HideInInspector]
        public Toggle boxToggle;
        [HideInInspector]
        public Toggle peopleToggle;
        [HideInInspector]
        public Toggle itemToggle;
        [HideInInspector]
        public Toggle magicToggle;
        [HideInInspector]
        public Toggle courseToggle;
        [HideInInspector]
        public Toggle trainingToggle;
        [HideInInspector]
        public Toggle dayToggle;
        [HideInInspector]
        public Toggle chapterEndToggle;
        [HideInInspector]
        public Toggle gainBuffToggle;
        /// <summary>
        /// The list order sets both the sibling order of the tab buttons and the index into panels.
        /// </summary>
        public List<Toggle> toggles;

        //魔法栏
        [HideInInspector]
        public Button magicBtn;
        [HideInInspector]
        public Text magicCount;
        //关闭按钮
        [HideInInspector]
        public Button closeBtn;


        /// <summary>
        /// References are cached by fixed child paths under Panel and SwitchBtns, so a renamed
        /// child makes the chained GetComponent throw. The panels and toggles lists used for
        /// switching are not built here.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            panelParent = transform.Find("Panel");


            selfHomePanel = panelParent.Find("SelfHomePanel");
            buildingPanel = panelParent.Find("BuildingPanel");
            missionPanel = panelParent.Find("MissionPanel");
            workPanel = panelParent.Find("WorkPanel");
            cashBoxPanel = panelParent.Find("CashBoxPanel");
            storePanel = panelParent.Find("StorePanel");
            boxPanel = panelParent.Find("BoxPanel");
            randomthingPanel = panelParent.Find("randomThingPanel_new");
            peoplePanel = panelParent.Find("PeoplePanel");
            itemPanel = panelParent.Find("itemPanel");
            coursePanel = panelParent.Find("coursePanel");
            trainingPanel = panelParent.Find("TrainingPanel");
            dayPanel = panelParent.Find("DaysPanel");
            chapterEndPanel = panelParent.Find("ChapterEndPanel");
            gainBuffPanel = panelParent.Find("GainBuffPanel");


            toggleParent = transform.Find("SwitchBtns").GetComponent<RectTransform>();
            horizontalLayout = toggleParent.GetComponent<GridLayoutGroup>();

            randomthingToggle = toggleParent.Find("RandomthingToggle").GetComponent<Toggle>();
            selfHomeToggle = toggleParent.Find("SelfHomeToggle").GetComponent<Toggle>();
            buildingToggle = toggleParent.Find("BuildingToggle").GetComponent<Toggle>();
            missionToggle = toggleParent.Find("MissionToggle").GetComponent<Toggle>();
            workToggle = toggleParent.Find("WorkToggle").GetComponent<Toggle>();
            cashBoxToggle = toggleParent.Find("CashBoxToggle").GetComponent<Toggle>();
            storeToggle = toggleParent.Find("StoreToggle").GetComponent<Toggle>();
            boxToggle = toggleParent.Find("BoxToggle").GetComponent<Toggle>();
            peopleToggle = toggleParent.Find("peopleToggle").GetComponent<Toggle>();
            itemToggle = toggleParent.Find("itemToggle").GetComponent<Toggle>();
            courseToggle = toggleParent.Find("courseToggle").GetComponent<Toggle>();
            trainingToggle = toggleParent.Find("TrainingToggle").GetComponent<Toggle>();
            dayToggle = toggleParent.Find("DaysToggle").GetComponent<Toggle>();
            chapterEndToggle = toggleParent.Find("ChapterEndToggle").GetComponent<Toggle>();
            gainBuffToggle = toggleParent.Find("GainBuffToggle").GetComponent<Toggle>();




            

            magicBtn = transform.Find("MagicBtn").GetComponent<Button>();
            magicCount = magicBtn.transform.Find("MagicCount").GetComponent<Text>();

            closeBtn = transform.Find("CloseBtn").GetComponent<Button>();

        }

        public override void Start()
        {
            base.Start();
            // Listeners are attached in Start, after Awake has cached the buttons; AddBtnListener
            // clears existing listeners first, so repeated calls do not stack handlers.
            AddBtnListener();
        }

        public override void OnEnable()
        {
            base.OnEnable();
            EventManager.Instance.RemoveEvent(EVENT_TYPE.MOVE_OUT_BUILDING_POPUP);
            EventManager.Instance.AddListener(EVENT_TYPE.MOVE_OUT_BUILDING_POPUP, this);
            EventManager.Instance.RemoveEvent(EVENT_TYPE.MOVE_IN_BUILDING_POPUP);
            EventManager.Instance.AddListener(EVENT_TYPE.MOVE_IN_BUILDING_POPUP, this);
        }

        /// <summary>
        /// Clears the controller's selection when the popup goes inactive, guarded against a
        /// missing controller. Scaling to zero on MOVE_OUT leaves the object active, so this does
        /// not run then.
        /// </summary>
        public override void OnDisable()
        {
            base.OnDisable();
            if(PoolManager.Instance.buildingController != null)
            {
                PoolManager.Instance.buildingController.isSelected = false;
                PoolManager.Instance.buildingController.SetNormal();
            }
            
        }

        /// <summary>
        /// Each handler captures its own index and toggle. If the loop variable i were captured
        /// directly, every handler would see its final value and index past the end of panels.
        /// </summary>
        private void AddBtnListener()
        {
            for (int i = 0; i < toggles.Count; i++)
            {
                //闭包中使用循环变量的副本
                var index = i;
                var toggle = toggles[i];
                toggle.onValueChanged.RemoveAllListeners();
                toggle.onValueChanged.AddListener((value) =>
                {
                    // Only turn-on changes after first show make a sound; turn-off changes and the
                    // initial automatic selection stay silent.
                    if(value&&!isFirstShow)
                    {
                        AudioManager.Instance.PlayUiSound(MusicType.CLICK_POP);
                    }
                    OnToggleClick(toggle, panels[index], value);
                });
            }
            // The magic button only plays a sound and posts SHOW_MAGIC_POPUP. The close button
            // plays its sound and calls Close.
            magicBtn.onClick.RemoveAllListeners();
            magicBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.USE_MAGIC);
                EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_MAGIC_POPUP, this);
            });
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.CLICK_CLOSE);
                Close();
            });
        }

        /// <summary>
        /// Selecting moves the toggle last so it draws above the others, lifts its Label to y 7,
        /// and activates the panel before calling ReloadPage and UpdateBtnState on its PageBase,
        /// which every panel must have. Deselecting drops the label to y 0.5 and deactivates the
        /// panel without reloading it.
        /// </summary>
        private void OnToggleClick(Toggle toggle, Transform panel, bool value)
        {
            var label = toggle.transform.Find("Label");
            if (value)
            {
                //set toggle child sort layer
                toggle.transform.SetAsLastSibling();
                label.localPosition = new Vector3(0, 7f, 0);
                panel.gameObject.SetActive(true);
                panel.GetComponent<PageBase>().ReloadPage();
                panel.GetComponent<PageBase>().UpdateBtnState();
            }
            else
            {
                label.localPosition=new Vector3(0,0.5f,0);
                panel.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Toggle visibility is recomputed first, because both the close-button rule and the tab
        /// selection below look only at active toggles.
        /// </summary>
        public override void ReloadPopup()
        {
            base.ReloadPopup();
            ReloadToggleState();
           // Example: with five or more tabs visible the close button is hidden; with four it is
           // shown.
           if(toggles.FindAll(o=> o.gameObject.activeSelf).Count>=5)
            {
                closeBtn.gameObject.SetActive(false);
            }
           else
            {
                closeBtn.gameObject.SetActive(true);
            }
            if (isFirstShow)
            {
                SetFirstTap();
                isFirstShow = false;
            }
            else
            {
                // On later reloads, the first active toggle that is still on is reapplied through
                // OnToggleClick, so its page is reloaded. If the tab that was on is now hidden,
                // the loop skips it and SetFirstTap picks a new one.
                var hasOpenPanel = false;//确认有没有打开的panel
                for (int i = 0; i < toggles.Count; i++)
                {

                    if (toggles[i].gameObject.activeSelf && toggles[i].GetComponent<Toggle>().isOn)
                    {
                        hasOpenPanel = true;
                        //防止被取消
                        OnToggleClick(toggles[i], panels[i], true);
                        break;
                    }
                }

                if (!hasOpenPanel)
                {
                    SetFirstTap();
                }
            }
        }

        //刷新toggle状态
        private void ReloadToggleState()
        {
            // Putting each toggle back at its list index undoes the SetAsLastSibling from
            // OnToggleClick, so the grid lays tabs out in list order.
            horizontalLayout.enabled = true;
            for (int i = 0; i < toggles.Count; i++)
            {
                toggles[i].transform.SetSiblingIndex(i);
            }
            // Every rule below reads the current building controller, so it and its building must
            // be set before the popup reloads.
            var building = PoolManager.Instance.buildingController.building;
            //是否需要提示新的随想
            if(PoolManager.Instance.buildingController.GetShowRandomthing().Count>0&&building.buildingState== BuildingState.Unlocked)
            {
                // This tab uses GetShowRandomthing, while BuildingPage's hint uses
                // GetHideRandomThing; here the building must also be Unlocked.
                randomthingToggle.gameObject.SetActive(true);
            }
            else
            {
                randomthingToggle.gameObject.SetActive(false);
            }
           //如果是自家建筑
            if (building.tapPriorityDic.ContainsKey(BuildingTapType.SelfHome))
            {
                // Day, item, magic, course and chapter-end entries exist only for a building with
                // a SelfHome tap type; otherwise all five are hidden.
                dayToggle.gameObject.SetActive(true);
                if (DataManager.Instance.UserHaveProduct())
                {
                    itemToggle.gameObject.SetActive(true);
                }
                else
                {
                    itemToggle.gameObject.SetActive(false);
                }
                if (DataManager.Instance.UserhaveMagic())
                {
                    magicBtn.gameObject.SetActive(true);
                    // Example: 3 learned magic out of 10 in allMagicList shows 魔法 3/10.
                    magicCount.text = "魔法 " + DataManager.Instance.GetAllLearnedMagic().Count.ToString()+"/"+ DataManager.Instance.allMagicList.Count.ToString();
                }
                else
                {
                    magicBtn.gameObject.SetActive(false);
                }
                if (DataManager.Instance.UserHaveCourse())
                {
                    courseToggle.gameObject.SetActive(true);
                }
                else
                {
                    courseToggle.gameObject.SetActive(false);
                }
                if ((!GameManager.Instance.HasDays() && GameManager.Instance.Oppos<=0)||GameManager.Instance.isInDay8)
                {
                    // Shown when HasDays is false and Oppos is zero or below, or whenever isInDay8
                    // is set.
                    chapterEndToggle.gameObject.SetActive(true);   
                }
                else
                {
                    chapterEndToggle.gameObject.SetActive(false);
                }
            }
            else
            {
                dayToggle.gameObject.SetActive(false);
                itemToggle.gameObject.SetActive(false);
                magicBtn.gameObject.SetActive(false);
                courseToggle.gameObject.SetActive(false);
                chapterEndToggle.gameObject.SetActive(false);
            }

            if(building.tapPriorityDic.ContainsKey(BuildingTapType.Training))
            {
                // Training, Building and Box tabs each depend only on whether their tap type is a
                // key in tapPriorityDic.
                trainingToggle.gameObject.SetActive(true);
            }
            else
            {
                trainingToggle.gameObject.SetActive(false);
            }
           //如果有升级功能
            if (building.tapPriorityDic.ContainsKey(BuildingTapType.Building))
            {
                buildingToggle.gameObject.SetActive(true);
            }
            else
            {
                buildingToggle.gameObject.SetActive(false);
            }

           //如果有任务功能
            if (building.tapPriorityDic.ContainsKey(BuildingTapType.Mission) && PoolManager.Instance.buildingController.mission != null && !PoolManager.Instance.buildingController.mission.isHidden && !PoolManager.Instance.buildingController.mission.isDialogueEnd)
            {
                // The mission must exist, not be hidden and not have finished its dialogue; the
                // null check precedes the field reads.
                missionToggle.gameObject.SetActive(true);
            }
            else
            {
                missionToggle.gameObject.SetActive(false);
            }


            if (building.tapPriorityDic.ContainsKey(BuildingTapType.Work))
            {
                // Only CHICKEN_STORE has a work rule, shown once Unlocked. Any other building with
                // a Work tap type logs an error and keeps the tab hidden.
                switch (building.buildingKey)
                {
                    //鸡间工作有特殊的打工条件
                    case BuildingNameType.CHICKEN_STORE:
                        if(building.buildingState==BuildingState.Unlocked)
                        {
                            workToggle.gameObject.SetActive(true);
                        }
                        else
                        {
                            workToggle.gameObject.SetActive(false);
                        }
                        
                        break;

                    default:
                        Debug.LogError("建筑key识别错误：" + building.buildingKey.ToString());
                        workToggle.gameObject.SetActive(false);
                        break;
                }
            }
            else
            {
                workToggle.gameObject.SetActive(false);
            }


            if (building.tapPriorityDic.ContainsKey(BuildingTapType.CashBox))
            {
                // Only SISTER has a cash-box rule, driven by the Lua variable SisterCsahBoxTap.
                // CashBoxPage.OpenCashBox sets it false, so the tab disappears on the next toggle
                // refresh. Other keys log an error and hide the tab.
                switch (building.buildingKey)
                {
                    //saki建筑需要判断是否收集已完成
                    case BuildingNameType.SISTER:
                        if (DialogueLua.GetVariable("SisterCsahBoxTap").AsBool)
                        {
                            cashBoxToggle.gameObject.SetActive(true);
                        }
                        else
                        {
                            cashBoxToggle.gameObject.SetActive(false);
                        }
                        break;

                    default:
                        Debug.LogError("建筑key识别错误：" + building.buildingKey.ToString());
                        cashBoxToggle.gameObject.SetActive(false);
                        break;
                }
            }
            else
            {
                cashBoxToggle.gameObject.SetActive(false);
            }

           //如果是商店
            if (PoolManager.Instance.buildingController.prodcutList.Count > 0 && building.buildingState == BuildingState.Unlocked)
            {
                // Store and people tabs ignore tapPriorityDic. Store needs a non-empty prodcutList
                // and an Unlocked building; people needs a non-empty peopleList that passes
                // PeopleListHasHeart.
                storeToggle.gameObject.SetActive(true);
                
            }
            else
            {
                storeToggle.gameObject.SetActive(false);
            }

           
    

            if (PoolManager.Instance.buildingController.peopleList.Count > 0 &&DataManager.Instance.PeopleListHasHeart(PoolManager.Instance.buildingController.peopleList))
            {
                peopleToggle.gameObject.SetActive(true);
            }
            else
            {
                peopleToggle.gameObject.SetActive(false);
            }

            if (building.tapPriorityDic.ContainsKey(BuildingTapType.Box))
            {
                boxToggle.gameObject.SetActive(true);
            }
            else
            {
                boxToggle.gameObject.SetActive(false);
            }

            // Needs four things at once: a GainBuff tap type, an Unlocked building, isOfferBuffAds
            // and a cached buff ad.
            if(building.tapPriorityDic.ContainsKey(BuildingTapType.GainBuff)&&building.buildingState== BuildingState.Unlocked&&GameManager.Instance.isOfferBuffAds&&AdsManager.Instance.buffAdCached)
            {
                gainBuffToggle.gameObject.SetActive(true);
            }
            else
            {
                gainBuffToggle.gameObject.SetActive(false);
            }
            // The layout is rebuilt immediately while still enabled, so hidden tabs give up their
            // grid cells, then disabled to freeze those positions.
            LayoutRebuilder.ForceRebuildLayoutImmediate(toggleParent);
            horizontalLayout.enabled = false;

        }

        //刷新界面后自动选中的页签
        private void SetFirstTap()
        {
            // Panels under panelParent are hidden first, so only the chosen tab's panel is active
            // afterwards.
            GameManager.Instance.HideAllChildren(panelParent);
            var start=true;
            var type=BuildingTapType.None;
            var building = PoolManager.Instance.buildingController.building;
            // On the ZIZHAI building, the Randomthing tab is chosen whenever CheckTargetSetting is
            // true, regardless of priorities or visibility.
            if (GameManager.Instance.CheckTargetSetting() && building.buildingKey == BuildingNameType.ZIZHAI)
            {
                type = BuildingTapType.Randomthing;
            }
            else
            {
                // Otherwise, the highest priority among tap types with a visible matching toggle
                // wins; later keys replace the choice only when strictly higher. Example: Building
                // at priority 2 and Mission at 5, both visible, give Mission, while equal
                // priorities keep the earlier key. With no match, type stays None.
                foreach (var key in building.tapPriorityDic.Keys)
                {
                    foreach (var toggle in toggles)
                    {
                        if (toggle.gameObject.activeSelf && toggle.GetComponent<TapToggle>().tapType == key)
                        {
                            if (start)
                            {
                                type = key;
                                start = false;
                            }
                            else if ((int)building.tapPriorityDic[key] > (int)building.tapPriorityDic[type])
                            {
                                type = key;
                            }
                        }
                    }
                }
            }
            
            // Setting isOn fires onValueChanged only if the toggle was off, so the explicit
            // OnToggleClick shows and reloads the panel either way. Every toggle whose tapType
            // equals the chosen type is turned on.
            for (int i = 0; i < toggles.Count; i++)
            {
                if (toggles[i].GetComponent<TapToggle>().tapType == type)
                {
                    toggles[i].isOn = true;
                    OnToggleClick(toggles[i], panels[i], true);
                }
            }
        }
        /// <summary>
        /// MOVE_OUT hides the popup at once by zero scale while it stays active. MOVE_IN tweens the
        /// scale back to one over 0.3 seconds with an overshooting OutBack ease.
        /// </summary>
        public override void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            base.OnEvent(eventType, sender, param);
            switch (eventType)
            {


                case EVENT_TYPE.MOVE_OUT_BUILDING_POPUP:

                    transform.localScale = Vector3.zero;
                    break;
                case EVENT_TYPE.MOVE_IN_BUILDING_POPUP:
                    transform.DOScale(Vector3.one,0.3f).SetEase(Ease.OutBack);
                    break;

            }
        }

    }
}

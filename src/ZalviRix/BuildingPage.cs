/*
 * Shows a building's current income, a next-level preview and the level-up cost, and performs the
 * level-up when its button is clicked. Awake caches child widgets by path. ReloadPage fills them
 * from the inherited building field and rebinds the click handler. LevelUpBuilding spends coins,
 * raises the level, refreshes the controller, map and popup, then saves. RandomThingShow adds a
 * hint about pending random things, and UpdateBtnState gates the button on the building's
 * CheckLevelUp.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

namespace ZalviRix
{
    public class BuildingPage : PageBase
    {
        private Text nameText;
        private TMP_Text cpsTMP;
        private TMP_Text nextCpsTMP;
        private TMP_Text percentageTMP;
        private TMP_Text nextPercentageTMP;
        //升级后的预览变化
        private Transform afterLevelUp;
        //进度升级
        private Transform processTrans;
        private Text levelText;
        private TMP_Text pCostText;
        //实体化
        private Transform zeroTrans;
        private TMP_Text zCostText;
        private Button levelUpBtn;
        private GameObject levelUpMax;
        private SkeletonAnimation skeletonAnimation;
        private Text randomThingDescText;
        /// <summary>
        /// Every widget is looked up by a fixed child path, so a renamed or moved child makes Find
        /// return null and the chained GetComponent throw. Process, Zero and Max sit under
        /// LevelUpBtn, which ReloadPage relies on when it hides the button's children and
        /// re-enables one.
        /// </summary>
        private void Awake()
        {
            nameText = transform.Find("Name").GetComponent<Text>();
            cpsTMP = transform.Find("BeforeLevelUp/CpsTMP").GetComponent<TMP_Text>();
            percentageTMP = transform.Find("BeforeLevelUp/PercentageTMP").GetComponent<TMP_Text>();
            nextCpsTMP = transform.Find("AfterLevelUp/NextCpsTMP").GetComponent<TMP_Text>();
            // The next-level income text gets a sprite asset loaded from Resources, so the sprite
            // tag written into it in ReloadPage is resolved against that asset rather than the
            // text's default.
            nextCpsTMP.spriteAsset= Resources.Load<TMP_SpriteAsset>("Sprite Assets/bulb_income");
            nextPercentageTMP = transform.Find("AfterLevelUp/NextPercentageTMP").GetComponent<TMP_Text>();
            afterLevelUp = transform.Find("AfterLevelUp");
            processTrans = transform.Find("LevelUpBtn/Process");
            levelText = processTrans.Find("Level").GetComponent<Text>();
            pCostText = processTrans.Find("CostTMP").GetComponent<TMP_Text>();
            zeroTrans = transform.Find("LevelUpBtn/Zero");
            zCostText = zeroTrans.Find("CostTMP").GetComponent<TMP_Text>();
            levelUpBtn = transform.Find("LevelUpBtn").GetComponent<Button>();
            levelUpMax = transform.Find("LevelUpBtn/Max").gameObject;


            randomThingDescText = transform.Find("findRTDesc").GetComponent<Text>();
        }

        /// <summary>
        /// The building field is read here without a null check, so it must be set before any
        /// reload. base.ReloadPage runs first.
        /// </summary>
        public override void ReloadPage()
        {
            base.ReloadPage();

            nameText.text = building.buildingName;
            //计算展示cps
            cpsTMP.text = "提供 +" + Tools.FormatNumberViaChinese(building.GetCurrentGainPerSecond()) + " <sprite=8> /s";

            percentageTMP.text = "自动收益占比"+Tools.FormatNumber(building.GetCurrentGainPercentage())+"%";
            //比较最高级不显示升级后的变化
            if (building.buildingLevel < building.levelLimit)
            {
                afterLevelUp.gameObject.SetActive(true);
                nextCpsTMP.text = "提供 +" + Tools.FormatNumberViaChinese(building.GetNextGainPerSecond()) + " <sprite=0> /s";
                nextPercentageTMP.text = "自动收益占比" + Tools.FormatNumber(building.GetNextGainPercentage()) + "%";
            }
            else
            {
                afterLevelUp.gameObject.SetActive(false);
            }
            //刷新升级按钮
            GameManager.Instance.HideAllChildren(levelUpBtn.transform);
            //如果是未实体化则提示消耗多少建造
            if (building.buildingLevel == 0)
            {
                // Afterwards exactly one child of the button is active: Process at level 0 or
                // below the limit, Max at the limit.
                processTrans.gameObject.SetActive(true);
                levelText.text = string.Format("实体化");
                // The cost is cast to float for formatting, and at level 0 the cost line carries a
                // smaller 需要 prefix.
                pCostText.text = string.Format("<size=20>需要</size> <sprite=8> {0}", Tools.FormatNumberViaChinese((float)building.GetCurrentCost()));
            }
            else if(building.buildingLevel== building.levelLimit)
            {
                levelUpMax.SetActive(true);
            }
            else
            {
                processTrans.gameObject.SetActive(true);
                // Example: buildingLevel 3 with levelLimit 10 gives the label 升级 3/10.
                levelText.text = "升级 " + building.buildingLevel.ToString() + "/" + building.levelLimit.ToString();
                pCostText.text = string.Format("<sprite=8> {0}", Tools.FormatNumberViaChinese((float)building.GetCurrentCost()));
            }

            // Removing before adding keeps exactly one LevelUpBuilding handler, even though
            // ReloadPage runs on every reload.
            levelUpBtn.onClick.RemoveListener(LevelUpBuilding);
            levelUpBtn.onClick.AddListener(LevelUpBuilding);

            RandomThingShow();
        }

        //升级建筑
        private void LevelUpBuilding()
        {
            // No affordability or level check happens here; the interactable state set in
            // UpdateBtnState is what limits when this runs.
            if (building != null)
            {

                

                // Level 0 is the materialize step: the state becomes Unlocked before the level
                // rises, and the controller state, smoke and sound are updated. During the
                // tutorial, the current guide step also ends.
                if (building.buildingLevel == 0)
                {
                    building.buildingState = BuildingState.Unlocked;
                    PoolManager.Instance.buildingController.UpdateState();
                    //在这个位置播放升级动画
                    PoolManager.Instance.buildingController.PlaySmokeAnim();
                    AudioManager.Instance.PlayUiSound(MusicType.BUILDING_LEVEL_ONE);
                    //新手引导中则结束当前引导步骤
                    if(GameManager.Instance.CheckGuide())
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_END, this, null);
                    }
                }
                else if (building.buildingLevel > 0)
                {
                    AudioManager.Instance.PlayUiSound(MusicType.ACHIEVE_GET);
                }


                //花费对应的建造值
                var cost = building.GetCurrentCost();


                building.buildingLevel ++;
                GameManager.Instance.Coins-=cost;
                GameManager.Instance.UpdateCoinsPerSecond();

                
                //这个全局更新必须在等级提升后
                building.CheckUnlockSatisfy();

                // Refreshes and the save come after the level, coins and unlock checks change, so
                // the saved game contains all of them.
                PoolManager.Instance.buildingController.TriggerRandomThingToShow();
                PoolManager.Instance.buildingController.UpdateMaxState();

                PoolManager.Instance.buildingController.LevelUpAnim();

                MapManager.Instance.UpdateBuildingInfo();
                EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP, this);
                SaveManager.Instance.SaveGameByES3(false);
            }
            else
            {
                Debug.LogError("不存在建筑数据");
            }
        }

        /// <summary>
        /// The hint shows only while the controller still has hidden random things. A FindRatio
        /// above 0.5 adds the high-probability note, and anything up to 0.5 adds the low one, so
        /// exactly 0.5 reads as low. With none hidden, the text is cleared.
        /// </summary>
        public void RandomThingShow()
        {
           

            //刷新随想提示
            if(PoolManager.Instance.buildingController.GetHideRandomThing().Count>0)
            {
                randomThingDescText.text = "升级以发生事件！";

                if (PoolManager.Instance.buildingController.FindRatio() > 0.5f)
                {
                    randomThingDescText.text += "\n(发生概率大)";
                }
                else
                {
                    randomThingDescText.text += "\n(发生概率小)";
                }
            }
            else
            {
                randomThingDescText.text = "";
            }

           
            
        }

        /// <summary>
        /// Interactable follows CheckLevelUp alone; when it returns false, the button is disabled
        /// both at and below the level limit.
        /// </summary>
        public override void UpdateBtnState()
        {
            base.UpdateBtnState();
            if (building != null)
            {
                
                if(building.CheckLevelUp())
                {
                    levelUpBtn.interactable = true;
                    
                }
                else
                {
                    if (building.buildingLevel == building.levelLimit)
                    {
                        levelUpBtn.interactable = false;
                    }
                    else
                    {
                        levelUpBtn.interactable = false;
                    }
                }
            }
        }
    }
}

/*
 * Shows the random events of the page's building and lets the player open one, pick an option and
 * have it applied. ReloadPage fetches the events to show and keeps or picks a current one,
 * preferring one already opened to detail. UpdatePageByCurentRT then switches between a summary
 * button and a detail panel. Opening the summary marks the event Show_Detail, saves it and
 * requests a dialogue. SetRTContent builds one toggle row per visible option, and confirming a row
 * calls ProcessDialogue, which stores the option in a field for DealOption and DealGain to apply.
 * UseMagic reveals hidden options whose magicKey matches the magic used.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using elmeria;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZalviRix
{
    public class RandomthingPage : PageBase
    {
        [Header("UI")]
        public Button randomThingBtn;
        public Text randomThingDesc;
        public Transform randomThing;
        public Image smallHead;
        public Text descText;
        public Transform optionParent;
        public GameObject optionItem;
        public Button confirmBtn;
        public Button nextThingBtn;
        /// <summary>
        /// Position of currentRandomThing in rtList; the next button advances it and wraps to 0.
        /// </summary>
        private int randomThingIndex = 0;


        public Button useMagicBtn;
        public Spine.Unity.SkeletonAnimation skeletonAnimation;


        [Header("Data")]
        List<RandomThingSO> rtList;

        /// <summary>
        /// Survives reloads and is only reselected when null or tied to another building; DealGain
        /// sets it to null when an event ends.
        /// </summary>
        RandomThingSO currentRandomThing;
        /// <summary>
        /// Set by ProcessDialogue and read by DealOption, which takes no argument, so DealOption
        /// acts on the last confirmed option and needs ProcessDialogue to have run first.
        /// </summary>
        elmeria.Option option;
        public override void ReloadPage()
        {
            base.ReloadPage();
            rtList = PoolManager.Instance.buildingController.GetShowRandomthing();
            // With no events the page returns early, leaving the previous content and buttons
            // untouched.
            if (rtList.Count == 0)
            {
                return;
            }
            // Keeps the current event across reloads unless there is none or its targetBuilding
            // differs from this page's building.
            if (currentRandomThing == null || currentRandomThing.targetBuilding != building.buildingKey)
            {
                // An event already opened to detail is preferred, so reopening the page returns to
                // the detail view.
                currentRandomThing = rtList.Find(o => o.currentRTType == CurrentRTType.Show_Detail);

                if (currentRandomThing == null)
                {
                    randomThingIndex = 0;
                    currentRandomThing = rtList[randomThingIndex];
                }
                // Resyncs the index so the next button continues from the chosen event.
                randomThingIndex = rtList.IndexOf(currentRandomThing);
            }

            UpdatePageByCurentRT();

            if(rtList.Count == 1)
            {
                nextThingBtn.gameObject.SetActive(false);
            }
            else if (rtList.Count > 1)
            {
                nextThingBtn.gameObject.SetActive(true);
                // Listeners are cleared before adding, because ReloadPage runs repeatedly;
                // otherwise handlers would stack and one click would advance several events.
                nextThingBtn.onClick.RemoveAllListeners();
                nextThingBtn.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayUiSound(MusicType.CLICK_POP);
                    // With three events the index goes 0, 1, 2, then wraps back to 0.
                    randomThingIndex++;
                    if (randomThingIndex >= rtList.Count)
                    {
                        randomThingIndex = 0;
                    }
                    currentRandomThing = rtList[randomThingIndex];
                    UpdatePageByCurentRT();
                });
            }

            // Starts guide step 4 only while the guide is active and the specific event is still
            // at its summary stage.
            if(GameManager.Instance.CheckGuide() && currentRandomThing.randomThingKey == "xuzhang_ex" && currentRandomThing.currentRTType == CurrentRTType.Show)
            {
                GameManager.Instance.guideId = 4;
                EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(4));
            }
        }

        private void UpdatePageByCurentRT()
        {
            // Content and the summary button are refreshed before visibility is switched; states
            // other than Show and Show_Detail leave visibility as it was.
            SetRTContent();
            SetRandomThingBtn();
            switch (currentRandomThing.currentRTType)
            {
                case CurrentRTType.Show:
                    randomThingBtn.gameObject.SetActive(true);
                    randomThing.gameObject.SetActive(false);
                    break;
                case CurrentRTType.Show_Detail:
                    randomThingBtn.gameObject.SetActive(false);
                    randomThing.gameObject.SetActive(true);
                    // The magic button appears only when some option is hidden, that is, when
                    // magic has something to reveal.
                    if(HasUnlockMagic())
                    {
                        RectTransform rect = useMagicBtn.GetComponent<RectTransform>();

                        // The button's x position depends on the event's target building and on
                        // whether any magic is learned; the values are layout positions.
                        if (currentRandomThing.targetBuilding == BuildingNameType.ZIZHAI && DataManager.Instance.GetAllLearnedMagic().Count > 0)
                        {
                            rect.anchoredPosition = new Vector3(375, 255.7f, 0);
                        }
                        else
                        {
                            rect.anchoredPosition = new Vector3(185, 255.7f, 0);
                        }

                        useMagicBtn.gameObject.SetActive(true);
                        useMagicBtn.onClick.RemoveAllListeners();
                        useMagicBtn.onClick.AddListener(() =>
                        {
                            AudioManager.Instance.PlayUiSound(MusicType.BOOK_AND_SETTING);
                            UseMagicBtnClicked();
                        });
                        useMagicBtn.transform.Find("Cost").GetComponent<Text>().text = Tools.FormatNumberViaChinese(GameManager.Instance.GetCurrentMagicConsume());
                        // Shows the count as learned over total, for example 2 learned of 5 gives
                        // "2/5" after the label.
                        useMagicBtn.transform.Find("MagicCount").GetComponent<Text>().text = "魔法 "+ DataManager.Instance.GetAllLearnedMagic().Count.ToString() + "/" + DataManager.Instance.allMagicList.Count.ToString();
                        // Idle animation reflects whether any magic is learned; UpdateBtnState can
                        // later switch it to skill_off when coins run short.
                        if(DataManager.Instance.GetAllLearnedMagic().Count > 0)
                        {
                            GameManager.Instance.PlayAnimation(skeletonAnimation, "skill_on", true);
                        }
                        else
                        {
                            GameManager.Instance.PlayAnimation(skeletonAnimation, "skill_off", true);
                        }
                    }
                    else
                    {
                        useMagicBtn.gameObject.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }

        private void SetRandomThingBtn()
        {
            randomThingDesc.text = currentRandomThing.shortDesc;
            randomThingBtn.onClick.RemoveAllListeners();
            // Opening the summary ends the guide step when it applies, shows the detail panel,
            // then saves the Show_Detail state so the choice persists.
            randomThingBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.CLICK_POP);
                if (GameManager.Instance.CheckGuide())
                {
                    if (currentRandomThing.randomThingKey == "xuzhang_ex")
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_END, this, null);

                    }
                }
                randomThingBtn.gameObject.SetActive(false);
                randomThing.gameObject.SetActive(true);
                currentRandomThing.currentRTType = CurrentRTType.Show_Detail;
                SaveManager.Instance.SaveRT(currentRandomThing);

                // An explicit dialogueKey takes priority. Otherwise the key is built from
                // randomThingKey split on '_': "a_3_b" gives parts a, 3, b and the key "chap3/ab".
                // Parts beyond the third are ignored, and keys with fewer than three parts open no
                // dialogue.
                if (currentRandomThing.dialogueKey != null && currentRandomThing.dialogueKey != "")
                {
                    print(currentRandomThing.dialogueKey);
                    EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE, this, new PassString(currentRandomThing.dialogueKey));
                    EventManager.Instance.PostNotification(EVENT_TYPE.MOVE_OUT_BUILDING_POPUP, this, null);
                }
                else
                {
                    List<string> strList = (currentRandomThing.randomThingKey.Split('_')).ToList();

                    if(strList.Count >= 3)
                    {
                        string key = $"chap{strList[1]}/{strList[0]}{strList[2]}";
                        print($"current dialogue key is {key}");
                        EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE, this, new PassString(key));
                        EventManager.Instance.PostNotification(EVENT_TYPE.MOVE_OUT_BUILDING_POPUP, this, null);
                    }
                }

                // Posted whether or not a dialogue was requested.
                EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP, this, null);
            });
            
        }

        private void SetRTContent()
        {
            // The portrait is looked up by the event's peopleKey.
            smallHead.sprite = DataManager.Instance.basicConfigure.rtDetailHeadSprites[currentRandomThing.peopleKey];
            descText.text = currentRandomThing.desc;
            // All rows are hidden first, so rows for Hide options and any rows beyond the option
            // count stay hidden.
            GameManager.Instance.HideAllChildren(optionParent);
            // Confirm stays hidden until an option toggle is switched on.
            confirmBtn.gameObject.SetActive(false);
            for (int i = 0; i < currentRandomThing.options.Count; i++)
            {
                elmeria.Option option = currentRandomThing.options[i];
                if (option.optionType != OptionType.Hide)
                {
                    // Row i is used for option i, so optionParent needs at least as many children
                    // as there are options, and hidden options leave gaps instead of shifting
                    // later rows up.
                    GameObject go = optionParent.GetChild(i).gameObject;
                    go.SetActive(true);
  
                    Image timeIcon = go.transform.Find("optionToggle/TimeIcon").GetComponent<Image>();

                    var optionDesc = go.GetComponentInChildren<TMP_Text>();

                    optionDesc.text = option.desc;

                    // extendFront collects a bracketed suffix that starts with a newline and an
                    // opening bracket. Condition, cost and gain lines are added in that order, and
                    // the closing bracket is appended only when at least one part was added.
                    bool hasExtend = false;
                    string extendFront = "\n（";
                    // Requirement text appears only when the condition is unmet. Only the Value
                    // and Product flags add text; a Magic condition adds none here.
                    if(option.hasCondition && !CheckCondition(option))
                    {
                        string conditionStr = "需要：";
                        bool hasCondition = false;
                        if(option.conditionType.HasFlag(ConditionType.Value))
                        {
                            // A Good condition shows the person's image and the heart threshold;
                            // other resources are named through Tools.ToNeededString.
                            if(option.resourceType == ResourceType.Good)
                            {
                                conditionStr += $" {DataManager.Instance.GetPeopleImage(option.peopleCKey)} 好感 >={option.conditionValue}"+" ";
                                hasCondition = true;
                            }
                            else
                            {
                                conditionStr += $"{Tools.ToNeededString(option.resourceType)} >={option.conditionValue}" + " ";
                                hasCondition = true;
                            }
                            
                        }
                        if (option.conditionType.HasFlag(ConditionType.Product))
                        {
                            conditionStr += $"{DataManager.Instance.GetProductName(option.productKey)}";
                            hasCondition = true;
                        }

                        if(hasCondition)
                        {
                            hasExtend = true;
                            extendFront+= conditionStr+"\n";
                        }
                    }
                    if(option.consumeType != ResourceType.None)
                    {
                        string consumeStr = "消耗：";
                        bool hasConsume = false;

                        // The Time flag only toggles the icon and adds no text; money and products
                        // add text, and the Hide check leaves the icon as set.
                        if(option.consumeType.HasFlag(ResourceType.Time))
                        {
                            timeIcon.gameObject.SetActive(true);
                        }
                        else
                        {
                            timeIcon.gameObject.SetActive(false);
                        }
                        if (option.consumeType.HasFlag(ResourceType.Money))
                        {
                            // For example, consumeMoneyValue 50 adds "50 <sprite=9> " after the
                            // cost label.
                            consumeStr += option.consumeMoneyValue.ToString()+" <sprite=9> ";
                            hasConsume = true;
                        }
                        if (option.consumeType.HasFlag(ResourceType.Product))
                        {
                            consumeStr += $"{DataManager.Instance.GetProductName(option.consumeProductKey)}";
                            hasConsume = true;
                        }

                        if(hasConsume)
                        {
                            hasExtend = true;
                            extendFront+= consumeStr+"\n";
                        }
                    }
                    else
                    {
                        timeIcon.gameObject.SetActive(false);
                    }

                    // Only the flags below produce gain text; KNOWLEDGE, EXP and the other flags
                    // that DealGain applies add nothing to the label.
                    string gainStr = "收益：";
                    bool hasGain = false;
                    if (option.gainType.HasFlag(ResourceType.Money))
                    {
                        gainStr += "<sprite=9> +"+ option.moneyGain.ToString() + " ";
                        hasGain = true;
                    }
                    if(option.gainType.HasFlag(ResourceType.Prop_A))
                    {
                        hasGain = true;
                        // A plus sign is added only for positive values, negatives carry their own
                        // minus, and zero shows no sign: propAGain -2 renders "-2", and 3 renders
                        // "+ 3".
                        gainStr += $" <sprite=28> {(option.propAGain > 0?"+":"")} {option.propAGain} ";

                    }
                    if(option.gainType.HasFlag(ResourceType.Prop_B))
                    {
                        gainStr += $" <sprite=29>  {(option.propBGain > 0 ? "+" : "")}{option.propBGain} ";
                        hasGain = true;
                    }
                    if(option.gainType.HasFlag(ResourceType.Prop_C))
                    {
                        gainStr += $" <sprite=30> {(option.propCGain > 0 ? "+" : "")}{option.propCGain} ";
                        hasGain = true;
                    }
                    if(option.gainType.HasFlag(ResourceType.Prop_D))
                    {
                        gainStr += $"耐力 {(option.propDGain > 0 ? "+" : "")}{option.propDGain} ";
                        hasGain = true;
                    }
                    if(option.gainType.HasFlag(ResourceType.Good))
                    {
                        gainStr += $" {DataManager.Instance.GetPeopleImage(option.peopleGKey)} 好感+{option.goodGain.ToString()}";
                        hasGain = true;
                    }
                    if(option.gainType.HasFlag(ResourceType.Product))
                    {
                        // Product gains with an empty or null key add no text and don't count as a
                        // gain.
                        if(option.productGainKey != null && option.productGainKey != "")
                        {
                            gainStr += $"{DataManager.Instance.GetProductName(option.productGainKey)}";
                            hasGain = true;
                        }
                    }

                    if(hasGain)
                    {
                        hasExtend = true;
                        extendFront += gainStr;
                    }


                    if(hasExtend)
                    {
                        optionDesc.text += extendFront;
                        optionDesc.text += "）";
                    }

                    // Every row joins the parent's ToggleGroup, so at most one option is on, and
                    // each refresh resets the selection.
                    var optionToggle = go.transform.Find("optionToggle").GetComponent<Toggle>();
                    optionToggle.group = optionParent.GetComponent<ToggleGroup>();
                    optionToggle.isOn = false;
                    // An unmet condition is checked before an unaffordable cost; either disables
                    // the toggle and dims the text, so only affordable, eligible options can reach
                    // confirm.
                    if (option.hasCondition && !CheckCondition(option))
                    {
                        optionToggle.interactable = false;
                        optionDesc.color = new Color(0.21568627450980393f, 0.21568627450980393f, 0.21568627450980393f);
                    }
                    else if (option.consumeType != ResourceType.None && !CheckConsume(option))
                    {
                        optionToggle.interactable = false;
                        optionDesc.color = new Color(0.21568627450980393f, 0.21568627450980393f, 0.21568627450980393f);
                    }
                    else
                    {
                        optionToggle.interactable = true;
                        optionDesc.color = new Color(0.26666666666666666f, 0.058823529411764705f, 0.19215686274509805f);
                    }
                    // Replaced on each refresh, so each handler captures the current option and
                    // its label.
                    optionToggle.onValueChanged.RemoveAllListeners();
                    optionToggle.onValueChanged.AddListener((value) =>
                    {
                        AudioManager.Instance.PlayUiSound(MusicType.CLICK_POP);
                        // Selecting highlights the text and rebinds confirm to this row's option;
                        // deselecting restores the normal color and hides confirm.
                        if (value)
                        {
                            optionDesc.color = new Color(1f, 0.996078431372549f, 0.8941176470588236f);
                            confirmBtn.gameObject.SetActive(true);
                            confirmBtn.onClick.RemoveAllListeners();
                            confirmBtn.onClick.AddListener(() =>
                            {
                                ProcessDialogue(option);
                            });
                        }
                        else
                        {
                            optionDesc.color = new Color(0.26666666666666666f, 0.058823529411764705f, 0.19215686274509805f);
                            confirmBtn.gameObject.SetActive(false);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Every flagged condition must hold. The result starts true and any failing check sets it
        /// false; with no flags the result is true. Value checks pass at equality: PropA 5 against
        /// conditionValue 5 passes, and 4 fails. Resource types not listed pass, and a Good check
        /// with an empty or null peopleCKey passes.
        /// </summary>
        bool CheckCondition(elmeria.Option option)
        {
            bool result = true;
            if (option.conditionType.HasFlag(ConditionType.Value))
            {
                switch (option.resourceType)
                {
                    case ResourceType.Prop_A:
                        {
                            if (GameManager.Instance.PropA < option.conditionValue)
                            {
                                result = false;
                            }
                        }
                        break;
                    case ResourceType.Prop_B:
                        {
                            if (GameManager.Instance.PropB < option.conditionValue)
                            {
                                result = false;
                            }
                        }
                        break;
                    case ResourceType.Prop_C:
                        {
                            if (GameManager.Instance.PropC < option.conditionValue)
                            {
                                result = false;
                            }
                        }
                        break;
                    case ResourceType.EXP:
                        {
                            if (GameManager.Instance.Exp < option.conditionValue)
                            {
                                result = false;
                            }
                        }
                        break;
                    case ResourceType.KNOWLEDGE:
                        {
                            if (GameManager.Instance.Knowledge < option.conditionValue)
                            {
                                result = false;
                            }
                        }
                        break;
                    case ResourceType.Good:
                        {
                            if (option.peopleCKey != "" && option.peopleCKey != null)
                            {
                                if (option.conditionValue > DataManager.Instance.GetPeopleHeartNum(option.peopleCKey))
                                {
                                    result = false;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            if (option.conditionType.HasFlag(ConditionType.Product))
            {
                if (!DataManager.Instance.HasProdcut(option.productKey))
                {
                    result = false;
                }
            }
            if (option.conditionType.HasFlag(ConditionType.Magic))
            {
                if (!DataManager.Instance.HasLearnedMagic(option.magicKey))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Applies costs with no affordability check, relying on the toggle being enabled only
        /// after CheckConsume passed. Time is taken from Oppos by consumeValue and money from Cash,
        /// then DealGain applies the gains.
        /// </summary>
        public void DealOption()
        {
            Debug.Log($"处理选项 {option.desc}");

            if (option.consumeType.HasFlag(ResourceType.Time))
            {
                GameManager.Instance.Oppos = GameManager.Instance.Oppos - option.consumeValue;
            }
            if (option.consumeType.HasFlag(ResourceType.Money))
            {
                GameManager.Instance.Cash = GameManager.Instance.Cash - option.consumeMoneyValue;
            }
            if (option.consumeType.HasFlag(ResourceType.Product))
            {
                DataManager.Instance.CostProduct(option.consumeProductKey);
            }
            DealGain(option);
        }
        /// <summary>
        /// Stores the option, then requests its dialogue. Without a dialogueKey, the key is built
        /// like the event's own with the option's one-based position appended: for "a_3_b", the
        /// second option gives "chap3/ab/a2". If no key can be formed, the option is applied here
        /// at once. The dialogue branches don't call DealOption in this method.
        /// </summary>
        void ProcessDialogue(elmeria.Option _option)
        {
            option = _option;
            if (option.dialogueKey != null && option.dialogueKey != "")
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE_OPTION, this, new PassString(option.dialogueKey));
                EventManager.Instance.PostNotification(EVENT_TYPE.MOVE_OUT_BUILDING_POPUP, this, null);
            }
            else
            {
                List<string> strList = (currentRandomThing.randomThingKey.Split('_')).ToList();
                if(strList.Count >= 3)
                {
                    int index = currentRandomThing.options.IndexOf(option);
                    string key = $"chap{strList[1]}/{strList[0]}{strList[2]}/a{index+1}";
                    print($"current dialogue key is {key}");
                    EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE_OPTION, this, new PassString(key));
                    EventManager.Instance.PostNotification(EVENT_TYPE.MOVE_OUT_BUILDING_POPUP, this, null);
                }
                else
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP, this, null);
                    DealOption();
                }
            }
            // Posted on every path, so the fallback branch posts it both before and after applying
            // the option.
            EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP, this, null);
        }

        /// <summary>
        /// Applies each flagged gain, then closes the event unless it or the option is Always,
        /// refreshes the tips and saves the game.
        /// </summary>
        void DealGain(elmeria.Option option)
        {
            //处理属性

            if (option.gainType.HasFlag(ResourceType.Prop_A))
            {
                GameManager.Instance.PropA = GameManager.Instance.PropA + option.propAGain;
            }
            if (option.gainType.HasFlag(ResourceType.Prop_B))
            {
                GameManager.Instance.PropB = GameManager.Instance.PropB + option.propBGain;
            }
            if (option.gainType.HasFlag(ResourceType.Prop_C))
            {
                GameManager.Instance.PropC = GameManager.Instance.PropC + option.propCGain;
            }
            if (option.gainType.HasFlag(ResourceType.KNOWLEDGE))
            {
                GameManager.Instance.Knowledge = GameManager.Instance.Knowledge + option.propKnowGain;
            }
            if (option.gainType.HasFlag(ResourceType.EXP))
            {
                GameManager.Instance.Exp = GameManager.Instance.Exp + option.propExpGain;
            }
            if (option.gainType.HasFlag(ResourceType.Money))
            {
                GameManager.Instance.Cash = GameManager.Instance.Cash + option.moneyGain;
            }
            if (option.gainType.HasFlag(ResourceType.Good))
            {
                // Only the person key is passed; goodGain is used for display text and is not
                // handed to AddPeopleHeart.
                DataManager.Instance.AddPeopleHeart(option.peopleGKey);
            }
            if (option.gainType.HasFlag(ResourceType.CHAP_TARGET))
            {
                GameManager.Instance.SetTarget(option.chapTarget);
            }
            // A delay of 0 triggers the event now, and any other value schedules it. The second
            // event is only considered when the first RANDOM_THING flag is set.
            if (option.gainType.HasFlag(ResourceType.RANDOM_THING))
            {
                if(option.delayNum == 0)
                {
                    DataManager.Instance.TriggerRandomThing(option.randomThingKey,true);
                }
                else
                {
                    DataManager.Instance.AddDelayRandomThing(option.randomThingKey, option.delayNum);
                }
                if(option.gainType.HasFlag(ResourceType.RANDOM_THING_2) && option.randomThingKey2 != "" && option.randomThingKey2 != null)
                {
                    if(option.delayNum2 == 0)
                    {
                        DataManager.Instance.TriggerRandomThing(option.randomThingKey2, true);
                    }
                    else
                    {
                        DataManager.Instance.AddDelayRandomThing(option.randomThingKey2, option.delayNum2);
                    }
                }
            }
            if (option.gainType.HasFlag(ResourceType.ENDING))
            {
                DataManager.Instance.TriggerEnding(option.endingDesc);
            }
            // A gained product is marked bought, and a book also activates its course. A product
            // named by productActiveKey is added to the building controller whose building matches
            // the product's targetBuilding; when none matches, nothing is added.
            if(option.gainType.HasFlag(ResourceType.Product))
            {
                if (option.productGainKey != "" && option.productGainKey != null)
                {
                    var gainProduct = DataManager.Instance.GetProductByKey(option.productGainKey);
                    gainProduct.ProductState = ProductState.HAS_BUY;
                    if(gainProduct.isBook)
                    {
                        DataManager.Instance.ActiveCourse(gainProduct.productKey);
                    }
                }
                if (option.productActiveKey != "" && option.productActiveKey != null)
                 {
                    var tmpActiveProduct = DataManager.Instance.GetProductByKey(option.productActiveKey);
                    BuildingController tmpBC = PoolManager.Instance.buildingControllers.Find(x => x.building.buildingKey == tmpActiveProduct.targetBuilding);
                    if(tmpBC != null)
                    {
                        tmpBC.AddProduct(tmpActiveProduct);
                    }
                 }
            }
            // Mission events post completion on every applied option, including options of Always
            // events.
            if(currentRandomThing.randomThingType == RandomThingType.Mission)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString(currentRandomThing.missionKey));
            }


            //如果随机事件的类型不是一直出现或者选项的类型不是一直出现的话，选项结算完就结束了
            print(option.optionType);
            // The event ends only when neither it nor the option is Always. It is marked End and
            // saved, and the field is cleared so the next ReloadPage picks another event.
            if (currentRandomThing.randomThingType != RandomThingType.Always && option.optionType != OptionType.Always)
            {
                Debug.Log($"随机事件：{currentRandomThing.randomThingKey}结束");
                currentRandomThing.currentRTType = CurrentRTType.End;
                SaveManager.Instance.SaveRT(currentRandomThing);
                currentRandomThing = null;
            }
            PoolManager.Instance.buildingController.SetRTTips();
            // Counts options that needed a magic condition and have now been resolved.
            if(option.conditionType.HasFlag(ConditionType.Magic))
            {
                GameManager.Instance.MagicResolveTimes += 1;
            }
            SaveManager.Instance.SaveGameByES3(false);
        }
        /// <summary>
        /// Stops at the first unaffordable cost; the product check's result is returned directly,
        /// and an option with no cost flags passes.
        /// </summary>
        public bool CheckConsume(elmeria.Option option)
        {
            bool result = true;
            if (option.consumeType.HasFlag(ResourceType.Time))
            {
                result = CheckTimeEnough(option.consumeValue);
                if (!result) { return result; }
            }
            if (option.consumeType.HasFlag(ResourceType.Money))
            {
                result = CheckMoneyEnough(option.consumeMoneyValue);
                if (!result) { return result; }
            }
            if (option.consumeType.HasFlag(ResourceType.Product))
            {
                result = CheckProduct(option.consumeProductKey);
                return result;
            }

            return result;
        }

        public bool CheckTimeEnough(int inTime)
        {
            if (GameManager.Instance.Oppos < inTime)
            {
                return false;
            }
            return true;
        }

        public bool CheckMoneyEnoughWithInfo(int money)
        {
            if (GameManager.Instance.Cash < money)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("金钱不够"));
                return false;
            }
            return true;
        }
        public bool CheckMoneyEnough(int money)
        {
            if (GameManager.Instance.Cash < money)
            {
                return false;
            }
            return true;
        }

        public bool CheckProduct(string productKey)
        {
            return DataManager.Instance.HasProdcut(productKey);
        }

        public bool HasUnlockMagic()
        {
            // True when any option is hidden; SetRTContent also skips rendering these options.
            return currentRandomThing.options.Exists(x => x.optionType == OptionType.Hide);
        }

        public void UseMagicBtnClicked()
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.USE_MGAIC, this, null);
        }


        /// <summary>
        /// The magic cost is paid first, whatever the outcome. The first option whose magicKey
        /// matches is looked up: a hidden one becomes Show, so the next refresh renders its row; an
        /// already shown one only reports a repeat; with no match, the use is counted through
        /// AddMagicUseNum.
        /// </summary>
        public void UseMagic(elmeria.MagicSO inMaigc)
        {
            GameManager.Instance.MagicConsume();
            elmeria.Option op = currentRandomThing.options.Find(x => x.magicKey == inMaigc.magicKey);
            if (op != null)
            {
                if (op.optionType == OptionType.Hide)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.USE_MAGIC_ANIM, this, new PassMagic(inMaigc.magicName,true));
                    op.optionType = OptionType.Show;
                    EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString($"使用了 {inMaigc.magicName}，一些事情改变了！"));
                }
                else
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.USE_MAGIC_ANIM, this, new PassMagic(inMaigc.magicName,false));
                    print("重复使用了魔法，并没有什么新的效果");
                    EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("重复使用了魔法，并没有什么新的效果"));
                }
            }
            else
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.USE_MAGIC_ANIM, this, new PassMagic(inMaigc.magicName,false));
                string info = $"使用了 {inMaigc.magicName}, 但是什么都没有发生。";
                print(info);
                GameManager.Instance.AddMagicUseNum();
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString(info));
                
            }
            // Posted on every path so the popup redraws with any newly revealed option.
            EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP, this, null);
        }

        public override void UpdateBtnState()
        {
            base.UpdateBtnState();

            // Touches the magic button only while it is active. Too few coins disables it and
            // shows skill_off, but regaining coins re-enables it without replaying skill_on.
            if (GameManager.Instance.Coins < GameManager.Instance.GetCurrentMagicConsume())
            {
                if(useMagicBtn.gameObject.activeInHierarchy)
                {
                    useMagicBtn.interactable = false;
                    GameManager.Instance.PlayAnimation(skeletonAnimation, "skill_off", true);
                }
            }
            else
            {
                if(useMagicBtn.gameObject.activeInHierarchy)
                {
                    useMagicBtn.interactable = true;
                }
            }
        }

    }
}

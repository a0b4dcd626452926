/*
 * Shows the current random event from fatherCtrl and turns each of its options into a button whose
 * label lists requirements, costs and gains. A button is interactable only when its conditions
 * hold and its costs are affordable; the conditions are checked against chapCtrl's stats, people,
 * items and magic. Clicking applies the costs and then the gains through chapCtrl and EventManager
 * notifications. It then posts a mission signal for mission events and reports the event finished
 * to chapCtrl. The page is rebuilt each time the panel is enabled and on UPDATE_RANDOM_THING.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalviRix;
using Button = UnityEngine.UI.Button;

namespace elmeria
{
    public class RandomThingPanel : BaseCtrl, IListener
    {
        public Text descText;
        public Transform optionParent;
        public GameObject optionItem;

        /// <summary>
        /// Set by ReloadPage and read when a button is clicked, so DealGain works on whichever
        /// event was loaded last.
        /// </summary>
        RandomThingSO currentRandomThing;
        public Button nextThingBtn;

        private void OnEnable()
        {
            // Rebuilds the page every time the panel is shown. On first activation Unity runs
            // OnEnable before Start, so the first draw does not depend on the UPDATE_RANDOM_THING
            // subscription.
            ReloadPage();
            // Clearing first keeps repeated enables from stacking NextRandomThingClicked handlers
            // on the button.
            nextThingBtn.onClick.RemoveAllListeners();
            
            nextThingBtn.onClick.AddListener(fatherCtrl.NextRandomThingClicked);
        }
        
        private void Start()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RANDOM_THING, this); 
        }

        public void ReloadPage()
        {
            currentRandomThing = fatherCtrl.GetCurrentRandomThing();
            // Hiding comes before the null check, so the old options disappear even when there is
            // no current event. In that case descText is not touched and keeps its previous text.
            ZalviRix.GameManager.Instance.HideAllChildren(optionParent);
            
            if (currentRandomThing == null)
            {
                return;
            }


            descText.text = currentRandomThing.desc;


            
            
            // Each option gets the child at its own index under optionParent.
            for (int i = 0; i < currentRandomThing.options.Count; i++)
            {
                
                
                // 需要根据最新option数据，生成按钮
                var singleOption = ZalviRix.GameManager.Instance.GetChild(optionParent, i, optionItem);
                var option = currentRandomThing.options[i];
                
                var okBtnText = singleOption.GetComponentInChildren<Text>();
                // The label is built in a fixed order: description, opening bracket, requirements,
                // costs, gains, closing bracket. For an option that costs 10 money and gives 2
                // Prop_A, it ends with the money cost followed by the Prop_A gain with a plus
                // sign.
                okBtnText.text = option.desc + "（";
                if (option.hasCondition)
                {
                    okBtnText.text += "需要："; 
                    // 有条件，发挥文字描述
                    if (option.conditionType.HasFlag(ConditionType.Value))
                    {
                        // For a Value condition, resourceType names the stat. Good shows the
                        // person named by peopleCKey in place of a stat name.
                        if (option.resourceType == ResourceType.Good)
                        {
                            okBtnText.text += $"{DataManager.Instance.GetPeopleName(option.peopleCKey)}好感度>{option.conditionValue}" + " ";
                        }
                        else
                        {
                            okBtnText.text += $"{Tools.ToNeededString(option.resourceType)}>{option.conditionValue}"+" ";
                        }
                    }

                    if (option.conditionType.HasFlag(ConditionType.Product))
                    {
                        // The product name is appended with no separator or trailing space.
                        okBtnText.text +=DataManager.Instance.GetProductName(option.productKey);
                    }

                    if (option.conditionType.HasFlag(ConditionType.Magic))
                    {
                        okBtnText.text += $"<color=blue>{DataManager.Instance.GetMagicName(option.magicKey)} </color>";
                    }
                }

                
    
                // consumeValue is the time cost and consumeMoneyValue the money cost. Both show
                // when both flags are set.
                if (option.consumeType != ResourceType.None)
                {
                    okBtnText.text += "消耗：";
                    if (option.consumeType.HasFlag(ResourceType.Time))
                    {
                        okBtnText.text += option.consumeValue.ToString()+ "时间 ";
                    }
                    if (option.consumeType.HasFlag(ResourceType.Money))
                    {
                        okBtnText.text += option.consumeMoneyValue.ToString()+ "金钱 ";
                    }
                    if (option.consumeType.HasFlag(ResourceType.Product))
                    {
                        okBtnText.text +=DataManager.Instance.GetProductName(option.consumeProductKey);
                    }
                }

                // Only money, the four Prop stats, goodwill and products appear in the label.
                // Knowledge, experience, attack, random-event and ending gains are applied in
                // DealGain but are not listed here.
                if (option.gainType.HasFlag(ResourceType.Money))
                {
                    okBtnText.text += $"金钱+{option.moneyGain}" +" ";
                }
                if (option.gainType.HasFlag(ResourceType.Prop_A))
                {
                     // The plus sign is added only for positive gains. Negative values bring their
                     // own minus sign and zero shows no sign, so propBGain -3 reads as the Prop_B
                     // name followed by -3.
                     okBtnText.text += $"感性 {(option.propAGain > 0 ? "+" : "")} {option.propAGain} " ;
                }
                if (option.gainType.HasFlag(ResourceType.Prop_B))
                {
                    okBtnText.text += $"理性 {(option.propBGain > 0 ? "+" : "")}{option.propBGain} " ;
                }
                if (option.gainType.HasFlag(ResourceType.Prop_C))
                {
                    okBtnText.text += $"力量 {(option.propCGain > 0 ? "+" : "")}{option.propCGain} " ;
                }
                if (option.gainType.HasFlag(ResourceType.Prop_D))
                {
                    okBtnText.text += $"耐力 {(option.propDGain > 0 ? "+" : "")}{option.propDGain} " ;
                }
    
                if (option.gainType.HasFlag(ResourceType.Good))
                {
                    okBtnText.text += $"<color=blue>{DataManager.Instance.GetPeopleName(option.peopleGKey)}</color> 好感+{option.goodGain}";
                }
                if (option.gainType.HasFlag(ResourceType.Product))
                {
                    okBtnText.text +=DataManager.Instance.GetProductName(option.productGainKey);
                }
                
                okBtnText.text += "）";

                var okButton = singleOption.GetComponent<Button>();
                
                
                // In effect the button is enabled when (there is no condition or CheckCondition
                // passes) and (there is no cost or CheckConsume passes). A failed condition
                // disables it without checking costs.
                if (option.hasCondition)
                {
                    if (!CheckCondition(option))
                    {
                        okButton.interactable = false;
                    }
                    else
                    {
                        if (option.consumeType != ResourceType.None)
                        {
                            if (!CheckConsume(option))
                            {
                                okButton.interactable = false;
                            }
                            else
                            {
                                okButton.interactable = true;

                            }
                        }
                        else
                        {
                            okButton.interactable = true;
                        }
                    }
                }
                else
                {
                    if (option.consumeType != ResourceType.None)
                    {
                        if (!CheckConsume(option))
                        {
                            okButton.interactable = false;
                        }

                        else
                        
                        okButton.interactable = true;

                        
                    }
                    else
                    {
                        okButton.interactable = true;
                    }
                }
                
                
                // Clearing before adding means a child that comes back on a later reload carries
                // only the current option's handler.
                okButton.onClick.RemoveAllListeners();
                // option is declared inside the loop, so each lambda captures its own option
                // rather than the last one.
                okButton.onClick.AddListener(()=>{
                    print("button clicked");
                    DealOption(option);
                });
                
                

                
            }
        }



        /// <summary>
        /// Every check runs and any failure clears isMet; there is no early return. Comparisons are
        /// strict less-than, so a Prop_A requirement of 5 is met when PropA is exactly 5. A
        /// resourceType with no case here adds no value check.
        /// </summary>
        private bool CheckCondition(Option option)
        {
            var isMet= true;
            
            if (option.conditionType.HasFlag(ConditionType.Value))
            {
                switch (option.resourceType)
                {
                    case ResourceType.Prop_A:
                        if (chapCtrl.myProp.PropA < option.conditionValue)
                        {
                            isMet = false;
                        }
                        break;
                    
                    case ResourceType.Prop_B:
                        if (chapCtrl.myProp.PropB < option.conditionValue)
                        {
                            isMet = false;
                        }
                        break;
                    case ResourceType.Prop_C:
                        if (chapCtrl.myProp.PropC < option.conditionValue)
                        {
                            isMet = false;
                        }
                        break;
                    case ResourceType.Prop_D:
                        if (chapCtrl.myProp.PropD < option.conditionValue)
                        {
                            isMet = false;
                        }
                        break;
                    case ResourceType.EXP:
                        if (chapCtrl.myProp.Expirence < option.conditionValue)
                        {
                            isMet = false;
                        }
                        break;
                    case ResourceType.ATTACK:
                        if (chapCtrl.myProp.Attack < option.conditionValue)
                        {
                            isMet = false;
                        }
                        break;
                    case ResourceType.KNOWLEDGE:
                        if (chapCtrl.myProp.Knowledge < option.conditionValue)
                        {
                            isMet = false;
                        }
                        break;
                    case ResourceType.Good:
                        // peopleCKey must be in the people list, because the result of
                        // FIndTargetPeople is dereferenced.
                        if (chapCtrl.myPeople.FIndTargetPeople(option.peopleCKey).GoodNum < option.conditionValue)
                        {
                            isMet = false;
                        }
                        break;
                }
            }
            
            if (option.conditionType.HasFlag(ConditionType.Product))
            {
                if (!chapCtrl.myItem.HasItem(option.productKey))
                {
                    isMet = false;
                }
            }
            
            if (option.conditionType.HasFlag(ConditionType.Magic))
            {
                if (!chapCtrl.myMagic.HasMagic(option.magicKey))
                {
                    isMet = false;
                }
            }

            return isMet;
        }


        /// <summary>
        /// Costs are subtracted without checking them again. The interactable state set in
        /// ReloadPage is what keeps unaffordable options from being clicked.
        /// </summary>
        private void DealOption(Option option)
        {
            
            if (option.consumeType.HasFlag(ResourceType.Time))
            {
                chapCtrl.Time -= option.consumeValue;
            }
            if (option.consumeType.HasFlag(ResourceType.Money))
            {
                chapCtrl.Money -= option.consumeMoneyValue;
            }
            if (option.consumeType.HasFlag(ResourceType.Product))
            {
                chapCtrl.myItem.CostItem(option.consumeProductKey);
            }

            // Gains are applied only after all costs are taken.
            DealGain(option);

        }

        /// <summary>
        /// Stat gains go through the chapCtrl.myProp properties, so labels refresh and knowledge or
        /// experience gains can fire mission signals. Goodwill, new random events and items are
        /// requested by notification and are not changed here.
        /// </summary>
        private void DealGain(Option option)
        {
            if (option.gainType.HasFlag(ResourceType.Prop_A))
            {
                chapCtrl.myProp.PropA += option.propAGain;
            }
            if (option.gainType.HasFlag(ResourceType.Prop_B))
            {
                chapCtrl.myProp.PropB += option.propBGain;
            }
            if (option.gainType.HasFlag(ResourceType.Prop_C))
            {
                chapCtrl.myProp.PropC += option.propCGain;
            }
            if (option.gainType.HasFlag(ResourceType.Prop_D))
            {
                chapCtrl.myProp.PropD += option.propDGain;
            }
            if (option.gainType.HasFlag(ResourceType.KNOWLEDGE))
            {
                chapCtrl.myProp.Knowledge += option.propKnowGain;
            }
            if (option.gainType.HasFlag(ResourceType.EXP))
            {
                chapCtrl.myProp.Expirence += option.propExpGain;
            }
            if (option.gainType.HasFlag(ResourceType.ATTACK))
            {
                chapCtrl.myProp.Attack += option.propAtackGain;
            }
            if (option.gainType.HasFlag(ResourceType.Money))
            {
                chapCtrl.Money += option.moneyGain;
            }


            if (option.gainType.HasFlag(ResourceType.Good))
            {
                var key = new PassString(option.peopleGKey);
                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_PEOPLE_HEART,this, key);
            }

            if (option.gainType.HasFlag(ResourceType.RANDOM_THING))
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.ACITVE_RANDOM_THING_TO_FIRST ,this, new PassString(option.randomThingKey));
            }

            if (option.gainType.HasFlag(ResourceType.ENDING))
            {
                DataManager.Instance.TriggerEnding(option.endingDesc);
            }

            // Both null and empty keys skip the GET_ITEM notification.
            if (option.gainType.HasFlag(ResourceType.Product) && option.productGainKey != null && option.productGainKey != "")
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.GET_ITEM ,this, new PassString(option.productGainKey));
            }
            
            



            // Mission-type events post their own missionKey as finished, whichever option was
            // chosen.
            if (currentRandomThing.randomThingType == RandomThingType.Mission)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED ,this, new PassString(currentRandomThing.missionKey));
            }
            



            // Done last, after every gain and notification for the clicked event has been issued.
            chapCtrl.FinishedCurrentThing(currentRandomThing.randomThingKey);
        }

        /// <summary>
        /// Checks time, then money, then product, and returns false at the first resource that is
        /// short. Time uses &gt;=, so Time 3 covers a cost of 3.
        /// </summary>
        public bool CheckConsume(Option option)
        {
            var canConsume = true;
            if (option.consumeType.HasFlag(ResourceType.Time))
            {
                 canConsume = chapCtrl.Time >= option.consumeValue;
                 if (!canConsume)
                 {
                     return canConsume;
                 }
            }
            if (option.consumeType.HasFlag(ResourceType.Money))
            {
                // Uses the money check that posts nothing, so building the page for many options
                // raises no messages.
                canConsume = CheckMoneyEnough(option.consumeMoneyValue);
                if (!canConsume)
                {
                    return canConsume;
                }
            }
            if (option.consumeType.HasFlag(ResourceType.Product))
            {
                canConsume = CheckProduct(option.consumeProductKey);
                return canConsume;
            }

            return canConsume;
        }


        /// <summary>
        /// Posts an INFO_JUST_INFO message before returning false. Equal time counts as enough.
        /// </summary>
        public bool CheckTimeEnough(int inTime)
        {
            if(chapCtrl.Time < inTime)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO ,this, new PassString("时间不够"));
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Same test as CheckMoneyEnough, but posts INFO_JUST_INFO when money is short.
        /// </summary>
        public bool CheckMoneyEnoughWithInfo(int money)
        {
            if(chapCtrl.Money < money)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO ,this, new PassString("金钱不够"));
                return false;
            }

            return true;
        }
        /// <summary>
        /// Strict less-than, so exactly enough money passes.
        /// </summary>
        public bool CheckMoneyEnough(int money)
        {
            if(chapCtrl.Money < money)
            {
                return false;
            }

            return true;
        }
        
        public bool CheckProduct(string productKey)
        {
            return chapCtrl.myItem.HasItem(productKey);
        }
        
        
        
        
        public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            if (eventType == EVENT_TYPE.UPDATE_RANDOM_THING)
            {
                ReloadPage();
            }
        }
    }
}

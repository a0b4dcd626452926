/*
 * Character asset holding an affection value and a list of GoodEvent thresholds. Every assignment
 * to GoodNum, even of the same value, fires the GoodChange achievement, may trigger the
 * ending_0allstar random event and calls GameManager.UpdateTargetFinished. A GoodEvent passes its
 * passKey to DataManager.TriggerRandomThing when CheckIfHappenSomething sees an exact match.
 */
using System.Collections.Generic;
using UnityEngine;

namespace elmeria
{
    [CreateAssetMenu(fileName = "New People", menuName = "Magic/People")]
    public class PeopleSO : SOBase
    {
        public string peopleName;
        public string peopleKey;
        public int _goodNum;
        public int GoodNum
        {
            get{return _goodNum;}
            set { _goodNum = value; 
                    
                    ZalviRix.AchievementManager.Instance.ActiveAcievement(AchievementListenerType.GoodChange);
                    // The all-star ending is checked only while LevelManager's current level is 5
                    // and CheckXChapterAllGoodToX holds.
                    if(ZalviRix.LevelManager.Instance.CurrentLevel == 5 && ZalviRix.AchievementManager.Instance.CheckXChapterAllGoodToX())
                    {
                        ZalviRix.DataManager.Instance.TriggerRandomThing("ending_0allstar", true);
                    }
                        
                    ZalviRix.GameManager.Instance.UpdateTargetFinished();
                }
        }
        //  比较关键 解锁 
        public bool isActive;

        public BuildingNameType targetBuilding;

        // 其他好感度事件检测
        public List<GoodEvent> goodEvents;

        public override void UpdateSelf(SOBase so)
        {
            base.UpdateSelf(so);
            Tools.ConvertObject<PeopleSO>( (PeopleSO)so , this, true);
        }
    }

    [System.Serializable]
    public class GoodEvent
    {
        // 目标 好感度
        public int triggerGoodNum;
        // 结果事件类型
        public EVENT_TYPE passType;
        public string passKey;

        public void OnTriggerHappened()
        {
            Debug.Log("in good event");
            ZalviRix.DataManager.Instance.TriggerRandomThing(passKey, true);
        }

        public void CheckIfHappenSomething(int currentGood)
        {
            // Exact match only: with triggerGoodNum 5, a value of 5 fires the event, but a jump
            // from 4 to 6 never does.
            if(currentGood == triggerGoodNum)
            {
                OnTriggerHappened();
            }
        }


    }
}

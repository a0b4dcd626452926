/*
 * Shows the current chapter's main missions and tracks their completion. Awake registers the
 * controller as chapCtrl.myMission and loads missions through DataController, so DataController's
 * Awake must already have run. ReloadPage runs on enable and after each completion. It shows
 * missions in list order up to the first unfinished one and calls that row's TriggerRandomThing. A
 * MAIN_MISSION_FINISHED event marks its key finished, and CheckFinishAll serves
 * DataController.CheckMission.
 */
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    public class MissionCtrl : BaseCtrl, IListener
    {
        public Transform parent;
        public GameObject missionItem;

        public override void Awake()
        {
            base.Awake();
            chapCtrl.myMission = this;

            DataController.Instance.LoadMission();
        }

        void Start() {
            EventManager.Instance.AddListener(EVENT_TYPE.MAIN_MISSION_FINISHED, this);
        }
        void OnEnable() {
            ReloadPage();
        }
        public void ReloadPage()
        {
            // On a null or empty list the early return also skips the hiding step, so rows from an
            // earlier reload stay visible.
            if(fatherCtrl.currentMissionList == null || fatherCtrl.currentMissionList.Count <= 0)
            {
                return;
            }
            GameManager.Instance.HideAllChildren(parent);
            
            for (int i = 0; i < fatherCtrl.currentMissionList.Count; i++)
            {
                GpMissionSO mission = fatherCtrl.currentMissionList[i];
                
                SingleMissionCtrl singleItem = GameManager.Instance.GetChild(parent, i, missionItem).GetComponent<SingleMissionCtrl>();
                singleItem.mission = mission;
                singleItem.UpdateMission();

                // Stops at the first open mission. With [A done, B open, C open], rows A and B
                // show, B's random event is triggered and C stays hidden.
                if(mission.isFinished == false)
                {
                    singleItem.TriggerRandomThing();
                    break;
                }
            }
        }
        public void TriggerTargetMission(string inKey)
        {
            print(inKey);
            GpMissionSO finishedMission = fatherCtrl.currentMissionList.Find(o=>o.missionKey == inKey);
            
            // A key not in the current list, such as one from another chapter, is ignored.
            if(finishedMission != null)
            {
                finishedMission.isFinished = true;
                ReloadPage();
                // 完成任务
                EventManager.Instance.PostNotification( EVENT_TYPE.INFO_JUST_INFO, this, new PassString("当前主线任务完成~"));
            }
        }
        #region IListener - mission
        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
           switch(eventType)
           {
               case EVENT_TYPE.MAIN_MISSION_FINISHED:
                TriggerTargetMission(((PassString)param).value);
               break;
           }
        }

        
        #endregion

        // 检测是否主线任务完成
        public bool CheckFinishAll()
        {
            // True when no mission is open, including when the list is empty.
            if(fatherCtrl.currentMissionList.Find(x => x.isFinished == false) == null)
            {
                return true;
            }
            else
                return false;
        }

    }
}

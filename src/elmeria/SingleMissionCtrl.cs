/*
 * Shows one main mission's description and a done marker from its GpMissionSO. TriggerFinished
 * marks it finished and announces it, and TriggerRandomThing asks for the mission's linked random
 * event. OnEvent handles nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalviRix;


namespace elmeria
{
    public class SingleMissionCtrl : MonoBehaviour,IListener
    {
        public Text descText;
        public GameObject doneTips;
        public GpMissionSO mission;

        private void Awake()
        {
            // This hides the doneImage child; the finished state itself is shown through doneTips.
            transform.Find("doneImage").gameObject.SetActive(false);
        }

        void Start()
        {
        }

        public void UpdateMission()
        {

            if (mission == null)
            {
                Debug.LogError("主线任务不存在");
                return;
            }
            
            descText.text = mission.desc;

            if (mission.isFinished)
            {
                doneTips.SetActive(true);
            }
            else
            {
                doneTips.SetActive(false);
            }
        }


        public void TriggerFinished()
        {
            // Sets the flag on mission, so later UpdateMission calls keep doneTips shown.
            mission.isFinished = true;
            doneTips.SetActive(true);
            
            EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO ,this, new PassString("当前主线任务完成~"));
        }

        public void TriggerRandomThing()
        {
            // Only the empty string is filtered out; any other key is posted with
            // ACTIVE_RANDOM_THING as given.
            if (mission.triggerRandomThing != "")
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.ACTIVE_RANDOM_THING ,this,
                    new PassString(mission.triggerRandomThing));
            }
        }


        public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            
        }
    }
}

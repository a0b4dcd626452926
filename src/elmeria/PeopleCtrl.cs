/*
 * Shows the active people of fatherCtrl.peopleList as SinglePeople entries under peopleParent and
 * keeps them current through events. Start subscribes to RELOAD_PEOPLE and ACTIVE_PEOPLE and draws
 * once. Activating a person sets their isActive flag by key and redraws, and the same key lookup
 * serves goodwill checks and the ending choice.
 */
using System;

namespace elmeria
{
    using UnityEngine;
    using ZalviRix;

    public class PeopleCtrl : BaseCtrl, IListener
    {
        public Transform peopleParent;  // 父节点，用于放置复制的"人"
        public GameObject peopleItem;  // 复制的"人"的预制体
        public override void Awake()
        {
            base.Awake();
            // Registers on chapCtrl as myPeople, which is how RandomThingPanel checks goodwill
            // conditions.
            chapCtrl.myPeople = this;
        }
        
        private void Start()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.RELOAD_PEOPLE, this); 
            EventManager.Instance.AddListener(EVENT_TYPE.ACTIVE_PEOPLE, this); 
            ReloadPage();
        }




        public void ReloadPage()
        {
            // A null or empty list returns before anything is hidden, so the previous entries stay
            // on screen.
            if (fatherCtrl.peopleList == null || fatherCtrl.peopleList.Count <=0)
            {
                return;
            }

            ZalviRix.GameManager.Instance.HideAllChildren(peopleParent);



            // 为每一个人在目标位置复制显示
            for (int i = 0; i < fatherCtrl.peopleList.Count; i++)
            {
                var p = fatherCtrl.peopleList[i];
                if (!p.isActive)
                {
                    continue;
                }
                // The slot is picked by list index i, so a skipped inactive person leaves its slot
                // index unused and later people do not move up.
                var singlePeople = ZalviRix.GameManager.Instance.GetChild(peopleParent, i, peopleItem)
                    .GetComponent<SinglePeople>();
                singlePeople.people = p;
                singlePeople.UpdatePeople();
            }




        }

        private void ActivePeople(string peopleKey)
        {
            FIndTargetPeople(peopleKey).isActive = true;
            ReloadPage();
        }

        public PeopleSO FIndTargetPeople(string peopleKey)
        {

            // List.Find returns null when no peopleKey matches, so ActivePeople and GetEnding need
            // the key to be in the list.
            return fatherCtrl.peopleList.Find(x => x.peopleKey == peopleKey);
        }

        public int GetEnding()
        {
            // Ending 1 needs at least 4 goodwill for "girl1": GoodNum 4 gives 1 and GoodNum 3
            // gives 0.
            if (FIndTargetPeople("girl1").GoodNum >= 4)
            {
                return 1;
            }

            return 0;
        }

        public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            if (eventType == EVENT_TYPE.RELOAD_PEOPLE)
            {
                ReloadPage();
            } else if (eventType == EVENT_TYPE.ACTIVE_PEOPLE)
            {
                // The ACTIVE_PEOPLE sender must pass a PassString whose value is the peopleKey.
                var keyParam = (PassString)param;
                
                ActivePeople(keyParam.value);
            }
        }
        
    }
}

/*
 * A work panel whose actions call chapCtrl.CostData(1). Each stat button adds 3 to one prop, and
 * the boring button may also draw a key from randomThingKeyList. The chapter buttons draw from
 * per-chapter key lists built from the parent's randomThingsList. Each drawn key is removed from
 * its list and broadcast as ACTIVE_RANDOM_THING.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalviRix;
using UnityEngine.UI;



namespace elmeria
{
    public class WorkCtrl : BaseCtrl , IListener
    {
        [HideInInspector]
        public Button chickenWorkBtn;
        [HideInInspector]
        public Button boringBtn;
        public List<string> randomThingKeyList;
        [HideInInspector]
        public Button daydreamBtn;
        [HideInInspector]
        public Button countSheepBtn;
        [HideInInspector]
        public Button fightBtn;
        [HideInInspector]
        public Button plankBtn;


        List<List<string>> chapRandomThingList;
        public List<Button> chapRandomThingBtn;


        public override void Awake() {
            base.Awake();
            boringBtn = transform.Find("WorkPanel/boringBtn").GetComponent<Button>();
        }

        // Start is called before the first frame update
        void Start()
        {
            boringBtn.onClick.AddListener(BoringBtnClick);
            // One list per chapter, Chap1 to Chap5 in that order, so chapRandomThingBtn[i] draws
            // from chapter i+1; more than five buttons makes the index lookup throw.
            chapRandomThingList = new List<List<string>> {
                BuildChapRandomThingsList(ChapType.Chap1),
                BuildChapRandomThingsList(ChapType.Chap2),
                BuildChapRandomThingsList(ChapType.Chap3),
                BuildChapRandomThingsList(ChapType.Chap4),
                BuildChapRandomThingsList(ChapType.Chap5),
            };
            for (int i = 0; i < chapRandomThingBtn.Count; i++) {
                Button b = chapRandomThingBtn[i];
                List<string> chapThings = chapRandomThingList[i];
                // chapThings is declared inside the loop, so each lambda captures its own list
                // rather than the last one.
                b.onClick.AddListener(() => { RandomThingBtnClicked(chapThings); });
            }
        }

        public List<string> BuildChapRandomThingsList(ChapType inChap) {
            // FindAll keeps the order of randomThingsList, and only the keys are copied into a new
            // list, so draws never alter the parent's list.
            var chapList = fatherCtrl.randomThingsList.FindAll(x => x.chapType == inChap);
            List<string> keyList = new List<string>();
            foreach (var item in chapList) {
                keyList.Add(item.randomThingKey);
            }
            return keyList;
        }

        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {

        }

        public void DayDreamClick()
        {
            print("dayDream clicked");
            // Each stat action pays its cost before adding 3 to its prop; the other three handlers
            // follow the same pattern.
            chapCtrl.CostData(1);
            chapCtrl.myProp.PropA += 3;
        }

        public void CountSheepClick()
        {
            chapCtrl.CostData(1);
            chapCtrl.myProp.PropB += 3;
        }
        public void FightBtnClick()
        {
            chapCtrl.CostData(1);
            chapCtrl.myProp.PropC += 3;
        }
        public void PlankBtnClick()
        {
            chapCtrl.CostData(1);
            chapCtrl.myProp.PropD += 3;
        }

        public void RandomThingBtnClicked(List<string> inThingList) {
            if (inThingList.Count > 0) {
                // Random.Range with int arguments excludes the maximum, so any index from 0 to
                // Count-1 can be picked. The drawn key is then removed, so it is not drawn again
                // unless it appears more than once.
                var randomThingKey = inThingList[Random.Range(0, inThingList.Count)];
                inThingList.Remove(randomThingKey);
                EventManager.Instance.PostNotification(EVENT_TYPE.ACTIVE_RANDOM_THING, this, new PassString(randomThingKey));
            }
            else
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("已经没有更多的随机事件了"));
        }

        public void BoringBtnClick()
        {
            // The cost is paid before the draw, so it is spent even when the list is empty and
            // nothing is posted.
            chapCtrl.CostData(1);
            if (randomThingKeyList.Count > 0)
            {
                string randomThingKey = randomThingKeyList[Random.Range(0, randomThingKeyList.Count)];
                randomThingKeyList.Remove(randomThingKey);
                //告诉randomThingsPanel预制物是谁 以激活
                EventManager.Instance.PostNotification(EVENT_TYPE.ACTIVE_RANDOM_THING, this, new PassString(randomThingKey));

            }
        }


    }
}

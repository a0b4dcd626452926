/*
 * Keeps the game's shared data as a singleton that survives scene loads and sits on the same
 * GameObject as ChapCtrl. That data covers per-chapter time and the mission, course, people,
 * product and magic lists, plus the queue of pending random events. ChapCtrl calls into it when
 * chapters change, and EventManager events registered in Start either queue random events or check
 * the ending. A new random event becomes current at once when none is showing; otherwise it is
 * added to the front or back of randomThingNameReocrdList. LoadThing later moves the head of that
 * queue into currentThing and posts UPDATE_RANDOM_THING.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ZalviRix;

namespace elmeria
{
    /*
     章节／时间进度条
　　　　　　└剧情
　　　　　　　└选项（可多条）
　　　　　　　　　└随机事件（可多条）
     */
    public class DataController : MonoBehaviour, IListener
    {
        static DataController instance;

        /// <summary>
        /// The setter discards assignments, so Awake is the only place instance is set.
        /// </summary>
        public static DataController Instance { get { return instance; } set{} }

        // 每章的时间
        public List<int> timeList = new List<int> { 12, 5, 5, 5, 5 };

        [Header("随机事件")]
        public List<string> randomThingNameReocrdList;
        public List<RandomThingSO> randomThingsList;
        
        public List<CourseSO> courses;

        public List<GpMissionSO> currentMissionList;

        public List<PeopleSO> peopleList;

        public List<ProductSO> productList;

        public List<MagicSO> allMagicList;
        public string currentThing;

        public ChapCtrl chapCtrl;



        private void Awake() {
            // The first instance survives scene loads. Any later copy is destroyed at once and
            // returns before looking up ChapCtrl, which must sit on the same GameObject.
            if (instance == null) 
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            } 
            else 
            {
                DestroyImmediate(gameObject);
                return;
            }
            chapCtrl = GetComponent<ChapCtrl>();
        }

        void Start()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.ACTIVE_RANDOM_THING, this);
            EventManager.Instance.AddListener(EVENT_TYPE.ACITVE_RANDOM_THING_TO_FIRST, this);

            // 講課
            EventManager.Instance.AddListener(EVENT_TYPE.ACTIVE_COURSE, this);
            EventManager.Instance.AddListener(EVENT_TYPE.TRIGGER_ENDING, this);
        }

        // 每章载入
        public void LoadMission()
        {
            // Chapter 2, for example, loads every GpMissionSO under the Resources path
            // Data/GpMissions/Chapter2.
            currentMissionList = Resources.LoadAll<GpMissionSO>("Data/GpMissions/Chapter" + chapCtrl.currentChap.ToString()).ToList();
            
            // The flags are cleared on every load, so missions completed earlier in the session
            // start open again.
            currentMissionList.ForEach(o => o.isFinished = false);
        }

        // 主线任务时间结束 检测 -- 主线检测
        public void CheckMission()
        {
            // 如果都完成 
            if(chapCtrl.myMission.CheckFinishAll())
            {
                // Called from ChapCtrl's Time setter once time reaches zero. An empty mission list
                // also counts as all finished.
                chapCtrl.MoveToNextChap();  
            }
            // 没有全部完成  章节结束 
            else
            {
                print(" mission not finished !!!! ");
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_WITH_RELOAD, this, new PassString("主线任务未完成 \n 需要重新尝试本章"));
            }
        }

        // 根据 人物 好感度 决定结局
        public void CheckEnding()
        {
            // Index 0 maps to the no-ending message and 1 to the first heroine's ending. The
            // chosen text is posted with INFO_WITH_RELOAD.
            int gettedIndex = chapCtrl.myPeople.GetEnding();
            string passStr = "";
            if (gettedIndex == 0)
            {
                passStr = "未触发任何结局，请大侠重新来过";
            }
            else if(gettedIndex == 1)
            {
                passStr = "女一结局： 和女一幸福的生活在一起";
            }
            EventManager.Instance.PostNotification(EVENT_TYPE.INFO_WITH_RELOAD, this, new PassString(passStr));
           
        }



        public void ActiveInitRandomThing()
        {
        }

        #region extra methods
        public void LoadCurrentChapProducts()
        {
            print("==== 加载当前章节商品");
            print( string.Format("当前准备加入的章商品数量为： {0}", productList.FindAll(x=>(int)x.showChapType == chapCtrl.currentChap).Count));
            // showChapType is compared by its integer value, so ChapType values must match chapter
            // numbers. Matching products are reset to NOT_BUY, which fires no achievement.
            productList.FindAll(x=>(int)x.showChapType == chapCtrl.currentChap).ForEach(x => x.ProductState = ProductState.NOT_BUY);
        }

        public void AcitveARandomThing(string activeThingStr, bool isAddToFirst = false)
        {
            // 引导的时候： 一次只能较多一个事件，（主界面会卡住的）
            if(currentThing != "" && currentThing != activeThingStr)
            {
                // Reached only while a different event is current. A key that is already waiting
                // is not queued twice, and isAddToFirst puts the key at the head so LoadThing
                // takes it next.
                if(!randomThingNameReocrdList.Contains(activeThingStr))
                {
                    if(isAddToFirst)
                    {
                        randomThingNameReocrdList.Insert(0, activeThingStr);
                    }
                    else
                    {
                        randomThingNameReocrdList.Add(activeThingStr);
                    }
                        
                    EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("随机事件发生"));
                }
            }
            // 第一个直接载入
            else
            {
                // Taken when nothing is showing or the same key is requested again. The key is
                // shown at once and nothing is queued.
                currentThing = randomThingsList.Find(x=>x.randomThingKey == activeThingStr).randomThingKey;
                chapCtrl.randomThingTab.SetActive(true);
            }
        }
        public void RemoveRandomThings()
        {
            // Emptying the queue first makes FinishedCurrentThing take its no-more-events branch,
            // which clears currentThing and hides the tab.
            randomThingNameReocrdList = new List<string>();
            chapCtrl.FinishedCurrentThing(currentThing);
        }

        public void NextRandomThingClicked()
        {
            // Rotates the queue. With current A and queue [B, C], A goes to the back and B becomes
            // current, leaving [C, A]; with an empty queue, A simply comes back.
            randomThingNameReocrdList.Add(currentThing);

            LoadThing();
        }
        public void LoadThing()
        {
            
            // 获取 firstrecord 的信息
            currentThing = randomThingNameReocrdList[0];
            // 第一个记录被读取出来之后就会被删除
            randomThingNameReocrdList.RemoveAt(0);

            // The notification carries no parameter; listeners read the new event through
            // GetCurrentRandomThing.
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_RANDOM_THING, this, null);
        }

        public RandomThingSO GetCurrentRandomThing()
        {
            // Returns null when no loaded event has currentThing as its key.
            return randomThingsList.Find(x=>x.randomThingKey == currentThing );
        }
        #endregion

        #region IListener
        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            switch (eventType)
            {
                case EVENT_TYPE.ACTIVE_RANDOM_THING:
                // Both queueing events carry the event key in a PassString.
                AcitveARandomThing( ((PassString)param).value );
                break;
                case EVENT_TYPE.ACITVE_RANDOM_THING_TO_FIRST:
                AcitveARandomThing( ((PassString)param).value, true);
                break;
                case EVENT_TYPE.ACTIVE_COURSE:
                break;
                case EVENT_TYPE.TRIGGER_ENDING:
                CheckEnding();
                break;
            }
        }
        #endregion


        // 激活的课程
        public List<CourseSO> ActiveCourses()
        {
            // Each call builds a new list, so callers may change it without touching courses.
            return courses.FindAll(x=> x.isActive == true).ToList();
        }

        // 已购买的商品
        public List<ProductSO> AcitveProdcts()
        {
            // Products count as owned once their state is HAS_BUY.
            return productList.FindAll(x=> x.ProductState == ProductState.HAS_BUY).ToList();
        }

    }
}

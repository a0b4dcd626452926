/*
 * Drives chapter progression and the top info bar. It holds the remaining time and money and shows
 * them in Text labels found in Awake, and it reveals each chapter's UI objects when that chapter
 * starts. When Time drops to zero or below, DataController.CheckMission runs. That call either
 * calls MoveToNextChap or asks the player to retry the chapter. MoveToNextChap reloads missions
 * and products through DataController, empties the random-event queue and posts the new chapter's
 * main-mission key. The myX fields let the other controllers reach each other through this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace elmeria
{
    // 章节权重最高
    public class ChapCtrl : MonoBehaviour
    {
        
        /// <summary>
        /// Chapter number, counted from 1. AcitveChapNewThing reads DataController.timeList at
        /// currentChap - 1, so the value must stay between 1 and that list's length while a chapter
        /// is active.
        /// </summary>
        public int currentChap = 1;
        /// <summary>
        /// Once MoveToNextChap raises currentChap past this value, CheckEnding runs instead of
        /// another chapter being loaded.
        /// </summary>
        public int maxChap = 5;

        private Text timeText;
        private Text moneyText;
        private Text chapterText;
        public GameObject propretyGo;
        public GameObject magicGo;

        [Header("数值")]
        public int time;

        public int money;

        [Header("根据章节出现的 GameObject")]

        public List<GameObject> chapOneShowList;
        /// <summary>
        /// The lists for chapters two to five are gathered in Awake and hidden in Start, then shown
        /// one list per chapter. chapOneShowList is not part of that hiding.
        /// </summary>
        public List<GameObject> chapTwoShowList;
        public List<GameObject> chapThreeShowList;
        public List<GameObject> chapFourShowList;
        public List<GameObject> chapFiveShowList;

        [Header("底部")]
        public GameObject mainTab;
        /// <summary>
        /// Tab for the current random event. It is hidden in Awake, shown by
        /// DataController.AcitveARandomThing and hidden again by FinishedCurrentThing once the
        /// queue is empty.
        /// </summary>
        public GameObject randomThingTab;
        public GameObject panelFatherGo;
        

        List<GameObject> allTabGoList = new List<GameObject>();

        /// <summary>
        /// ItemCtrl, MagicCtrl and MissionCtrl assign themselves to these fields in their Awake.
        /// DataController reads myMission and myPeople from here.
        /// </summary>
        [HideInInspector]public PropretyCtrl myProp;
        [HideInInspector]public ItemCtrl myItem;
        [HideInInspector]public PeopleCtrl myPeople;
        [HideInInspector]public MagicCtrl myMagic;
        [HideInInspector]public ProductCtrl myStore;
        [HideInInspector]public MissionCtrl myMission;
        [HideInInspector]public WorkCtrl myWork;

        public int Time
        {
            get { return time; }
            // Every assignment refreshes the label. Any value at or below zero calls CheckMission;
            // e.g. Time 1 followed by CostData() gives 0 and ends the chapter attempt.
            set { 
                time = value;
                timeText.text = "时间 ： " + time.ToString();
                // 检测时间结束时候 是否完成任务
                if(time <=0)
                {
                    DataController.Instance.CheckMission();
                }
            }
        }
        public int Money
        {
            get { return money; }
            set { 
                money = value;
                moneyText.text = "钱： " + money.ToString();
            }
        }
        void Awake()
        {
            // The three labels must exist at these child paths, because the Time and Money setters
            // write to them without a null check.
            timeText = transform.Find("infoPanel/dataPanel/timeText").GetComponent<Text>();
            moneyText = transform.Find("infoPanel/dataPanel/moneyText").GetComponent<Text>();
            chapterText = transform.Find("infoPanel/dataPanel/chapterText").GetComponent<Text>();

            //magic ： 神功   item ： 秘籍


            
            allTabGoList.AddRange(chapTwoShowList);
            // allTabGoList gathers the objects of every later chapter so that Start can hide them
            // together.
            allTabGoList.AddRange(chapThreeShowList);
            allTabGoList.AddRange(chapFourShowList);
            allTabGoList.AddRange(chapFiveShowList);

            randomThingTab.SetActive(false);
        }

        void Start()
        {
            // Money is set through the property so the label shows 0. AcitveChapNewThing then sets
            // Time through DataController.Instance, so DataController's Awake must have run before
            // this Start.
            Money = 0;
            magicGo.SetActive(false);
            allTabGoList.ForEach(x => x.SetActive(false));

            // Hiding has to happen before this call; otherwise a start at chapter two or later
            // would hide its objects again right after showing them.
            AcitveChapNewThing();
        }

        public void MoveToNextChap()
        {
            print("时间结束，进入下一章节；" );
            // Incremented first, so every check below sees the chapter being entered.
            currentChap++;

            // 完结一章 
            if(currentChap <= maxChap)
            {
                chapterText.text = "章节 " + currentChap.ToString();
                AcitveChapNewThing();

                // 加载当前章节的 随机事件
                DataController.Instance.ActiveInitRandomThing();
                // 加载 mission
                DataController.Instance.LoadMission();
                // 加载 新的商品目录
                DataController.Instance.LoadCurrentChapProducts();
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_WITH_NOTHING, this, new PassString("章节完成，进入下一章"));

                // RemoveRandomThings empties the queue and, through FinishedCurrentThing, clears
                // currentThing and hides the random-event tab.
                DataController.Instance.RemoveRandomThings();

                // 完成主线任务 
                if(currentChap == 1)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString("chap1_mission1"));                    
                }
                // Each branch posts the main-mission key of the chapter just entered. Because
                // LoadMission ran above, moving from chapter 2 to 3 marks chap3_mission1 in the
                // freshly loaded chapter-3 list.
                if(currentChap == 2)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString("chap2_mission1"));                    
                }
                if(currentChap == 3)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString("chap3_mission1"));                    
                }
                if(currentChap == 4)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString("chap4_mission1"));                    
                }
                if(currentChap == 5)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString("chap5_mission1"));                    
                }
            }
            // 完结最后一章
            else
            {
                print(" trigger end ...");
                // Reached after the last chapter's time runs out with all its missions done.
                DataController.Instance.CheckEnding();
            }

        }

        // 显示新的
        public void AcitveChapNewThing()
        {
            // Time is reset from timeList before any objects are revealed; chapter 1 takes the
            // first entry, which is 12 with the default list.
            Time = DataController.Instance.timeList[currentChap - 1];
            switch (currentChap)
            {
                // Chapter 1 loads its products here because MoveToNextChap loads them only for
                // later chapters. Invoking onValueChanged directly makes the tab's listeners run
                // even when isOn was already true.
                case 1:
                DataController.Instance.LoadCurrentChapProducts();
                propretyGo.SetActive(true);
                // 激活该 tab 
                mainTab.SetActive(true);
                mainTab.GetComponent<Toggle>().isOn = true;
                mainTab.GetComponent<Toggle>().onValueChanged.Invoke(true);
                break;
                case 2:
                // magicGo, hidden in Start, appears from chapter 2 onward.
                magicGo.SetActive(true);
                chapTwoShowList.ForEach(x => x.SetActive(true));
                break;
                case 3:
                chapThreeShowList.ForEach(x => x.SetActive(true));
                break;
                case 4:
                chapFourShowList.ForEach(x => x.SetActive(true));
                break;
                case 5:
                chapFiveShowList.ForEach(x => x.SetActive(true));
                break;
            }
        }

        // 获取下一个事件
        public void FinishedCurrentThing(string randomThingKey)
        {
            // If events are queued, the next one becomes current. Otherwise the current event is
            // cleared and the view returns to the main tab.
            if(DataController.Instance.randomThingNameReocrdList.Count > 0)
            {
                DataController.Instance.LoadThing();
            }
            else
            {
                DataController.Instance.currentThing = "";
                mainTab.GetComponent<Toggle>().isOn = true;
                // tab ： random thing 
                randomThingTab.SetActive(false);
            }
        }

        public void CostData(int cousumeTime = 1)
        {
            // The default cost is one time unit. Going through Time keeps the label update and the
            // zero check in effect.
            Time -= cousumeTime;
        }

        public void MoneyChanged(int change)
        {
            // A negative change spends money, and the property refreshes the label.
            Money += change;
        }


    }



}

/*
 * Holds the run's economy and progress state as one scene singleton: coins, cash, stamina, capped
 * resources, locked days and chapter goals. The property setters are the hub. Each write posts an
 * EventManager notification and pings AchievementManager, so UI and achievements follow every
 * change, including the writes made by Init and LevelReset. Income flows from
 * UpdateCoinsPerSecond, which sums building output and then recomputes the click value, into the
 * IncreaseCoins methods. Days unlock in order from consumeLightList through currentConsumeIndex;
 * each costs coins and grants stamina, while chapter targets are checked against character heart
 * counts.
 */
using UnityEngine;
using System.Collections.Generic;
using TapTap.Bootstrap;
using TapTap.Common;
using elmeria;
using TapTap.Achievement;
using System;

namespace ZalviRix
{
    public class GameManager : MonoBehaviour, IListener
    {
        public static GameManager Instance { get => instance; set { } }
        private static GameManager instance;

        //基础资源数值

        public double _coins;
        public double Coins
        {
            get => _coins;
            // Only increases add to CoinsTotalGet; spending never lowers it. Going from 10 to 25
            // adds 15, while going from 25 to 5 adds nothing. The notification and achievement
            // check fire on every assignment, even when the value is unchanged.
            set {
                if (value > _coins)
                {
                    CoinsTotalGet += value - _coins;
                }
                _coins = value;
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_COIN, this);
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.CoinChange);
            }
        }

        public double _coinsPerClick;
        public double CoinsPerClick { 
            // The stored base goes through the ClickGainRate and then the ClickGainValue
            // achievement adjustments, and is finally scaled by gainRate. The setter therefore
            // stores a raw base, while the getter recomputes the adjusted value on every read.
            get {
                double clickV = AchievementManager.Instance.GetRealData(_coinsPerClick, AchievementEffectType.ClickGainRate);
                clickV = AchievementManager.Instance.GetRealData(clickV, AchievementEffectType.ClickGainValue);
                return clickV * gainRate;
            } 
            set {
                _coinsPerClick = value;
            }
        }

        public float gainRate = 1f;

        public double _coinsPerSecond;
        public double CoinsPerSecond { 
            get => _coinsPerSecond; 
            set => _coinsPerSecond = value;
        }
        public double _coinsTotalPerSecond;
        public double CoinsTotalPerSecond
        {
            get => _coinsTotalPerSecond;
            set => _coinsTotalPerSecond = value;
        }
        public double _coinsTotalPerClick;
        public double CoinsTotalPerClick
        {
            get => _coinsTotalPerClick;
            set => _coinsTotalPerClick = value;
        }
        
        public bool isOfferBuffAds = true;
        public bool isInBuff = false;
        public DateTime buffStartTime = DateTime.MaxValue;

        public int _cash;
        public int Cash
        {
            get => _cash;
            // Same bookkeeping as Coins: only the amount of an increase goes into CashTotalGet.
            set {
                if (value > _cash)
                {
                    CashTotalGet += value - _cash;
                }
                _cash = value; 
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_CASH, this);
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.CashChange);
            }
        }
        public bool isCashAppear = false;

        //体力实例
        public int _oppos;
        public int Oppos
        {
            get { return _oppos; }
            set {
                _oppos = value;

                // The end tips appear only once every day has been unlocked and stamina is at or
                // below zero. While locked days remain, stamina can still be gained through
                // AddDays.
                if(!HasDays() && _oppos <= 0)
                {
                    //do day 8
                    BuildingController building = PoolManager.Instance.buildingControllers.Find(o => o.building.buildingKey == BuildingNameType.ZIZHAI);
                    if (building != null)
                        building.ShowTips(TipsType.End);
                }

                // Runs on every stamina write, after the end check, including the write made
                // inside AddDays.
                DataManager.Instance.CheckThingHappened();
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_OPPO, this);
            }   
        }
        public bool isInDay8 = false;
        //资源数值
        public int _propA;
        public int PropA
        {
            get => _propA;
            set {
                // Clamped to 99 from above only; negative values are stored as given. PropB,
                // PropC, Knowledge and Exp apply the same cap.
                _propA = value > 99 ? 99 : value;
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_PROP, this, new PassResourceType(ResourceType.Prop_A));
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.PropChange);
            }
        }
        public int _propB;
        public int PropB
        {
            get => _propB;
            set {
                _propB = value > 99 ? 99 : value;
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.PropChange);
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_PROP, this, new PassResourceType(ResourceType.Prop_B));
            }
        }
        public int _propC;
        public int PropC
        {
            get => _propC;
            set {
                _propC = value > 99 ? 99 : value;
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.PropChange); 
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_PROP, this, new PassResourceType(ResourceType.Prop_C));
            }
		}
        
        public int _kowledge;
        public int Knowledge
        {
            get => _kowledge;
            set {
                _kowledge = value > 99 ? 99 : value;
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_PROP, this, new PassResourceType(ResourceType.KNOWLEDGE));
            }
        }
        public int _exp;
        public int Exp
        {
            get => _exp;
            set{
                _exp = value > 99 ? 99 : value;
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_PROP, this, new PassResourceType(ResourceType.EXP));
            }
        }
        public bool isPropOneAppear = false;
        public bool isPropTwoAppear = false;

        //day值相关

        public List<double> consumeLightList;
        public int currentConsumeIndex = 0;

        public bool HasDays()
        {
            // currentConsumeIndex counts unlocked days, so this stays true while consumeLightList
            // still has entries past it.
            return currentConsumeIndex < consumeLightList.Count;
        }
        public bool HasEnoughBuld()
        {
            // Indexes consumeLightList directly, so callers need HasDays() to be true first. The
            // cost counts as met when coins equal it exactly.
            if(consumeLightList[currentConsumeIndex] <= Instance.Coins)
            {
                return true;
            }
            return false;
        }

        public double CurrentDayConsume()
        {
            // Returns -1 when no day is left, so callers must tell that value apart from a real
            // cost.
            if (HasDays())
            {
                return consumeLightList[currentConsumeIndex];
            }
            print("error! get not exist days");
            return -1;
        }

        //do the consume here, from coins, the action complete in days.
        public void AddDays()
        {
            // Affordability is not checked here; callers pair this with HasEnoughBuld. The index
            // advances before stamina is added, so the Oppos setter's HasDays check already sees
            // this day as unlocked.
            Coins -= consumeLightList[currentConsumeIndex];
            currentConsumeIndex++;
            Oppos += 3;
        }

        public int currentMagicUseNum = 1;

        //章节目标相关


        public int _cashTotalGet;
        public double _coinsTotalGet;
        public List<string> magicActiveList;
        public int _workTimes;
        public int _trainingTimes;
        public int _magicResolveTimes;
        public int CashTotalGet
        {
            get => _cashTotalGet;
            set => _cashTotalGet = value;
        }

        public double CoinsTotalGet
        {
            get => _coinsTotalGet;
            set => _coinsTotalGet = value;
        }
        public int WorkTimes
        {
            get => _workTimes;
            set {
                _workTimes = value;
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.Work);
            }
        }
        public int TrainingTimes
        {
            get => _trainingTimes;
            set {
                _trainingTimes = value;
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.Training);
            }
        }
        public int MagicResolveTimes
        {
            get => _magicResolveTimes;
            set {
                _magicResolveTimes = value;
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.ResolveProblem);
            }
        }

        public int GetUnusedTime()
        {
            // Stamina in hand plus 3 for each still-locked day, matching what AddDays grants per
            // day. With Oppos 5, four days and index 1: 5 + 3 * 3 = 14.
            return Oppos + (consumeLightList.Count - currentConsumeIndex) * 3;
        }

        public int GetLockedDays()
        {
            return consumeLightList.Count - currentConsumeIndex;
        }


        public Dictionary<string, bool> lookDialogueDic;

        private void Awake()
        {
            // Keeps the first instance; any later GameManager destroys its whole GameObject.
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        void Start()
        {
            //每个人物对应的好感数量
            Application.runInBackground = true;
            // Each chapter label maps to two character keys, and CheckGoods marks the goal met
            // when either one reaches the required heart count. Love, Work and Magic are the only
            // keys, so no other ChapTarget value can be looked up here.
            chapTargetListDic = new Dictionary<ChapTarget, List<string>>
            {
                { ChapTarget.Love, new List<string>{ "ex","girl1" } },
                { ChapTarget.Magic, new List<string>{ "nephew", "chickenMan" } },
                { ChapTarget.Work, new List<string>{ "friend1", "sister" } },
            };
        }

        /// <summary>
        /// Full new-game reset. Starting cash and PropA to PropC come from achievement adjustments
        /// applied to zero. Every assignment goes through its setter, so each field fires its
        /// notification.
        /// </summary>
        public void Init()
        {
            //基础资源初始化
            Coins = 0d;
            CoinsPerClick = 1;
            CoinsPerSecond = 0;
            CoinsTotalPerSecond = 0;
            CoinsTotalPerClick = 0;
            gainRate = 1.0f;

            isInBuff = false;
            isOfferBuffAds = true;
            buffStartTime = DateTime.MaxValue;

            Cash =(int)AchievementManager.Instance.GetRealData(0, AchievementEffectType.InitialCash);
            isCashAppear = false;

            // Starting stamina for a new game; LevelManager.LoadLevel later overwrites it with the
            // level's initOppo.
            Oppos = 21;
            
            PropA = (int)AchievementManager.Instance.GetRealData(0, AchievementEffectType.InitialPropA);
            PropB = (int)AchievementManager.Instance.GetRealData(0, AchievementEffectType.InitialPropB);
            PropC = (int)AchievementManager.Instance.GetRealData(0, AchievementEffectType.InitialPropC);
            Exp = 0;
            Knowledge = 0;
            isPropOneAppear = false;
            isPropTwoAppear = false;
            currentMagicUseNum = 1;

            currentConsumeIndex = 0;

            hasGot = false;
            chapTarget = ChapTarget.None;
        }

        /// <summary>
        /// Per-level reset run on LEVEL_START. Coin rates, magic use count, day index, delayed
        /// events and the buff flag return to their start values. Cash, props, stamina, gainRate
        /// and guide state carry over.
        /// </summary>
        public void LevelReset()
        {
            //基础资源初始化
            Coins = 0d;
            CoinsPerClick = 1;
            CoinsPerSecond = 0;
            CoinsTotalPerSecond = 0;
            CoinsTotalPerClick = 0;

            currentMagicUseNum = 1;

            DataManager.Instance.delayThingsDic.Clear();
            isInDay8 = false;

            isInBuff = false;

            currentConsumeIndex = 0;

            // Runs last, so the chapter-target notification reflects the level state already set.
            UpdateChapTargetEnterNewLevel(); //章节目标更改以下
        }

        public void AddListeners()
        {
            // Calls RemoveEvent on each type before registering this listener, so that GAME_START
            // and GAME_END reach OnEvent.
            EventManager.Instance.RemoveEvent(EVENT_TYPE.GAME_START);
            EventManager.Instance.AddListener(EVENT_TYPE.GAME_START, this);
            EventManager.Instance.RemoveEvent(EVENT_TYPE.GAME_END);
            EventManager.Instance.AddListener(EVENT_TYPE.GAME_END, this);
        }

        //返回一定数量的获取总价
        public double GetTotalCoins()
        {
            // These totals grow only in IncreaseCoinsByPerClick and IncreaseCoinsByPerSecond, and
            // Init and LevelReset zero them.
            return CoinsTotalPerClick + CoinsTotalPerSecond;
        }

        public void IncreaseCoinsByPerSecond()
        {
            // Adds one second's worth of income and keeps a running total beside Coins, then posts
            // SECOND_BUILD_ANIM.
            Coins += CoinsPerSecond;
            CoinsTotalPerSecond += CoinsPerSecond;
            EventManager.Instance.PostNotification(EVENT_TYPE.SECOND_BUILD_ANIM, this);
        }

        // 点击增加的金币根据每秒增加的现金总和增加
        public void IncreaseCoinsByPerClick()
        {
            // CoinsPerClick is recomputed through achievement data on each read, so both lines add
            // the same adjusted value.
            Coins += CoinsPerClick;//变量+固定修正值 
            CoinsTotalPerClick += CoinsPerClick;
        }

        public void IncreaseCoinsOfPerClick()
        {
        }

        //每秒增加修正值=（每一建筑+建筑加成）*建筑数量
        public void UpdateCoinsPerSecond()
        {
            // Rebuilt from zero on each call, with only AutoGain buildings above level zero
            // contributing. The click value is refreshed afterwards because it depends on the new
            // CoinsPerSecond.
            CoinsPerSecond = 0;
            foreach (var item in DataManager.Instance.buildingList)
            {
                if (item.buildingLevel > 0 && item.buildingType == BuildingType.AutoGain)
                {
                    CoinsPerSecond += item.GetCurrentGainPerSecond();
                }
            }
            UpdatePerClickValue();
        }

        /// <summary>
        /// Inclusive check: holding exactly value passes. CheckOppo and CheckCash follow the same
        /// rule.
        /// </summary>
        public bool CheckCoin(int value)
        {
            if (Coins >= value)
            {
                return true;
            }
            return false;
        }

        public bool CheckOppo(int value)
        {
            if (Oppos >= value)
            {
                return true;
            }
            return false;
        }

        public bool CheckCash(int value)
        {
            if (Cash >= value)
            {
                return true;
            }
            return false;
        }

        public void HideAllChildren(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reuses the child at index if one exists; otherwise it instantiates prefab under parent.
        /// A new object is appended last, so indexes should be requested in ascending order to line
        /// up: with two children, index 2 creates the third. The result is always activated.
        /// </summary>
        public GameObject GetChild(Transform parent, int index, UnityEngine.Object prefab)
        {
            GameObject go;
            if (index < parent.childCount)
            {
                go = parent.GetChild(index).gameObject;
            }
            else
            {
                go =  Instantiate(prefab, parent, false) as GameObject;
            }
            go.SetActive(true);
            return go;
        }

        //魔法消耗灯泡

        public void MagicConsume()
        {
            Coins -= GetCurrentMagicConsume();
        }
        public double GetCurrentMagicConsume()
        {
            // levels is indexed by position with CurrentLevel, while LevelManager.LoadLevel
            // matches levels by their id field.
            Level curLevel = DataManager.Instance.basicConfigure.levels[LevelManager.Instance.CurrentLevel];
            // Cost grows geometrically with the use count, which starts at 1, so the first cast
            // already includes one factor of the rate. With 10 and 1.5 the cost is 15, then 22.5
            // after AddMagicUseNum.
            return curLevel.magicConsumeLight * Math.Pow(curLevel.magicConsumeRate, currentMagicUseNum);
        }

        public void AddMagicUseNum()
        {
            currentMagicUseNum++;
        }
        public void UpdatePerClickValue()
        {
            // Every building's level counts here, whatever its type and whether or not it produces
            // per second.
            int totalLevel = 0;
            foreach (var item in DataManager.Instance.buildingList)
            {
                totalLevel += item.buildingLevel;
            }
            // With levels summing to 5, buildingLevelRate 0.5, CoinsPerSecond 10, curProfitRate
            // 0.1 and additionalRate 1, the base is 2.5 + 1 + 1 = 4.5. The getter then applies the
            // achievement and gainRate adjustments on top.
            CoinsPerClick = totalLevel * DataManager.Instance.basicConfigure.buildingLevelRate +
                  CoinsPerSecond * DataManager.Instance.basicConfigure.curProfitRate + DataManager.Instance.basicConfigure.additionalRate;

        }

        /// <summary>
        /// Last variant number played for each animation type; 0 means none has played yet.
        /// </summary>
        private Dictionary<string, int> animationRecordDic = new Dictionary<string, int>();

        //animationCount每个动作的动画数量
        //isRandom 是否随机（不能连续播放）
        public string GetAnimationName(string animationType, int animationCount = 1, bool isRandom = false)
        {
            string result = "";
            if (!animationRecordDic.ContainsKey(animationType))
            {
                animationRecordDic.Add(animationType, 0);
            }
            int lastPlayNum = animationRecordDic[animationType];
            // Random mode picks any variant other than the previous one (a single variant repeats);
            // sequential mode cycles 1..animationCount. With "idle" and three variants in sequence
            // the names are "idle", "idle2", "idle3", then "idle" again.
            if (isRandom)
            {
                if (lastPlayNum == 0)
                {
                    lastPlayNum = UnityEngine.Random.Range(1, animationCount + 1);
                }
                else
                {
                    List<int> availableList = new List<int>();
                    for (int i = 1; i <= animationCount; i++)
                    {
                        availableList.Add(i);
                    }
                    if (availableList.Count > 1)
                    {
                        availableList.Remove(lastPlayNum);
                    }
                    lastPlayNum = availableList[UnityEngine.Random.Range(0, availableList.Count)];
                }
            }
            else
            {
                lastPlayNum++;
                if (lastPlayNum > animationCount)
                {
                    lastPlayNum = 1;
                }
            }
            animationRecordDic[animationType] = lastPlayNum;
            // Variant 1 uses the bare type name; the others append their number.
            if (lastPlayNum == 1)
            {
                result = animationType;
            }
            else
            {
                result = animationType + lastPlayNum.ToString();
            }
            return result;
        }
        //播放动画
        public void PlayAnimation(Spine.Unity.SkeletonAnimation skeletonAnimation, string animationName, bool isLoop = false)
        {
            // Uses track 0, replacing whatever is playing on it.
            skeletonAnimation.state.SetAnimation(0, animationName, isLoop);
        }

        public bool CheckGuide()
        {
            // The guide runs only in level 0, and only until isGuideEnd is set.
            if(LevelManager.Instance.CurrentLevel == 0 && !isGuideEnd)
            {
                //进入引导状态
                return true;
            }
            return false;
        }

        public bool isGuideEnd = false;
        public int guideId = 0;

        //章节目标
        public ChapTarget chapTarget;
        public bool hasGot;
        Dictionary<ChapTarget, List<string>> chapTargetListDic;
        public KeyValuePair<bool, string> endingAchPair;
        // 设置章节目标用
        public void SetTarget(ChapTarget _chapTarget)
        {
            print("in set target ");
            chapTarget = _chapTarget;
            // A newly chosen target always starts unmet.
            hasGot = false;
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_CHAP_TARGET, this);
        }
        // 检查章节目标
        public void UpdateTargetFinished()
        {
            // ChapTarget.None and any other value skip the check but still post the update.
            switch (chapTarget)
            {
                case ChapTarget.Love:
                case ChapTarget.Work:
                case ChapTarget.Magic:
                    CheckGoods(chapTargetListDic[chapTarget]);
                    break;
            }
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_CHAP_TARGET, this);
        }
        public void CheckGoods(List<string> inPeopleKeyList)
        {
            int curLevel = LevelManager.Instance.CurrentLevel;
            foreach (string peopleKey in inPeopleKeyList)
            {
                // The bar is the current level number, so in level 3 a character needs at least 3
                // hearts. The first match stops the loop, and hasGot is never cleared here.
                if (DataManager.Instance.GetPeopleHeartNum(peopleKey) >= curLevel)
                {
                    hasGot = true;
                    EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("章节目标完成！"));
                    return;
                }
            }
        }

        //获得目前目标的字符串
        public string GetTargetText()
        {
            // Needs chapTarget to be one of the three labels, since it reads both keys of that
            // entry.
            return $"章节目标： {DataManager.Instance.GetPeopleImage(chapTargetListDic[chapTarget][0])}  或  {DataManager.Instance.GetPeopleImage(chapTargetListDic[chapTarget][1])}  达到 <b>{ LevelManager.Instance.CurrentLevel }</b> 好感";
        }
        public void UpdateChapTargetEnterNewLevel()
        {
            // Levels up to 4 keep the chosen target but re-check it from unmet. Above 4 the target
            // is cleared, so a new one must be set.
            if(LevelManager.Instance.CurrentLevel <= 4)
            {
                //判断达成与否
                hasGot = false;
            }
            else
            {
                //需要选择
                hasGot = false;
                chapTarget = ChapTarget.None;
            }
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_CHAP_TARGET, this);
        }
        public bool CheckTargetSetting()
        {
            // True only in level 1 while no target is set, signalling that one still has to be
            // chosen.
            if(LevelManager.Instance.CurrentLevel == 1 && chapTarget == ChapTarget.None)
            {
                return true;
            }
            return false;
        }

        //游戏事件
        //接受所有事件
        public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            switch (eventType)
            {
                // GAME_START is forwarded as LEVEL_START, which LevelManager turns into LevelReset
                // and LoadLevel; GAME_END only logs.
                case EVENT_TYPE.GAME_START:
                    Debug.Log("游戏开始");
                    EventManager.Instance.PostNotification(EVENT_TYPE.LEVEL_START, this);
                    break;
                case EVENT_TYPE.GAME_END:
                    Debug.Log("游戏结束");
                    break;
                default:
                    break;
            }
        }


    }
}

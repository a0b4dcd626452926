/*
 * Loads the game's ScriptableObject data from Resources into runtime copies. It answers key-based
 * lookups and applies state changes on them for random events, courses, people, shop items, magic,
 * buildings and achievements. Every load clones each asset, so changes during play alter the
 * copies and not the assets. InitData must run before event, course, people, product or magic
 * calls, LoadBuildings before building calls, and InitAchievementData before achievement calls.
 * Random events reach building controllers through TriggerRandomThing, either directly or after a
 * countdown in delayThingsDic that CheckThingHappened lowers by one per call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using elmeria;
using System;
using System.Linq;

namespace ZalviRix
{
public class DataManager : MonoBehaviour
{
    private static DataManager instance;
    public static DataManager Instance
    {
        get { return instance; }
        set { }
    }

    
    //全部数据
    public List<RandomThingSO> randomThingsList;
    public List<CourseSO> courses;
    public List<GpMissionSO> currentMissionList;
    public List<PeopleSO> peopleList;
    public List<ProductSO> productList;
    public List<MagicSO> allMagicList;
    public List<BuildingSO> buildingList;
    public List<AchievementSO> achievementList;

   /// <summary>
   /// Maps a random-event key to the number of CheckThingHappened calls left before that event
   /// triggers.
   /// </summary>
   public Dictionary<string, int> delayThingsDic;//存储后续触发time
   /// <summary>
   /// Keys of randomThingsList in load order, rebuilt by InitData.
   /// </summary>
   public List<string> rtKeyList;
    
    public ConfigureSO basicConfigure;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    //初始化游戏数据
    public void InitData()
    {
        //载入所有随机事件
        randomThingsList = LoadSOs<RandomThingSO>("Data/RandomThings");
        // InitData rebuilds every list it loads and creates a new delayThingsDic at its end, so
        // calling it again drops all pending delayed events.
        rtKeyList = new List<string>();

        foreach (var item in randomThingsList)
        {
            rtKeyList.Add(item.randomThingKey);
        }

        //初始化option中信息
        randomThingsList.ForEach(x => 
        x.options.ForEach(y =>
        y.InitOption()));

        //载入课程
         courses = LoadSOs<CourseSO>("Data/Courses");

        //载入人物
        peopleList = LoadSOs<PeopleSO>("Data/People");

        //载入商品
        productList = LoadSOs<ProductSO>("Data/Products");

        //载入魔法
        allMagicList = LoadSOs<MagicSO>("Data/Magics");

        //建筑暂时在loadBuilding加载

        //delay事件
        delayThingsDic = new Dictionary<string, int>();
    }

    //载入成就
    public void InitAchievementData()
    {
        //载入成就
        achievementList = LoadSOs<AchievementSO>("Data/Acievements");
    }

    //载入SO
    public List<T> LoadSOs<T>(string path) where T : SOBase
    {
        // Loads every asset in the folder and copies each one into a fresh instance through
        // UpdateSelf, so writes to the returned objects leave the assets unchanged. A folder with
        // no assets yields an empty list.
        var originDatas = Resources.LoadAll<T>(path);
        var runtimeDatas = new List<T>();

        foreach (var oriData in originDatas)
        {
            var runData = ScriptableObject.CreateInstance<T>();
            runData.UpdateSelf(oriData);
            runtimeDatas.Add(runData);
        }

        return runtimeDatas;
    }

    //根据数据号载入建筑数据
    //每章载入建筑
    public void LoadBuildings(int levelId)
    {
        // Reads only one chapter's folder; for example, levelId 2 reads "Data/Buildings/Chapter2".
        var originDatas = Resources.LoadAll<BuildingSO>("Data/Buildings/Chapter"+levelId.ToString());

        // The previous chapter's buildings are dropped first; buildingList must already exist,
        // since this method only clears and refills it.
        buildingList.Clear();

        foreach (var oriData in originDatas)
        {
            var runData = ScriptableObject.CreateInstance<BuildingSO>();
            runData.UpdateSelf(oriData);
            buildingList.Add(runData);
        }
    }

    //查找建筑 
    public BuildingSO FindTargetBuildingFromKey(BuildingNameType inType)
    {
        // Returns null when the current chapter's buildings have no entry with this key.
        return buildingList.Find(x => x.buildingKey == inType);
    }

    //激活第一个建筑
    public void DealFirstBuilding()
    {
        //1. 激活自宅
        var zzBuilding = buildingList.Find(o => o.buildingKey == BuildingNameType.ZIZHAI);

        // The home building names the first building to recommend through unlockNameType. That
        // building is offered only while it is still Not_Unlocked and its current cost is within the
        // player's coins. Otherwise nothing changes, so the method can simply be called again
        // later.
        if (zzBuilding != null)
        {
            //激活自宅的下一个建筑
            var firstBuilding = buildingList.Find(o => o.buildingKey == zzBuilding.unlockNameType);

            if (firstBuilding != null)
            {
                if (firstBuilding.buildingState == BuildingState.Not_Unlocked)
                {
                    if (firstBuilding.GetCurrentCost() <= GameManager.Instance.Coins)
                    { 
                        //触发自宅的推荐
                        firstBuilding.buildingState = BuildingState.Wait_Unlocked;

                        //加载第一个按钮
                        PoolManager.Instance.GetBuildingCtrlByKey(firstBuilding.buildingKey).SetWaitUnlockedState();

                        //加载一次问号
                        PoolManager.Instance.GetBuildingCtrlByKey(zzBuilding.buildingKey).SetRTTips();

                        // Guide step 1 starts only when GameManager's guide check passes.
                        if (GameManager.Instance.CheckGuide())
                        {
                            GameManager.Instance.guideId = 1;
                            EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(1));
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("未找到自宅建筑");
        }
    }

    #region 随机事件
    //通过建筑查找随机事件
    public List<RandomThingSO> GetTargetRandomThing(BuildingNameType targetBuilding,int levelId)
    {
        if (targetBuilding == BuildingNameType.NONE)
        {
            Debug.LogError("target building is NONE!");
            return new List<RandomThingSO> ();
        }
        //chapter修改，因升级建筑特效需求
        if (levelId == 0)
        {
            //防止非同章建筑触发卡死，因为chpType可能为数值0(default)，但建筑章节不会主动为0
            levelId = -1;
        }
        // Keeps this building's events for this chapter, then drops those that are neither
        // autoAddBuilding nor in the Show or Show_Detail state. For example, an event with
        // autoAddBuilding false whose state is End is excluded.
        return randomThingsList.FindAll(x => x.targetBuilding == targetBuilding && x.chapType == (ChapType)levelId).
            FindAll(x => (x.autoAddBuilding || !x.autoAddBuilding && (x.currentRTType == CurrentRTType.Show_Detail || x.currentRTType == CurrentRTType.Show))).ToList();
    }

    //修改随机事件为已发生(会通知UI)
    public void TriggerRandomThing(string rtKey, bool addFirst = true)
    {
        var tmpThing = GetRandomthingByKey(rtKey);

        // The controller is matched on the event's targetBuilding; the event itself comes from the
        // key lookup above.
        var tmpBuilding = PoolManager.Instance.buildingControllers.Find(x => x.building.buildingKey == tmpThing.targetBuilding);

        // When no building controller carries the event's building, nothing is shown, notified or
        // saved.
        if (tmpBuilding != null)
        {
            // Keeps an event from being listed twice on one building.
            if (tmpBuilding.rtList.Contains(tmpThing))
            {
                Debug.Log(tmpBuilding.building.buildingName + "已有随机事件" + tmpThing.randomThingKey);
                return;
            }

            print(string.Format("加载随机事件 {0}", tmpBuilding.building.buildingName));
            // addFirst puts the event at the front of the building's list, otherwise at the end;
            // both paths mark it Show.
            if (addFirst)
            {
                tmpThing.currentRTType = CurrentRTType.Show;
                tmpBuilding.rtList.Insert(0, tmpThing);
            }
            else
            {
                tmpThing.currentRTType = CurrentRTType.Show;
                tmpBuilding.rtList.Add(tmpThing);
            }

            // After the list changes, the player is told the building's name, the building's tip
            // marker is refreshed and the event is saved.
            EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString(string.Format("事件解锁！发生在 {0} 。", Instance.FindTargetBuildingFromKey(tmpThing.targetBuilding).buildingName)));
            tmpBuilding.SetRTTips();
            SaveManager.Instance.SaveRT(tmpThing);
        }  
    }

    //检测延时事件是否生效
    public void AddDelayRandomThing(string rtKey, int inNum)
    {
        // Dictionary.Add throws if the key is already pending, so a key can have only one
        // countdown at a time.
        delayThingsDic.Add(rtKey, inNum);
    }
    public void CheckThingHappened()
    {
        if (delayThingsDic == null)
        {
            delayThingsDic = new Dictionary<string, int>();
        }

        //这里转一次list避免字典在foreach时修改
        var tmpList = delayThingsDic.Keys.ToList();

        // Each call lowers every pending count by one. For example, a key added with 2 goes to 1
        // on the first call, then triggers and is removed on the second. A count added as 0 or
        // less triggers on the next call.
        for (int i = 0; i < tmpList.Count; i++)
        {
            //修改次数
            string key = tmpList[i];
            delayThingsDic[key] -= 1;

            if (delayThingsDic[key] <= 0)
            {
                //激活delay的事件
                TriggerRandomThing(key);
                // Removing entries is valid here only because the loop walks the copied key list
                // rather than the dictionary itself.
                delayThingsDic.Remove(key);
            }
        }
    }

    //通过scriptableobject去查找, 加速
    public RandomThingSO GetRandomthingByKey(string rtKey)
    {
        // Null or empty keys and unknown keys both log an error and return null.
        if (rtKey == "" || rtKey == null)
        {
            Debug.LogError("randomthing key is null, please check...");
            return null;
        }
             
        else if (randomThingsList.Find(x => x.randomThingKey == rtKey) == null)
        {
            Debug.LogError(string.Format("can not find current key randomthing : {0}", rtKey));
            return null;
        }
        return randomThingsList.Find(x => x.randomThingKey == rtKey);
    }
    #endregion


    #region 课程
    //触发课程学习
    public void ActiveCourse(string courseKey)
    {
        // Unknown course keys are ignored without any message.
        if (courses.Find(x => x.courseKey == courseKey) != null)
        {
            print("找到对应课程");
            courses.Find(x => x.courseKey == courseKey).isActive = true;
        }
    }

    //判断玩家是否有任何课程
    public bool UserHaveCourse()
    {
        // True as soon as any one course is active.
        if (courses.Find(x => x.isActive == true) != null)
        {
            return true;
        }
        return false;
    }

    //课程name获取
    public string GetCourseName(string courseKey)
    {
        var tmpCourse = courses.Find(x => x.courseKey == courseKey);
        if (tmpCourse != null)
        {
            return tmpCourse.courseName;
        }
        // An unknown key returns a fixed placeholder text instead of null.
        return "无此课程";
    }

    public CourseSO GetCourseByKey(string courseKey)
    {
        return courses.Find(x => x.courseKey == courseKey);
    }
    #endregion

    #region 魔法
    public bool UserhaveMagic()
    {
        if (allMagicList.Find(x => x.IsActive) != null)
        {
            return true;
        }
        return false;
    }
    //查询已经激活的魔法
    public List<MagicSO> GetAllLearnedMagic()
    {
        return allMagicList.FindAll(x => x.IsActive);
    }

    public bool HasLearnedMagic(string magicKey)
    {
        // An unknown key logs an error and reports the magic as not learned.
        if (allMagicList.Find(x => x.magicKey == magicKey) == null)
        {
            Debug.LogError("没有该魔法, key错误");
            return false;
        }
        return allMagicList.Find(x => x.magicKey == magicKey).IsActive;
    }


    public MagicSO GetMagicByKey(string magicKey)
    {
        return allMagicList.Find(x => x.magicKey == magicKey);
    }
    public string GetMagicName(string magictKey)
    {
        var tmpMagic = allMagicList.Find(x => x.magicKey == magictKey);
        if (tmpMagic != null)
            return tmpMagic.magicName;
        return "无此魔法";
    }
    public void LearnedMagic(string magicKey)
    {
        print(magicKey);
        print(GetMagicByKey(magicKey).magicName);
        // Marks the magic learned; the key must name a loaded magic.
        GetMagicByKey(magicKey).IsActive = true;
    }
    #endregion
    #region 商品
    public ProductSO GetProductByKey(string productKey)
    {
        return productList.Find(x => x.productKey == productKey);
    }
    public string GetProductName(string productKey)
    {
        var tmpProduct = productList.Find(x => x.productKey == productKey);

        if (tmpProduct != null)
            return tmpProduct.productName;
        return "无此商品";
    }
    public bool UserHaveProduct()
    {
        // Only HAS_BUY counts, so consumed items do not make this true.
        if (productList.Find(x => x.ProductState == ProductState.HAS_BUY) != null)
        {
            return true;
        }
        return false;
    }
    //查询目标building的商品
    public List<ProductSO> GetTargetProduct(BuildingNameType targetBuilding,int levelId)
    {
        if (targetBuilding == BuildingNameType.NONE)
        {
            Debug.LogError("target building is NONE!");
            return new List<ProductSO>();
        }
        //章节隔离，因为章节有守恒，所以过去章节的book必清掉
        var tempList = productList.FindAll(x => x.targetBuilding == targetBuilding && x.showChapType == (ChapType)levelId).ToList();
        //如果上一章节聊天结束，返回本章的书
        RandomThingSO levelTwo = null;
        RandomThingSO levelThree = null;
        RandomThingSO levelFour = null;
        ProductSO pdLvelTwo = null;
        ProductSO pdLvelThree = null;
        ProductSO pdLvelFor = null;
        // Besides the items listed for this chapter, chapters 2, 3 and 4 may each add one fixed
        // item (P_1, P_2 or P_3) at this building, once the matching chickenMan_N_1 event has
        // reached End. For example, levelId 3 with chickenMan_3_1 ended and P_2 at this building
        // appends P_2. Any other chapter gets only the filtered list.
        switch (levelId)
        {
            case 2:
                levelTwo = randomThingsList.Find(o => o.randomThingKey == "chickenMan_2_1" && o.currentRTType == CurrentRTType.End);
                pdLvelTwo = productList.Find(o => o.productKey == "P_1" && o.targetBuilding == targetBuilding);
                break;
            case 3:
                levelThree = randomThingsList.Find(o => o.randomThingKey == "chickenMan_3_1" && o.currentRTType == CurrentRTType.End);
                pdLvelThree = productList.Find(o => o.productKey == "P_2" && o.targetBuilding == targetBuilding);
                break;
            case 4:
                levelFour = randomThingsList.Find(o => o.randomThingKey == "chickenMan_4_1" && o.currentRTType == CurrentRTType.End);
                pdLvelFor = productList.Find(o => o.productKey == "P_3" && o.targetBuilding == targetBuilding);
                break;
        }

        if (pdLvelTwo != null && levelTwo != null)
        {
            tempList.Add(pdLvelTwo);
        }
        if(pdLvelThree != null && levelThree != null)
        {
            tempList.Add(pdLvelThree);
        }
        if(pdLvelFor != null && levelFour != null)
        {
            tempList.Add(pdLvelFor);
        }
        return tempList;
    }
    //查询低章节的书
    public List<ProductSO> GetLowerChapterBook(BuildingNameType targetBuilding, int levelId)
    {
        //章节隔离
        return productList.FindAll(x => x.targetBuilding == targetBuilding && x.isBook == true && (int)x.showChapType < levelId && x.ProductState == ProductState.NOT_BUY).ToList();
    }

    //判断商品是否拥有
    public bool HasProdcut(string productKey)
    {
        // An unknown key logs an error and returns false; an item in HAS_CONSUME also returns
        // false.
        if (productList.Find(x => x.productKey == productKey) == null)
        {
            Debug.LogError("没有该商品");
            return false;
        }
        return productList.Find(x => x.productKey == productKey).ProductState == ProductState.HAS_BUY;
    }

    //消费商品
    public void CostProduct(string productKey)
    {
        // Moves the item to HAS_CONSUME, after which HasProdcut and UserHaveProduct no longer
        // count it.
        productList.Find(o => o.productKey == productKey).ProductState = ProductState.HAS_CONSUME;
    }
    #endregion


    #region 人物

    //根据building取人物
    public List<PeopleSO> GetTargetPeople(BuildingNameType targetBuilding)
    {
        if (targetBuilding == BuildingNameType.NONE)
        {
            Debug.LogError("target building is NONE!");
            return new List<PeopleSO>();
        }
        return peopleList.FindAll(x => x.targetBuilding == targetBuilding).ToList();
    }

    //人物名字获取
    public string GetPeopleName(string poepleKey)
    {
        var tmpPeople = peopleList.Find(x => x.peopleKey == poepleKey);
        if (tmpPeople != null)
        {
            return tmpPeople.peopleName;
        }
        return "无此人";
    }

    public string GetPeopleImage(string poepleKey)
    {
        // A fixed mapping from a few people keys to a rich-text sprite tag. Any other key, even
        // one present in peopleList, gets the placeholder text.
        switch (poepleKey)
        {
            case "ex":
                return "<sprite=33>";
            case "girl1":
                return "<sprite=34>";
            case "sister":
                return "<sprite=35>";
            case "friend1":
                return "<sprite=36>";
            case "nephew":
                return "<sprite=37>";
            case "chickenMan":
                return "<sprite=38>";
            default:
                return "无此人";
        }
    }

    public PeopleSO GetPeopleByKey(string peopleKey)
    {
        return peopleList.Find(x => x.peopleKey == peopleKey);
    }

    //人物句数获取
    public int GetPeopleHeartNum(string peopleKey)
    {
        // The key must name a loaded person.
        return GetPeopleByKey(peopleKey).GoodNum;
    }
    //增加人物句数
    public void AddPeopleHeart(string peopleKey)
    {
        var tmpPeople = GetPeopleByKey(peopleKey);
        // The new count (for example 3 after 2) is the value each goodEvents entry checks below;
        // the first increase also marks the person active.
        tmpPeople.GoodNum += 1;
        if (!tmpPeople.isActive)
        {
            tmpPeople.isActive = true;
        }
        
        //满足热度, 触发随机事件
        if (tmpPeople.goodEvents != null)
        {
            if (tmpPeople.goodEvents.Count > 0)
                tmpPeople.goodEvents.ForEach(x => x.CheckIfHappenSomething(tmpPeople.GoodNum));
        }
    }

    //判断人物有没有被谈过
    public bool PeopleHasHeart(PeopleSO inPeople)
    {
        if (inPeople.GoodNum > 0)
        {
            return true;
        }
        return false;
    }

    //判断人物列表有没有被谈过
    public bool PeopleListHasHeart(List<PeopleSO> inPeopleList)
    {
        // An empty list returns false.
        foreach (var item in inPeopleList)
        {
            if (PeopleHasHeart(item))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 成就
    public AchievementSO FindAdvancedAchievement(AchievementType achievementType)
    {
        var list = achievementList.FindAll(o => o.achievementType == achievementType);

        AchievementSO advancedAchievement = null;
        // The next achievement of a type is the inactive one with the lowest achievementDegree. If
        // all are active, the highest degree is returned instead. For example, degrees 1, 2 and 3
        // with 1 active give 2, and with all active give 3. Ties keep the earlier item, since both
        // comparisons are strict.
        if (list != null && list.Count > 0)
        {
            //找到没有激活的
            foreach (var item in list)
            {
                if (!item.IsActive)
                {
                    if (advancedAchievement == null)
                    {
                        advancedAchievement = item;
                    }
                    else if (item.achievementDegree < advancedAchievement.achievementDegree)
                    {
                        advancedAchievement = item;
                    }
                }
            }
            //找到最高的
            if (advancedAchievement == null)
            {
                foreach (var item in list)
                {
                    if (advancedAchievement == null)
                    {
                        advancedAchievement = item;
                    }
                    else if (item.achievementDegree > advancedAchievement.achievementDegree)
                    {
                        advancedAchievement = item;
                    }
                }
            }
        }
        else
        {
            // An unknown type logs an error and returns null.
            Debug.LogError("未找到" + achievementType.ToString() + "类型的成就");
        }

        return advancedAchievement;
    }

    public int GetAchievementCountByType(AchievementType achievementType)
    {
        return achievementList.FindAll(o => o.achievementType == achievementType).Count;
    }

    public AchievementSO GetAchievementByKey(string key)
    {
        return achievementList.Find(o => o.achievementKey == key);
    }

    public void TriggerEnding(string endingAchKey)
    {
        // An empty or "Nothing" key records the "Nothing" ending and posts only the end info; any
        // other key also posts the achievement activation. The pair's flag is true in both
        // branches, and the basic save runs afterwards either way.
        if (endingAchKey != "" && endingAchKey != "Nothing")
        {
            GameManager.Instance.endingAchPair = new KeyValuePair<bool, string>(true, endingAchKey);
            EventManager.Instance.PostNotification(EVENT_TYPE.ACTIVE_ACHIEVEMENT, this, new PassString(endingAchKey));
            EventManager.Instance.PostNotification(EVENT_TYPE.INFO_WITH_END, this, new PassString(endingAchKey));
        }
        else
        {
            GameManager.Instance.endingAchPair = new KeyValuePair<bool, string>(true, "Nothing");
            Debug.Log("没触发任何结局");
            EventManager.Instance.PostNotification(EVENT_TYPE.INFO_WITH_END, this, new PassString("Nothing"));
        }
        SaveManager.Instance.SaveGameBasic();
    }
    #endregion
}
}

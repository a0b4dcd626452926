/*
 * Persists game state with Easy Save 3 in three files: GameSaved.es3 for the main game,
 * LevelSaved.es3 for a level snapshot and AchSaved.es3 for achievements. Every save writes into an
 * in-memory cached copy of the file and then calls StoreCachedFile to write it to disk. Every load
 * first calls CacheFile so that reads from the Cache location see the file's contents. Data is
 * taken from and written back to DataManager's lists and the SaveBasicSO/AchBasicSO objects, whose
 * update methods run before saving and whose load methods run after loading. Successful full saves
 * set a PlayerPrefs flag per file.
 */
using System.Collections.Generic;
using UnityEngine;
using elmeria;
using ES3Types;
using GameAnalyticsSDK;

namespace ZalviRix
{
    public class SaveManager : MonoBehaviour
    {
        private static SaveManager instance;      //单例
        public SaveBasicSO saveBasic;
        public AchBasicSO achBasic;

        private bool isFirst = true;
        private string savePath = "";

        public bool hasChange;
        public static SaveManager Instance
        {
            get { return instance; }
            set { }
        }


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
            /*
             * 储存路径
             * Windows： %userprofile%\AppData\LocalLow\<company name>\<product name>\
             * Android： /storage/emulated/0/Android/data/<packagename>/files
             * Mac： ~/Library/Application Support/unity.<company name>.<product name>/
             */
            savePath = Application.persistentDataPath;
            Debug.Log("游戏保存路径：" + savePath);
        }

        /// <summary>
        /// PlayerPrefs.GetInt returns 0 for a missing key, so only the first launch sees 0; it
        /// writes 1, so later launches set isFirst to false. Any other stored value leaves isFirst
        /// unchanged.
        /// </summary>
        void Start()
        {
            // 游戏第一次进入，只设置为首次，不存数据
            if (PlayerPrefs.GetInt("Init") == 0)
            {
                isFirst = true;
                PlayerPrefs.SetInt("Init", 1);
            }
            else if (PlayerPrefs.GetInt("Init") == 1)
            {
                isFirst = false;
            }
        }

        /// <summary>
        /// 存储游戏基本信息
        /// </summary>
        public void SaveGameBasic()
        {
            try
            {
                // UpdateSaveBasic runs first so the stored object holds current values. The file
                // is written to disk right away, separately from the later store in SaveGameByES3.
                ES3Settings setting = new ES3Settings("GameSaved.es3", ES3.Location.Cache);
                //先储存基础数据
                saveBasic.UpdateSaveBasic();
                ES3.Save<SaveBasicSO>("SaveBasic", saveBasic, setting);
                ES3.StoreCachedFile("GameSaved.es3");
            }
            catch (System.Exception e)
            {
                // The catch repeats the same save once. An exception from that second attempt is
                // not caught here and reaches the caller, which in SaveGameByES3 is its own catch.
                Debug.LogError("Baisc保存时手动捕获异常：" + e.Message);
                GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "基础存档保存：" + e.Message);
                //当发现文件错误时，重新生成文件
                ES3Settings setting = new ES3Settings("GameSaved.es3", ES3.Location.Cache);
                //先储存基础数据
                saveBasic.UpdateSaveBasic();
                ES3.Save<SaveBasicSO>("SaveBasic", saveBasic, setting);
                ES3.StoreCachedFile("GameSaved.es3");
            }
        }

        /// <summary>
        /// 存储RT(注意：在存储前先把当前所有RT都加载，当前关卡激活的也加载)
        /// </summary>
        public void SaveRT(RandomThingSO inrt)
        {
            // Each RT is stored under its own randomThingKey, and the file is written to disk on
            // every call, so saving n RTs writes the file n times.
            ES3Settings setting = new ES3Settings("GameSaved.es3", ES3.Location.Cache);
            //先储存RT
            ES3.Save<RandomThingSO>(inrt.randomThingKey, inrt, setting);
            ES3.StoreCachedFile("GameSaved.es3");
        }

        /// <summary>
        /// LoadInto copies the stored values into the existing object instead of returning a new
        /// one, reading from the Cache location of GameSaved.es3.
        /// </summary>
        public void LoadRT(string inRTKey, ref RandomThingSO inThing)
        {
            //将当前关卡中所有RT都赋值
            ES3.LoadInto<RandomThingSO>(inRTKey, inThing, new ES3Settings("GameSaved.es3", ES3.Location.Cache));
        }

        public List<RandomThingSO> LoadRTList(List<string> inRtKeyList, ES3Settings settings)
        {
            List<RandomThingSO> tmpList = new List<RandomThingSO>();
            for (int i = 0; i < inRtKeyList.Count; i++)
            {
                // A fresh RandomThingSO is created and filled for each key, so the result has one
                // entry per key in key order, and an empty key list yields an empty list. The keys
                // have to match the randomThingKey values used when saving.
                RandomThingSO randomThing = ScriptableObject.CreateInstance<RandomThingSO>();
                ES3.LoadInto<RandomThingSO>(inRtKeyList[i], randomThing, settings);
                tmpList.Add(randomThing);
            }
            return tmpList;
        }

        /// <summary>
        /// 保存游戏数据
        /// </summary>
        public void SaveGameByES3(bool saveRT = false)
        {
            try
            {
                ES3Settings setting = new ES3Settings("GameSaved.es3", ES3.Location.Cache);

                //先储存基础数据
                SaveGameBasic();
                if (saveRT)
                {
                    for (int i = 0; i < DataManager.Instance.randomThingsList.Count; i++)
                    {
                        SaveRT(DataManager.Instance.randomThingsList[i]);
                    }
                }


                ES3.Save<List<CourseSO>>("SaveCourse", DataManager.Instance.courses, setting);
                ES3.Save<List<PeopleSO>>("SavePeople", DataManager.Instance.peopleList, setting);
                ES3.Save<List<ProductSO>>("SaveProduct", DataManager.Instance.productList, setting);
                ES3.Save<List<MagicSO>>("SaveMagic", DataManager.Instance.allMagicList, setting);
                ES3.Save<List<BuildingSO>>("SaveBuilding", DataManager.Instance.buildingList, setting);

                // This second store writes the list entries added after SaveGameBasic's own store.
                // The GameSavedES3 flag is set only when every step above succeeded; failures are
                // logged and reported to GameAnalytics instead.
                ES3.StoreCachedFile("GameSaved.es3");
                PlayerPrefs.SetInt("GameSavedES3", 1);//设置有游戏存档
                Debug.Log("游戏保存成功");
            }
            catch (System.Exception e)
            {
                Debug.LogError("游戏存档保存失败：" + e.Message);
                GameAnalytics.NewErrorEvent(GAErrorSeverity.Error, "游戏存档保存：" + e.Message);
            }
        }

        /// <summary>
        /// CacheFile has to come before the Load calls, which read from the Cache location. Loaded
        /// values replace saveBasic and DataManager's lists outright, and LoadData runs only when
        /// the stored object is not null.
        /// </summary>
        public void LoadGameByES3()
        {
            //将存档文件缓存一份，文件小读写快
            ES3.CacheFile("GameSaved.es3");
            ES3Settings setting = new ES3Settings("GameSaved.es3", ES3.Location.Cache);
            saveBasic = ES3.Load<SaveBasicSO>("SaveBasic", setting);
            //读取存储游戏数据
            if (saveBasic != null)
            {
                saveBasic.LoadData();
            }

            DataManager.Instance.courses = ES3.Load<List<CourseSO>>("SaveCourse", setting);
            // RTs are looked up by the keys in DataManager.rtKeyList, not by the entries of the
            // list being replaced.
            DataManager.Instance.randomThingsList = LoadRTList(DataManager.Instance.rtKeyList, setting);
            DataManager.Instance.peopleList = ES3.Load<List<PeopleSO>>("SavePeople", setting);
            DataManager.Instance.productList = ES3.Load<List<ProductSO>>("SaveProduct", setting);
            DataManager.Instance.allMagicList = ES3.Load<List<MagicSO>>("SaveMagic", setting);
            DataManager.Instance.buildingList = ES3.Load<List<BuildingSO>>("SaveBuilding", setting);
            //读取存储游戏中内容
            Debug.Log("游戏加载成功");
        }

        /// <summary>
        /// 保存关卡数据
        /// </summary>
        public void SaveLevelGameByES3()
        {
            // Level snapshots use a separate file and Level-prefixed keys, so they never overwrite
            // the main save's entries. RTs are stored under their own keys here too. There is no
            // try/catch, so exceptions reach the caller and the LevelSavedES3 flag is not set.
            ES3Settings setting = new ES3Settings("LevelSaved.es3", ES3.Location.Cache);
            //先储存基础数据
            saveBasic.UpdateSaveBasic();
            ES3.Save<SaveBasicSO>("LevelBasic", saveBasic, setting);
            //先储存RT
            for (int i = 0; i < DataManager.Instance.randomThingsList.Count; i++)
            {
                RandomThingSO randomThing = DataManager.Instance.randomThingsList[i];
                ES3.Save<RandomThingSO>(randomThing.randomThingKey, randomThing, setting);
            }
            ES3.Save<List<CourseSO>>("LevelCourse", DataManager.Instance.courses, setting);
            ES3.Save<List<PeopleSO>>("LevelPeople", DataManager.Instance.peopleList, setting);
            ES3.Save<List<ProductSO>>("LevelProduct", DataManager.Instance.productList, setting);
            ES3.Save<List<MagicSO>>("LevelMagic", DataManager.Instance.allMagicList, setting);
            ES3.Save<List<BuildingSO>>("LevelBuilding", DataManager.Instance.buildingList, setting);

            ES3.StoreCachedFile("LevelSaved.es3");
            PlayerPrefs.SetInt("LevelSavedES3", 1);//设置有游戏存档
            Debug.Log("关卡存档成功");
        }

        /// <summary>
        /// 加载关卡存档信息
        /// </summary>
        public void LoadLevelGameByES3()
        {
            //将本地文件缓存为一份，将文件读取到内存中，提高读写速度
            ES3.CacheFile("LevelSaved.es3");
            ES3Settings setting = new ES3Settings("LevelSaved.es3", ES3.Location.Cache);
            saveBasic = ES3.Load<SaveBasicSO>("LevelBasic", setting);
            //读取存储游戏数据
            if (saveBasic != null)
            {
                saveBasic.LoadData();
            }
            // The level's RTs are read by the same rtKeyList keys, so these must match the
            // randomThingKey values stored by SaveLevelGameByES3.
            DataManager.Instance.randomThingsList = LoadRTList(DataManager.Instance.rtKeyList, setting);
            DataManager.Instance.courses = ES3.Load<List<CourseSO>>("LevelCourse", setting);
            DataManager.Instance.peopleList = ES3.Load<List<PeopleSO>>("LevelPeople", setting);
            DataManager.Instance.productList = ES3.Load<List<ProductSO>>("LevelProduct", setting);
            DataManager.Instance.allMagicList = ES3.Load<List<MagicSO>>("LevelMagic", setting);
            DataManager.Instance.buildingList = ES3.Load<List<BuildingSO>>("LevelBuilding", setting);
            Debug.Log("关卡加载成功");
        }

        //------------------------------------------------------------------------------------

        /// <summary>
        /// 保存成就基本信息
        /// </summary>
        public void SaveAchBasic()
        {
            // Writes only the AchBasic entry and then stores the cached achievement file to disk.
            // TriggerManager calls this after marking a dialogue as seen.
            ES3Settings setting = new ES3Settings("AchSaved.es3", ES3.Location.Cache);
            //先储存基础数据
            achBasic.UpdateAchBasic();
            ES3.Save<AchBasicSO>("AchBasic", achBasic, setting);
            ES3.StoreCachedFile("AchSaved.es3");
        }


        /// <summary>
        /// 保存成就和成就基本信息
        /// </summary>
        public void SaveAchGameByES3()
        {
            ES3Settings setting = new ES3Settings("AchSaved.es3", ES3.Location.Cache);
            //先储存基础数据
            achBasic.UpdateAchBasic();
            ES3.Save<AchBasicSO>("AchBasic", achBasic, setting);
            // The full achievement list is saved alongside the basics, and the AchSavedES3 flag is
            // set only after the file is stored.
            ES3.Save<List<AchievementSO>>("SaveAch", DataManager.Instance.achievementList, setting);
            
            ES3.StoreCachedFile("AchSaved.es3");
            PlayerPrefs.SetInt("AchSavedES3", 1);//设置有游戏存档
            Debug.Log("成就保存成功");
        }

        public void LoadAchGameByES3()
        {
            //将存档文件缓存一份，文件小读写快
            ES3.CacheFile("AchSaved.es3");
            ES3Settings setting = new ES3Settings("AchSaved.es3", ES3.Location.Cache);
            achBasic = ES3.Load<AchBasicSO>("AchBasic", setting);
            //读取存储游戏数据

            DataManager.Instance.achievementList = ES3.Load<List<AchievementSO>>("SaveAch", setting);
            // The achievement list is assigned before LoadAchievementData runs, so anything that
            // method reads from DataManager.achievementList is already the loaded list.
            if (achBasic != null)
            {
                achBasic.LoadAchievementData();
            }

            Debug.Log("成就加载成功");
            
        }

    }
}

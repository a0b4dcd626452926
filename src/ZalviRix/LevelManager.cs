/*
 * Tracks the current chapter and runs the chapter loop. LEVEL_START resets GameManager and loads
 * the level's buildings, stamina, day costs, ads and music, then saves. LEVEL_END clears coins and
 * either advances to the next chapter or ends the game at 5. Every CurrentLevel write pings the
 * ChapterChange achievement.
 */
using TapTap.Achievement;
using UnityEngine;

namespace ZalviRix
{
    public class LevelManager : MonoBehaviour,IListener
    {
        private static LevelManager instance;

        public static LevelManager Instance { get => instance; set { } }

        public int _currentLevel;

        public int CurrentLevel
        {
            get => _currentLevel;
            set
            {
                _currentLevel = value;
                AchievementManager.Instance.ActiveAcievement(AchievementListenerType.ChapterChange);
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void Init()
        {
            // PlayerPrefs.GetInt returns 0 when the key is missing, so a fresh install starts at
            // level 0, the guide level, while a saved flag skips straight to 1.
            if (PlayerPrefs.GetInt("AchievementSaved") == 1)
                CurrentLevel = 1;
            else
                CurrentLevel = 0;
        }

        public void AddListeners()
        {
            EventManager.Instance.RemoveEvent(EVENT_TYPE.LEVEL_START);
            EventManager.Instance.AddListener(EVENT_TYPE.LEVEL_START, this);
            EventManager.Instance.RemoveEvent(EVENT_TYPE.LEVEL_END);
            EventManager.Instance.AddListener(EVENT_TYPE.LEVEL_END, this);

        }

        public void LoadLevel()
        {
            DataManager.Instance.LoadBuildings(CurrentLevel);
            // Matches the config entry by id, not by position. With no match, stamina and the
            // consume list keep their old values.
            foreach (var item in DataManager.Instance.basicConfigure.levels)
            {
                if (CurrentLevel == item.id)
                {
                    GameManager.Instance.Oppos = item.initOppo;
                    GameManager.Instance.consumeLightList =  item.GetRealConsumeLightList();
                }
                
            }
            AdsManager.Instance.LoadEightAds();
            // Existing cash passes through the ChapterStartGain adjustment and is written back
            // once per chapter load.
            GameManager.Instance.Cash = (int)AchievementManager.Instance.GetRealData(GameManager.Instance.Cash, AchievementEffectType.ChapterStartGain);
            AudioManager.Instance.SetBgmIdx(CurrentLevel);
            // Saving runs last, after all per-level state is set.
            SaveManager.Instance.SaveGameByES3(true);
            SaveManager.Instance.SaveLevelGameByES3();
        }

        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {       
            switch (eventType)
            {
                case EVENT_TYPE.LEVEL_START:
                    Debug.Log("关卡开始");
                    GameManager.Instance.LevelReset();
                    LoadLevel();
                    break;
                case EVENT_TYPE.LEVEL_END:
                    Debug.Log("关卡结束");
                    // Coins do not carry into the next chapter.
                    GameManager.Instance.Coins = 0;
                    
                    CurrentLevel++;
                    // Finishing level 4 raises CurrentLevel to 5 and ends the game. Lower levels
                    // start the next chapter, which loops back into LevelReset and LoadLevel.
                    if (CurrentLevel >= 5)
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.GAME_END, this);
                    }
                    else
                    {
                        EventManager.Instance.PostNotification(EVENT_TYPE.LEVEL_START, this);
                    }

                    break;
                default:
                    break;
            }
        }
    }
}

/*
 * Starts up the main scene and keeps it saved while it runs. Start points the dialogue canvases at
 * the main camera, builds the map and UI, replays any pending ending, and shows the goal dialogue
 * and the guide when due. It also applies offline gains once, stamps the offline time, and fades
 * the loading screen out last. Update refreshes the offline timestamp about every 10 seconds and
 * saves basic game data about every 60 seconds. Pause and resume are passed on to the
 * anti-addiction module.
 */
using PixelCrushers.DialogueSystem;
using System;
using UnityEngine;

namespace ZalviRix
{
    public class MainView : ZalviRix.UIBase
    {
        private MePanel mainUI;
        private float offCounter;
        private float saveCounter;

        private void Awake()
        {
            mainUI = transform.Find("Panel/MePanel").GetComponent<MePanel>();
        }

        public override void Start()
        {
            base.Start();
            DialogueManager.DisplaySettings.defaultCanvas.worldCamera = Camera.main;
            TriggerManager.Instance.dialogueCanves.worldCamera = Camera.main;

            MapManager.Instance.InstantiateBuilding();

            mainUI.InitUI();

            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_CHAP_TARGET, this);

            // Runs only when the flag in endingAchPair is set and its string is non-empty; the
            // string is passed to TriggerEnding unchanged.
            if (GameManager.Instance.endingAchPair.Key && GameManager.Instance.endingAchPair.Value != "")
            {
                DataManager.Instance.TriggerEnding(GameManager.Instance.endingAchPair.Value);
            }

            if (GameManager.Instance.CheckTargetSetting())
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_RANDOM_THING_DIALOGUE, this, new PassString("gameTarget_phrase"));
            }

            OfflineManager.Instance.isRunning = true;
            // isFirst is cleared before DealOfflineGain, so later Start calls do not apply offline
            // gains again while the flag stays false.
            if (OfflineManager.Instance.isFirst)
            {
                OfflineManager.Instance.isFirst = false;
                OfflineManager.Instance.DealOfflineGain();
            }

            if (GameManager.Instance.CheckGuide() && DataManager.Instance.FindTargetBuildingFromKey(BuildingNameType.SISTER).buildingState == BuildingState.Not_Unlocked)
            {
                GameManager.Instance.guideId = 0;
                EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(0));
            }

            // The timestamp is DateTime.ToBinary written as a decimal string; Update rewrites it
            // in the same format.
            PlayerPrefs.SetString("lastOffline", DateTime.Now.ToBinary().ToString());

            EventManager.Instance.PostNotification(EVENT_TYPE.LOADING_FADE_OUT, this);

        }

        public override void Update()
        {
            offCounter += Time.deltaTime;
            if (offCounter > 10)
            {
                PlayerPrefs.SetString("lastOffline", DateTime.Now.ToBinary().ToString());
                offCounter = 0;
            }

            //自动存档
            saveCounter += Time.deltaTime;
            if (saveCounter > 60)
            {
                SaveManager.Instance.SaveGameBasic();
                saveCounter = 0;
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Debug.Log("主场景游戏后台！！！！！！！！！！！！！！！！！！！！");

                AntiAddiction.OpenSource.AntiAddiction.onStop();
            }
            else
            {
                Debug.Log("主场景游戏前台！！！！！！！！！！！！！！！！！！！！");
                AntiAddiction.OpenSource.AntiAddiction.onResume();
            }
        }

        private void OnApplicationQuit()
        {

        }

    }
}

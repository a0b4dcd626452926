/*
 * The start view of "StartHere!!!": starts the SDKs, loads the data and saved achievements,
 * registers the managers' listeners and checks the login. The login button and the real-name popup
 * follow the login chain's events; LOGIN_SUCCESS loads the level, the saved or a new game, the
 * music, and then fades into "Main".
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class StartView : ZalviRix.UIBase
    {
        private Button loginBtn;
        private GameObject rnAuthPopup;
        private bool hasEntered;

        private void Awake()
        {
            loginBtn = transform.Find("LoginBtn").GetComponent<Button>();
            rnAuthPopup = transform.Find("RNAuthPopup").GetComponent<RNAuthPopup>().gameObject;
            loginBtn.gameObject.SetActive(false);
            rnAuthPopup.SetActive(false);
        }

        public override void Start()
        {
            base.Start();
            EventManager.Instance.RemoveEvent(EVENT_TYPE.SHOW_LOGIN_BTN);
            EventManager.Instance.AddListener(EVENT_TYPE.SHOW_LOGIN_BTN, this);
            EventManager.Instance.RemoveEvent(EVENT_TYPE.HIDE_LOGIN_BTN);
            EventManager.Instance.AddListener(EVENT_TYPE.HIDE_LOGIN_BTN, this);
            EventManager.Instance.RemoveEvent(EVENT_TYPE.SHOW_RN_AUTH_POPUP);
            EventManager.Instance.AddListener(EVENT_TYPE.SHOW_RN_AUTH_POPUP, this);
            EventManager.Instance.RemoveEvent(EVENT_TYPE.LOGIN_SUCCESS);
            EventManager.Instance.AddListener(EVENT_TYPE.LOGIN_SUCCESS, this);
            loginBtn.onClick.AddListener(TapTap.Instance.LoginWithTapTap);

            TapTap.Instance.InitSDK();
            AntiAddictionManager.Instance.InitSDK();
            AdsManager.Instance.InitSDK();

            DataManager.Instance.InitAchievementData();
            AchievementManager.Instance.Init();
            if (PlayerPrefs.GetInt("AchSavedES3") == 1)
                SaveManager.Instance.LoadAchGameByES3();
            DataManager.Instance.InitData();
            if (PlayerPrefs.GetInt("AchSavedES3") == 1)
                AchievementManager.Instance.LoadAchievementEffect();

            GameManager.Instance.AddListeners();
            LevelManager.Instance.AddListeners();
            AchievementManager.Instance.AddListeners();
            TriggerManager.Instance.Init();
            TriggerManager.Instance.AddListeners();

            TapTap.Instance.CheckLogin();
        }

        private void EnterGame()
        {
            // 重复的登录结果只进入一次
            if (hasEntered) return;
            hasEntered = true;

            LevelManager.Instance.Init();
            if (DataManager.Instance.basicConfigure.initialLevel > LevelManager.Instance.CurrentLevel)
                LevelManager.Instance.CurrentLevel = DataManager.Instance.basicConfigure.initialLevel;

            if (PlayerPrefs.GetInt("GameSavedES3") == 1)
            {
                SaveManager.Instance.LoadGameByES3();
            }
            else
            {
                GameManager.Instance.Init();
                EventManager.Instance.PostNotification(EVENT_TYPE.GAME_START, this);
            }
            AudioManager.Instance.Init();
            EventManager.Instance.PostNotification(EVENT_TYPE.LOADING_FADE_IN, this, new PassString("Main"));
        }

        public override void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            base.OnEvent(eventType, sender, param);
            switch (eventType)
            {
                case EVENT_TYPE.SHOW_LOGIN_BTN:
                    loginBtn.gameObject.SetActive(true);
                    break;
                case EVENT_TYPE.HIDE_LOGIN_BTN:
                    loginBtn.gameObject.SetActive(false);
                    break;
                case EVENT_TYPE.SHOW_RN_AUTH_POPUP:
                    rnAuthPopup.SetActive(true);
                    break;
                case EVENT_TYPE.LOGIN_SUCCESS:
                    EnterGame();
                    break;
            }
        }
    }
}

/*
 * Runs the settings popup: buttons to replay the saved chapter, log out, open achievements and
 * close, plus toggles for sound effects, music and a hidden test module. Awake wires every
 * control. Each toggle switches the matching AudioManager state or posts an event and swaps its
 * on/off images; the audio toggles also save through SaveManager. ReloadPopup works the other way,
 * pushing AudioManager's current mute flags back into the toggles and images when the popup is
 * refreshed.
 */
using elmeria;
using System.Collections;
using TapTap.Bootstrap;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZalviRix
{
    public class SettingPopup : PopupBase
    {
        public Button replayBtn;
        public Button logoutBtn;
        public Button achievementBtn;
        public Button closeBtn;

        public Toggle testSwitch;
        public Image testCloseImg;
        public Image testOpenImg;

        public Toggle soundEffect;
        public Image effectCloseImg;
        public Image effectOpenImg;

        public Toggle soundMusic;
        public Image musicCloseImg;
        public Image musicOpenImg;

        public override void Awake()
        {
            base.Awake();

            // Clearing first drops any listener already on the button, so only this handler runs
            // on click.
            replayBtn.onClick.RemoveAllListeners();
            replayBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.USE_MAGIC);
                StartCoroutine(OnReplayClick());
            });

            logoutBtn.onClick.RemoveAllListeners();
            logoutBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BOOK_AND_SETTING);
                // Logging out signs out the TapTap user and the anti-addiction session before the
                // start scene is loaded.
                TDSUser.Logout();
                AntiAddiction.OpenSource.AntiAddiction.logout();
                SceneManager.LoadScene("StartHere!!!");
            });

            // Opening achievements is left to whichever listener handles SHOW_ACHIEVEMENT_POPUP;
            // this popup only posts the event.
            achievementBtn.onClick.AddListener(() => EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_ACHIEVEMENT_POPUP, this));

            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.CLICK_CLOSE);
                // Closing only deactivates this GameObject rather than calling Close().
                gameObject.SetActive(false);
            });

            soundEffect.onValueChanged.RemoveAllListeners();
            soundEffect.onValueChanged.AddListener((bool value) =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BOOK_AND_SETTING);
                if (value)
                {
                    AudioManager.Instance.OpenSoundEffect();
                    effectCloseImg.gameObject.SetActive(false);
                    effectOpenImg.gameObject.SetActive(true);
                }
                else
                {
                    AudioManager.Instance.CloseSoundEffect();
                    effectCloseImg.gameObject.SetActive(true);
                    effectOpenImg.gameObject.SetActive(false);
                }
                // Saving on every change keeps the sound-effect choice with the basic game data;
                // the music toggle below does the same.
                SaveManager.Instance.SaveGameBasic();
            });

            soundMusic.onValueChanged.RemoveAllListeners();
            soundMusic.onValueChanged.AddListener((bool value) =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BOOK_AND_SETTING);
                if (value)
                {
                    AudioManager.Instance.OpenSoundMusic();
                    musicCloseImg.gameObject.SetActive(false);
                    musicOpenImg.gameObject.SetActive(true);
                }
                else
                {
                    AudioManager.Instance.CloseSoundMusic();
                    musicCloseImg.gameObject.SetActive(true);
                    musicOpenImg.gameObject.SetActive(false);
                }
                SaveManager.Instance.SaveGameBasic();
            });

            testSwitch.onValueChanged.RemoveAllListeners();
            // The test toggle only posts show or hide events for the test module and does not save
            // its state.
            testSwitch.onValueChanged.AddListener((bool value) =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.BOOK_AND_SETTING);
                if (value)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_TEST_MODULE, this);
                    testCloseImg.gameObject.SetActive(false);
                    testOpenImg.gameObject.SetActive(true);
                }
                else
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_TEST_MODULE, this);
                    testCloseImg.gameObject.SetActive(true);
                    testOpenImg.gameObject.SetActive(false);
                }
            });

            // The toggle stays wired but hidden, so it can't be used unless something else
            // reactivates it.
            testSwitch.gameObject.SetActive(false);
        }

        /// <summary>
        /// Replays the current chapter only when the PlayerPrefs flag LevelSavedES3 is 1. Otherwise
        /// the player gets an info notice and nothing else changes.
        /// </summary>
        IEnumerator OnReplayClick()
        {
            if (PlayerPrefs.GetInt("LevelSavedES3") == 1)
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.LOADING_FADE_IN, null, new PassString(""));
                // The 0.1 s wait lets the fade-in start before the loading and saving calls run
                // back to back in one frame.
                yield return new WaitForSeconds(0.1f);
                SaveManager.Instance.LoadLevelGameByES3();
                AchievementManager.Instance.ClearLevelGoodAchievement();
                // Saving after ClearLevelGoodAchievement stores the reloaded level with that
                // achievement reset before the Main scene replaces this one.
                SaveManager.Instance.SaveGameByES3(true);
                SaveManager.Instance.SaveLevelGameByES3();
                SceneManager.LoadScene("Main");
            }
            else
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("未发现章节存档"));
            }
        }

        public override void ReloadPopup()
        {
            base.ReloadPopup();

            // Assigning isOn fires onValueChanged when the value actually changes. The Awake
            // listener can therefore also run here, playing the click sound, calling Open/Close on
            // AudioManager and saving. The image lines set the same state either way.
            if (AudioManager.Instance.isSoundEffectMute)
            {
                soundEffect.isOn = false;
                effectCloseImg.gameObject.SetActive(true);
                effectOpenImg.gameObject.SetActive(false);
            }
            else
            {
                soundEffect.isOn = true;
                effectCloseImg.gameObject.SetActive(false);
                effectOpenImg.gameObject.SetActive(true);
            }
            if (AudioManager.Instance.isSoundMusicMute)
            {
                soundMusic.isOn = false;
                musicCloseImg.gameObject.SetActive(true);
                musicOpenImg.gameObject.SetActive(false);
            }
            else
            {
                soundMusic.isOn = true;
                musicCloseImg.gameObject.SetActive(false);
                musicOpenImg.gameObject.SetActive(true);
            }
        }
    }
}

/*
 * Popup whose replay button restarts the chapter from its saved state, or reports that no chapter
 * save exists.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ZalviRix {
    public class ChapterReplayPopup : PopupBase {
        public Button replayBtn;

        public override void OnEnable() {
            transform.Find("panel").localScale = Vector3.zero;
            transform.Find("panel").DOScale(Vector3.one, .3f).SetEase(Ease.OutBack);
        }

        public override void OnDisable() {
            transform.Find("panel").DOScale(Vector3.zero, .3f).SetEase(Ease.OutBack);
        }

        public override void Start() {
            base.Start();

            replayBtn.onClick.RemoveAllListeners();
            replayBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayUiSound(MusicType.BUTTON_ENTER);
                StartCoroutine(OnReplayClick());
            });
        }

        System.Collections.IEnumerator OnReplayClick() {

            // The flag must be exactly 1. When the key is missing, GetInt returns 0 and the
            // not-found message is posted instead.
            if(PlayerPrefs.GetInt("LevelSavedES3") == 1) {
                // The loading fade-in is posted first, and a 0.1 s wait follows before the save is
                // read.
                EventManager.Instance.PostNotification(EVENT_TYPE.LOADING_FADE_IN, null, new PassString(""));
                yield return new WaitForSeconds(.1f);
                // 加载章节存档
                SaveManager.Instance.LoadLevelGameByES3();
                // 仅删除章节内达成的成就
                AchievementManager.Instance.ClearLevelGoodAchievement();

                // The scene reload comes last, after the save has been loaded and the chapter's
                // achievements have been cleared.
                UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
            } else {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("未发现章节存档"));
            }
        }
    }
}

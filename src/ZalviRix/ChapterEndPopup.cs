/*
 * End-of-chapter popup that shows the current and next chapter labels and moves on to the next
 * level. On opening, the panel scales in, then the head walks along path, and only after both
 * finish does the next button appear. Clicking it posts a loading fade-in, raises CurrentLevel,
 * resets and loads the level, then reloads the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ZalviRix {
    public class ChapterEndPopup : PopupBase {
        public Text chapterNow;
        public Text chapterNext;
        public Transform headTrans;

        public Button toNextBtn;

        public Vector3[] path;

        /// <summary>
        /// Panel scale, button and head position are reset first so that each opening replays the
        /// whole sequence from the same start.
        /// </summary>
        public override void OnEnable() {
            transform.Find("panel").localScale = Vector3.zero;
            toNextBtn.gameObject.SetActive(false);
            headTrans.localPosition = new Vector3(-120, -76, 0);
            transform.Find("panel").DOScale(Vector3.one, .3f).SetEase(Ease.OutBack).OnComplete(() => {
                // The head moves through the path points linearly over 2 seconds, and it starts
                // only after the 0.3 s panel scale-in completes.
                headTrans.DOLocalPath(path, 2, PathType.Linear, PathMode.Full3D, 10)
                .OnComplete(() => {
                    // 头出现后可以点击按钮
                    toNextBtn.gameObject.SetActive(true);
                });
            });
        }

        public override void OnDisable() {
            headTrans.localPosition = new Vector3(-120, -76, 0);
            transform.Find("panel").DOScale(Vector3.zero, .3f).SetEase(Ease.OutBack);

        }

        public override void Start() {
            base.Start();

            toNextBtn.onClick.RemoveAllListeners();
            toNextBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayUiSound(MusicType.BUTTON_ENTER);
                StartCoroutine(OnToNextClick());
            });
        }

        System.Collections.IEnumerator OnToNextClick() {
            EventManager.Instance.PostNotification(EVENT_TYPE.LOADING_FADE_IN, null, new PassString(""));
            // The level state changes only after a 0.1 s pause that follows the fade-in event.
            yield return new WaitForSeconds(.1f);
            LevelManager.Instance.CurrentLevel += 1;
            GameManager.Instance.LevelReset();
            LevelManager.Instance.LoadLevel();

            UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        }


        public override void ReloadPopup() {
            base.ReloadPopup();
            // Level 0 shows the prologue label and 1. Levels 1 to 3 show n and n+1, so level 2
            // gives 2 and 3. Level 4 shows 4 and the final label. Any other value leaves both
            // texts as they were.
            switch(LevelManager.Instance.CurrentLevel) {
                case 0:
                    chapterNow.text = "序";
                    chapterNext.text = "1";
                    break;
                case 1:
                case 2:
                case 3:
                    chapterNow.text = LevelManager.Instance.CurrentLevel.ToString();
                    chapterNext.text = (LevelManager.Instance.CurrentLevel + 1).ToString();
                    break;
                case 4:
                    chapterNow.text = "4";
                    chapterNext.text = "终";
                    break;
            }
        }
    }
}

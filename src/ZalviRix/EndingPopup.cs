/*
 * Final popup that shows the ending picture, the earned achievement when achievement is set, and a
 * replay button that wipes the saves and returns to the start scene.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace ZalviRix {
    public class EndingPopup : PopupBase {
        public Image endingPaint;
        public Button replayBtn;
        public GameObject achParent; // 没有达成成就时，不显示
        public Text achName;
        public Text achEffect;

        public AchievementSO achievement;

        public override void OnEnable() {
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, .3f);
        }

        /// <summary>
        /// When achievement is null, the achievement block is hidden, the button stays at y 0 and
        /// the sprite is the Nothing entry. Otherwise the block is shown, the button moves up to y
        /// 70 and the sprite is chosen by achievementKey.
        /// </summary>
        public override void ReloadPopup() {
            base.ReloadPopup();
            if(achievement == null) {
                achParent.SetActive(false);
                replayBtn.transform.localPosition = new Vector3(-18, 0, 0);
                endingPaint.sprite = DataManager.Instance.basicConfigure.endingAchSprites["Nothing"];
            } else {
                achParent.SetActive(true);
                replayBtn.transform.localPosition = new Vector3(-18, 70, 0);
                endingPaint.sprite = DataManager.Instance.basicConfigure.endingAchSprites[achievement.achievementKey];
                achName.text = achievement.achievementName;
                achEffect.text = achievement.description;
            }

            // The listener is rebuilt on every reload, and clearing it first leaves a single
            // handler. Replay resets endingAchPair, deletes both save flags and clears the good
            // achievements before it loads the start scene.
            replayBtn.onClick.RemoveAllListeners();
            replayBtn.onClick.AddListener(() => {
                GameManager.Instance.endingAchPair = new KeyValuePair<bool, string>(false, "");
                PlayerPrefs.DeleteKey("GameSavedES3");
                PlayerPrefs.DeleteKey("LevelSavedES3");
                AchievementManager.Instance.ClearGoodAchievement();
                SceneManager.LoadScene("StartHere!!!");
            });
        }
    }
}

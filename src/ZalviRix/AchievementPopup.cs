/*
 * Fills the achievement popup with one item per achievement and collapses each advanced
 * achievement type into a single item that DataManager picks. The close button plays a click sound
 * and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class AchievementPopup : PopupBase
    {
        public Transform achievementContainer;
        public Button closeBtn;
        public GameObject achievementItem;

        public override void Awake()
        {
            base.Awake();
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.CLICK_CLOSE);
                gameObject.SetActive(false);
            });
        }
        public override void ReloadPopup()
        {
            base.ReloadPopup();

            // Hides every existing slot before the loop refills the slots by list index.
            GameManager.Instance.HideAllChildren(achievementContainer);
            for (int i = 0; i < DataManager.Instance.achievementList.Count; i++)
            {
                AchievementSO achievementSO = DataManager.Instance.achievementList[i];
                if (achievementSO.achievementFeature.HasFlag(AchievemnetFeature.Advanced))
                {
                    AchievementSO newAchievement = DataManager.Instance.FindAdvancedAchievement(achievementSO.achievementType);
                    AchievementController achievement = GameManager.Instance.GetChild(achievementContainer, i, achievementItem).GetComponent<AchievementController>();
                    achievement.achievement = newAchievement;
                    achievement.UpdateInfo();
                    // Skips the other entries of this type, so it assumes they come right after
                    // this one in the list. For example, with three entries of one type at indices
                    // 4 to 6, the item goes in slot 4, i becomes 6 here, and the loop moves on to
                    // 7.
                    i += DataManager.Instance.GetAchievementCountByType(achievementSO.achievementType) - 1;
                }
                else
                {
                    AchievementController achievement = GameManager.Instance.GetChild(achievementContainer, i, achievementItem).GetComponent<AchievementController>();
                    achievement.achievement = achievementSO;
                    achievement.UpdateInfo();
                }
            }

        }

    }
}

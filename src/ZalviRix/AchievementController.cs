/*
 * Fills one achievement card's texts and progress bar from the assigned AchievementSO when
 * UpdateInfo is called; with no achievement assigned nothing is touched. The effect line is a
 * percentage for rate-type effects and a plus value otherwise. The tier counter appears only for
 * Advanced achievements. The bar reads progressValue against unlockValue when the Progress flag is
 * set, or against 1 when it is not.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class AchievementController : MonoBehaviour
    {
        public Text nameText;
        public Text descText;
        public Text effectText;
        public Text progressText;
        public Image progressImage;
        public Text advanceProgress;

        public AchievementSO achievement;
        public void UpdateInfo()
        {
            if (achievement != null)
            {
                nameText.text = achievement.achievementName;
				descText.text = achievement.description;
                // The six rate effects are formatted as percentages, so 0.25 becomes "25%"; every
                // other effect type shows its raw value, e.g. 5 as "+5".
                switch (achievement.effectType)
                {
                    case AchievementEffectType.ClickGainRate:
                    case AchievementEffectType.AutoGainRate:
                    case AchievementEffectType.AllProductPriceRate:
                    case AchievementEffectType.BuyBookPriceRate:
                    case AchievementEffectType.LearnMagicSpeedRate:
                    case AchievementEffectType.BuyDayCoinRate:
                        effectText.text = Tools.ToNeededString(achievement.effectType) + " " + (achievement.effectValue * 100).ToString() + "%";
                        break;
                    default:
                        effectText.text = Tools.ToNeededString(achievement.effectType) + " +" + achievement.effectValue.ToString();
                        break;
                }
                // Hidden first so that a reused card which last showed an Advanced achievement
                // does not keep its tier counter.
                advanceProgress.gameObject.SetActive(false);
                if (achievement.achievementFeature.HasFlag(AchievemnetFeature.Advanced))
                {
                    advanceProgress.gameObject.SetActive(true);
                    // achievementDegree is zero-based, so degree 0 among 3 achievements of the
                    // same type reads "1/3".
                    advanceProgress.text = ((int)achievement.achievementDegree + 1).ToString() + "/" + DataManager.Instance.GetAchievementCountByType(achievement.achievementType).ToString();
                    // With the Progress flag the bar is progressValue over unlockValue, e.g. 3 of
                    // 10 labels "3/10"; without it the target is fixed at 1.
                    if (achievement.achievementFeature.HasFlag(AchievemnetFeature.Progress))
                    {
                        progressImage.fillAmount = (float)(achievement.progressValue / achievement.unlockValue);
                        progressText.text = achievement.progressValue.ToString() + "/" + achievement.unlockValue.ToString();
                    }
                    else
                    {
                        progressImage.fillAmount = (float)(achievement.progressValue / 1);
                        progressText.text = achievement.progressValue.ToString() + "/" + 1.ToString();
                    }
                }
                else
                {                     
                    // Same bar logic as the Advanced branch, without the tier counter.
                    if (achievement.achievementFeature.HasFlag(AchievemnetFeature.Progress))
                    {
                        progressImage.fillAmount = (float)(achievement.progressValue / achievement.unlockValue);
                        progressText.text = achievement.progressValue.ToString() + "/" + achievement.unlockValue.ToString();
                    }
                    else
                    {
                        progressImage.fillAmount = (float)(achievement.progressValue / 1);
                        progressText.text = achievement.progressValue.ToString() + "/" + 1.ToString();
                    }
                }
                
            }
        }
    }
}

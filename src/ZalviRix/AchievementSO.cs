/*
 * Achievement data asset created from the Unity asset menu. Setting IsActive to true logs the
 * unlock, reports the key through TapAchievement.Reach and saves achievement state. UpdateSelf
 * overwrites this asset's fields from another achievement.
 */
using UnityEngine;
using TapTap.Achievement;

namespace ZalviRix
{
    [CreateAssetMenu(fileName = "New Achievement", menuName = "Magic/Achievement")]
    public class AchievementSO : SOBase
    {
        public string achievementName;
        public string achievementKey;
        public AchievementType achievementType;
        public AchievemnetFeature achievementFeature;
        public AchievementDegree achievementDegree;
        [Multiline(2)]
        public string description;
        public string peopleKey;
        public PropType propType;
        public double progressValue;
        public AchievementEffectType effectType;
        public float effectValue;
        
        /// <summary>
        /// Public backing field. Writing it directly skips the reporting and saving that the
        /// IsActive setter does.
        /// </summary>
        public bool _isActive;
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
                // Only a true value reports and saves; assigning false just clears the flag.
                if(value)
                {
                    Debug.Log("解锁了" + achievementName + "成就");

                    TapAchievement.Reach(achievementKey);

                    SaveManager.Instance.SaveAchGameByES3();
                }
            }
        }
        public double unlockValue = 1;

        public override void UpdateSelf(SOBase so)
        {
            base.UpdateSelf(so);
            // The cast throws if so is not an AchievementSO.
            Tools.ConvertObject((AchievementSO)so, this);
        }
    }
}

/*
 * Global tuning and art asset. It holds timing limits for offline gain, ads and the buff,
 * per-level Level data, and sprites and materials per building and per time of day.
 * SaveBasicSO.LoadData reads gainBuffTime, buffRate, buffAdsInterval and levels from it when
 * restoring a save. OfflineGainTimeLimit and Level.GetRealConsumeLightList pass stored numbers
 * through AchievementManager.GetRealData, so achievement effects change the values at read time
 * while the stored numbers stay unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalviRix
{
    [CreateAssetMenu(fileName = "New Configure", menuName = "Magic/Configure")]
    public class ConfigureSO : SOBase
    {
        // 离线时间限制
        public int offlineGainTimeLimit = 1800;

        public int OfflineGainTimeLimit
        {
            // The scaled double is cast to int, which truncates: 1800 scaled to 2250.7 reads as
            // 2250.
            get => (int)AchievementManager.Instance.GetRealData(offlineGainTimeLimit, AchievementEffectType.OfflineGainTime);
            set => offlineGainTimeLimit = value;
        }

        // 广告可用时间
        public int adsValidTime = 300;

        // 看广告领取buff间隔
        public int buffAdsInterval = 1800;

        // 领取B狂化buff可白嫖的持续时间,单位秒
        public int gainBuffTime = 60;

        // 领取B狂化buff获取的每秒产量倍率
        public int buffRate = 2;

        public int initialLevel = 2;

        // UI坐标系的等级点列表
        public List<float> xList;
        public List<float> yList;

        // 关卡列表
        public List<Level> levels;

        // 建筑信息
        public List<Sprite> mapCloudSprites;
        public List<Sprite> mapBgSprites;
        public List<Sprite> buildingBgSprites;
        public List<Sprite> mapUpMistSprites;
        public List<Sprite> mapDownMistSprites;

        /// <summary>
        /// Screen positions for each building, looked up by building key.
        /// </summary>
        public Dictionary<BuildingNameType, Vector2> buildingPosition;
        public Dictionary<BuildingNameType, Sprite> sketchBuildingDic;

        /// <summary>
        /// The three groups that follow are parallel sets for three times of day, each with
        /// building, background and shadow sprites keyed by building.
        /// </summary>
        public Dictionary<BuildingNameType, Sprite> morSufBuildingBgSprites;
        public Dictionary<BuildingNameType, Sprite> morBuildingSprites;
        public Dictionary<BuildingNameType, Sprite> morShadowSprites;

        public Dictionary<BuildingNameType, Sprite> aftSufBuildingBgSprites;
        public Dictionary<BuildingNameType, Sprite> aftBuildingSprites;
        public Dictionary<BuildingNameType, Sprite> aftShadowSprites;

        public Dictionary<BuildingNameType, Sprite> eveSufBuildingBgSprites;
        public Dictionary<BuildingNameType, Sprite> eveBuildingSprites;
        public Dictionary<BuildingNameType, Sprite> eveShadowSprites;

        /// <summary>
        /// Sprites and materials for unlock hints and for building rendering states.
        /// </summary>
        public List<Sprite> buildingUnlockTipsSprites;
        public Material ungradeMat;
        public Material normalMat;
        public Material doodleMat;

        public List<SingleGuide> guides;

        /// <summary>
        /// Plain numbers and tip sprites with no logic in this class.
        /// </summary>
        public int oppoCost;
        public int cashGain;
        public Sprite enoughTips;
        public Sprite notEnoughTips;

        public Dictionary<int, Sprite> missionPhotos;

        public Sprite usedDayIcon;
        public Sprite currentDayIcon;
        public Sprite lockedDayIcon;
        public Sprite unlockedDayIcon;

        /// <summary>
        /// Head sprites keyed by character, with separate locked and detail variants.
        /// </summary>
        public Dictionary<PeopleKey, Sprite> peopleHeadSprites;
        public Dictionary<PeopleKey, Sprite> peopleLockHeadSprites;
        public Dictionary<string, Sprite> headFrameSprites;
        public Dictionary<string, Sprite> rtUnlockFrameSprites;

        public Dictionary<string, Sprite> productIconSprites;
        public Dictionary<string, Sprite> magicIconSprites;
        public Dictionary<string, Sprite> endingAchSprites;

        /// <summary>
        /// Day screen art keyed by TimeType.
        /// </summary>
        public Dictionary<TimeType, Sprite> daysBgSprites;
        public Dictionary<TimeType, Sprite> daysPaintSprites;
        public List<Sprite> daysBuyTipsSprites;
        public Dictionary<PeopleKey, Sprite> rtDetailHeadSprites;

        public List<Sprite> workPaintSprites;
        public List<Sprite> trainingPaintSprites;
        public List<Sprite> magicPaintSprites;
        public List<Sprite> rnAuthSprites;

        /// <summary>
        /// Numeric tuning values with no logic in this class.
        /// </summary>
        public int trainAdd;

        public float buildingLevelRate;
        public float curProfitRate;
        public int additionalRate;
    }

    /// <summary>
    /// One entry of ConfigureSO.levels; SaveBasicSO.LoadData picks an entry by list position, not
    /// by id, so the list order matters.
    /// </summary>
    [System.Serializable]
    public class Level
    {
        public int id;
        public int initOppo;
        public int missionLayerCount;
        /// <summary>
        /// Raw per-step costs; read them through GetRealConsumeLightList to get the
        /// achievement-adjusted values.
        /// </summary>
        public List<double> consumeLightList;
        public double magicConsumeLight;
        public float magicConsumeRate;
        private string levelName => "关卡" + id;

        /// <summary>
        /// Builds a new list and leaves consumeLightList unchanged, mapping each entry through the
        /// BuyDayCoinRate effect; an empty source gives an empty result.
        /// </summary>
        public List<double> GetRealConsumeLightList()
        {
            var list = new List<double>();
            foreach (var consume in consumeLightList)
            {
                list.Add(AchievementManager.Instance.GetRealData(consume, AchievementEffectType.BuyDayCoinRate));
            }
            return list;
        }
    }
}

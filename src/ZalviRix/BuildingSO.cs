/*
 * Holds one building's settings and live state as an asset, and works out its cost and income from
 * them. Cost grows geometrically with buildingLevel. Income is a per-second base, scaled by an
 * achievement effect and the global gain rate, times the level. CheckUnlockSatisfy uses
 * HasUnlockBuilding to move the building named by unlockNameType from Not_Unlocked to
 * Wait_Unlocked, in both the data list and its controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZalviRix
{
    [CreateAssetMenu(fileName = "New Building", menuName = "Magic/Building")]
    public class BuildingSO : SOBase
    {
        public BuildingNameType buildingKey;
        /// 显示名
        public string buildingName;
        /// 建筑类型
        public BuildingType buildingType;
        /// 当前解锁层级
        public int buildingLevel;
        /// 建造状态
        public BuildingState buildingState;

        /// <summary>
        /// The check in CheckUnlockSatisfy is strictly greater-than, so a value of 3 unlocks the
        /// next building only at level 4.
        /// </summary>
        public int unlockNextBuildLevel;
        public BuildingNameType unlockNameType;
        /// 两个维度，一个是baseCost，是建造的基础价格，一个是Ratio,每次增长的系数
        public double baseCost = 10;
        public double ratio = 1.19f;
        public int renderOrder = 100;
        /// 每个建筑自己的BaseGain，实际上是把枚举改成可以动态设置的基础每秒增长
        public double baseGainPerSecond = 1;

        /// <summary>
        /// Reads are scaled on every access: the raw value goes through the AutoGainRate
        /// achievement effect and is then multiplied by GameManager.gainRate, so a gainRate of 2
        /// doubles every reading; the setter stores the raw value unscaled.
        /// </summary>
        public double BaseGainPerSecond
        {
            get => AchievementManager.Instance.GetRealData(baseGainPerSecond,AchievementEffectType.AutoGainRate) * GameManager.Instance.gainRate;
            set => baseGainPerSecond = value;
        }

        public List<Work> works;
        
        public Dictionary<BuildingTapType, TapShowPriority> tapPriorityDic = new Dictionary<BuildingTapType, TapShowPriority>();

        public List<GoodsSO> goods;

        public void CheckUnlockSatisfy()
        {
            if (buildingLevel > unlockNextBuildLevel && HasUnlockBuilding())
            {
                // HasUnlockBuilding has already confirmed the target exists and is still
                // Not_Unlocked, so this Find does not return null here.
                var item = DataManager.Instance.buildingList.Find(x => x.buildingKey == unlockNameType);
                item.buildingState = BuildingState.Wait_Unlocked;
                PoolManager.Instance.GetBuildingCtrlByKey(item.buildingKey).SetWaitUnlockedState();
            }
        }
        
        public bool HasUnlockBuilding()
        {
            // The first Find guards against a missing entry before the second one reads its state.
            if (DataManager.Instance.buildingList.Find(x => x.buildingKey == unlockNameType) != null && 
                DataManager.Instance.buildingList.Find(x => x.buildingKey == unlockNameType).buildingState == BuildingState.Not_Unlocked)
            {
                return true;
            }
            return false;
        }

        /// 根据当前点击升级/建造返回当前所需要的数量
        /// 公式： BaseCost * ratio ^ Count;
        public double GetCurrentCost() => baseCost * Math.Pow(ratio, buildingLevel);

        /// 每秒增加的金币数量
        public double GetCurrentGainPerSecond()
        {
            // Unbuilt buildings earn nothing, which also keeps negative levels from giving
            // negative income.
            if (buildingLevel <= 0)
                return 0;

            // Income is linear in level: with an effective base of 1, level 3 gives 3 per second.
            return BaseGainPerSecond * buildingLevel;
        }

        // 下次升级之后的每秒增长
        public double GetNextGainPerSecond() => BaseGainPerSecond * (buildingLevel + 1);

        // 升级之后百分比的变化
        public float GetCurrentGainPercentage()
        {
            // Returns 0 when there is no total income, so the division below never divides by
            // zero.
            if (buildingLevel <= 0 || GameManager.Instance.CoinsPerSecond == 0)
                return 0;
            return (float)GetCurrentGainPerSecond() / (float)GameManager.Instance.CoinsPerSecond * 100;
        }
        
        public float GetNextGainPercentage()
        {
            // The denominator adds one BaseGainPerSecond to the current total to estimate the
            // total after upgrading: next gain 4 and total 10 with base 1 gives 4 / 11 * 100,
            // about 36.4.
            return (float)GetNextGainPerSecond() / (float)(GameManager.Instance.CoinsPerSecond + BaseGainPerSecond) * 100;
        }

        public bool CheckLevelUp()
        {
            // Both affordability and the cap must hold: with baseCost 10, ratio 1.19 and level 2,
            // the cost is 10 * 1.19^2 = 14.161, so 14 coins fail; at level 15, it fails at any
            // coin count.
            if (GetCurrentCost() <= GameManager.Instance.Coins && buildingLevel < levelLimit)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Upper bound on buildingLevel that CheckLevelUp enforces.
        /// </summary>
        public int levelLimit = 15;

        /// <summary>
        /// Copies the other asset's data into this one through Tools.ConvertObject; the explicit
        /// cast throws InvalidCastException if so is not a BuildingSO.
        /// </summary>
        public override void UpdateSelf(SOBase so)
        {
            Tools.ConvertObject((BuildingSO)so, this,true,false,false);
        }
    }
}

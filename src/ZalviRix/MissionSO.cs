/*
 * Defines a mission asset with display data, cost, trigger condition and two runtime progress
 * flags hidden in the Inspector. UpdateMission overwrites every field from another mission asset.
 */
using UnityEngine;

namespace ZalviRix
{
    [CreateAssetMenu(fileName = "New Mission", menuName = "Magic/Mission")]
    public class MissionSO : SOBase
    {
        [Space(10)]
        public Sprite photo;
        public int id;
        public int layerId;
        [Multiline(2)]
        public string description;
        public bool isIndependent;
        public bool isHidden;
        public bool isCore = true;
        public MissionEndType endType;
        public MainResourceType costType;
        public int cost;
        public MissionTriggerType triggerType;
        public int triggerLevel = 1;
        /// <summary>
        /// The two flags are hidden in the Inspector but still copied by UpdateMission.
        /// </summary>
        [HideInInspector]
        public bool isEnd;
        [HideInInspector]
        public bool isDialogueEnd;

        /// <summary>
        /// Copies the isEnd and isDialogueEnd progress flags too, so refreshing from a source asset
        /// replaces this mission's progress with the source's.
        /// </summary>
        public void UpdateMission(MissionSO mission)
        {
            photo = mission.photo;
            id = mission.id;
            layerId = mission.layerId;
            description = mission.description;
            isIndependent = mission.isIndependent;
            isHidden = mission.isHidden;
            isCore = mission.isCore;
            endType = mission.endType;
            costType = mission.costType;
            cost = mission.cost;
            triggerType = mission.triggerType;
            triggerLevel = mission.triggerLevel;
            isEnd = mission.isEnd;
            isDialogueEnd = mission.isDialogueEnd;
        }
    }
}

/*
 * Main-mission asset created from the Magic/GpMission asset menu. MissionCtrl finds it by
 * missionKey and sets isFinished, which DataController.LoadMission clears on every chapter load.
 */
using UnityEngine;

namespace elmeria
{
    [CreateAssetMenu(fileName = "New GpMission", menuName = "Magic/GpMission")]
    public class GpMissionSO : SOBase
    {
        public string missionKey;
        [Multiline(2)]
        public string desc;
        public bool isFinished;

        public string triggerRandomThing;

        public override void UpdateSelf(SOBase so)
        {
            base.UpdateSelf(so);
            
            Tools.ConvertObject<GpMissionSO>( (GpMissionSO)so , this, true);
        }
    }
}

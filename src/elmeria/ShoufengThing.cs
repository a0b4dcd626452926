/*
 * A mission event where each of the three choices posts MAIN_MISSION_FINISHED for missionKey and
 * then finishes; the choices differ only in their requirement and reward.
 */
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    public class ShoufengThing : BaseRandomThing
    {
        public string missionKey;

        public override void BtnOneClicked()
        {
            // This choice requires at least 2 time and grants PropB +2; choice two requires 1 and
            // grants PropD +1, and choice three has neither a requirement nor a reward.
            if (!CheckTimeEnough(2)) { return; }
            chapCtrl.myProp.PropB += 2;
            EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString(missionKey));
            Finish();
        }

        public override void BtnTwoClicked()
        {
            if (!CheckTimeEnough(1)) { return; }
            chapCtrl.myProp.PropD += 1;
            EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString(missionKey));
            Finish();
        }

        public override void BtnThreeClicked()
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.MAIN_MISSION_FINISHED, this, new PassString(missionKey));
            Finish();
        }

    }
}

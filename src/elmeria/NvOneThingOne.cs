/*
 * A random event with two time-costed choices: the first spends 2 time and adds a heart to girl1,
 * and the second spends 3 time with no other effect.
 */
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    public class NvOneThingOne : BaseRandomThing
    {
        public override void BtnOneClicked()
        {
            print("btn One clicked");
            // Checked before deducting, so an unaffordable choice changes nothing and the panel
            // stays open.
            if (!CheckTimeEnough(2)) { return; }

            chapCtrl.Time -= 2;
            EventManager.Instance.PostNotification(EVENT_TYPE.ADD_PEOPLE_HEART, this, new PassString("girl1"));

            base.BtnOneClicked();
        }

        public override void BtnTwoClicked()
        {
            if (!CheckTimeEnough(3)) { return; }
            chapCtrl.Time -= 3;

            base.BtnTwoClicked();
        }


    }
}

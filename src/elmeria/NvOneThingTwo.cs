/*
 * A random event whose first choice adds a heart to girl1; when ifCheckActiveBtnA is set it
 * unlocks at PropA 3 or more, and PropA is not spent.
 */
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    public class NvOneThingTwo : BaseRandomThing
    {
        public override void BtnOneClicked()
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.ADD_PEOPLE_HEART, this, new PassString("girl1"));
            base.BtnOneClicked();
        }

        public override bool CheckActiveBtnOne()
        {
            if (chapCtrl.myProp.PropA >= 3)
            {
                return true;
            }
            else return false;
        }

    }
}

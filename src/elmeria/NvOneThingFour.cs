/*
 * A random event whose first choice adds a heart to girl1 at no cost and finishes; when
 * ifCheckActiveBtnA is set, that choice is enabled only while the player has the magic
 * magicKeyName.
 */
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    public class NvOneThingFour : BaseRandomThing
    {
        public string magicKeyName = "magic_A";

        public override void BtnOneClicked()
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.ADD_PEOPLE_HEART, this, new PassString("girl1"));
            base.BtnOneClicked();
        }
        public override bool CheckActiveBtnOne()
        {
            if (chapCtrl.myMagic.HasMagic(magicKeyName))
            {
                return true;
            }
            else return false;
        }

    }
}

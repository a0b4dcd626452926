/*
 * A random event whose first choice spends itemName through CostItem and adds a heart to girl1;
 * when ifCheckActiveBtnA is set, that choice is enabled only while HasItem reports the item.
 */
using UnityEngine;
using ZalviRix;

namespace elmeria
{
    public class NvOneThingThree : BaseRandomThing
    {
        public string itemName = "flowerA";
        public override void BtnOneClicked()
        {
            chapCtrl.myItem.CostItem(itemName);
            EventManager.Instance.PostNotification(EVENT_TYPE.ADD_PEOPLE_HEART, this, new PassString("girl1"));
            base.BtnOneClicked();
        }

        public override bool CheckActiveBtnOne()
        {
            if (chapCtrl.myItem.HasItem(itemName))
            {
                return true;
            }
            else return false;
        }

    }
}

/*
 * A random event whose first choice spends 2 time to add a heart to the person in peopleKey. Its
 * second choice spends 3 time to post a work change of 60, and the third keeps the base behaviour
 * and just finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalviRix;

namespace elmeria
{
    public class ChooseRandomThings : BaseRandomThing
    {
        [Header("子类变量")]
        public string peopleKey;

        public override void BtnOneClicked()
        {
            // Unlike CheckTimeEnough, a shortfall here only prints to the console, posts nothing,
            // and leaves the panel open.
            if (chapCtrl.Time >= 2)
            {
                chapCtrl.Time -= 2;
                PassString param = new PassString(peopleKey);
                EventManager.Instance.PostNotification(EVENT_TYPE.ADD_PEOPLE_HEART, this, param);
                Finish();
            }
            else
            {
                print("时间不够");
            }

        }
        public override void BtnTwoClicked()
        {
            if (chapCtrl.Time >= 3)
            {
                chapCtrl.Time -= 3;
                PassInt param = new PassInt(60);
                EventManager.Instance.PostNotification(EVENT_TYPE.WORK_CHANGE_ERAN, this, param);
                Finish();
            }
            else
            {
                print("时间不够");
            }
        }

    }
}

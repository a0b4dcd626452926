/*
 * Posts a configured event that carries passKey as a PassString when a goodwill value exactly
 * equals triggerGoodNum.
 */
using UnityEngine;

namespace elmeria
{
    public class PeopleTrigger : MonoBehaviour
    {

        [Header("传递的事件类型")]
        public EVENT_TYPE passType;
        [Header("传递的key")]
        public string passKey;

        [Header("好感度触发的心级")]
        public int triggerGoodNum;     

          

        void Start()
        {
            
        }

        public void OnTriggerHappened()
        {
            EventManager.Instance.PostNotification(passType ,this , new PassString(passKey));
        }



        public void CheckIfHappenSomething(int currentGood)
        {
            // The test is equality, not >=. With triggerGoodNum 3, a value of 3 posts, but a jump
            // from 2 to 4 posts nothing.
            if (currentGood == triggerGoodNum)
            {
                OnTriggerHappened();
            }
        }
    }
}

/*
 * Runs a clickable home character: each click plays a press animation, shows floating click text
 * and posts SELF_HOME_ANIM. When an animation completes, the skeleton goes back to a looping idle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class SelfHomePage : PageBase
    {
        private Transform manualClicker;
        private Button clickBtn;
        private Spine.Unity.SkeletonAnimation skeletonAnimation;
        /// <summary>
        /// Children are found by path, so renaming ClickBtn or ManualClicker breaks this lookup;
        /// skeletonAnimation is assigned after the listener but is only read when a click happens.
        /// </summary>
        private void Awake()
        {
            manualClicker = transform.Find("ClickBtn/ManualClicker");
            clickBtn = transform.Find("ClickBtn").GetComponent<Button>();
            clickBtn.onClick.RemoveAllListeners();
            clickBtn.onClick.AddListener(
                () =>
                {
                    GameManager.Instance.PlayAnimation(skeletonAnimation, GameManager.Instance.GetAnimationName("pressed",11,true), false);
                    MenuManager.Instance.PlayClickText(manualClicker.localPosition,clickBtn.transform,false);
                    EventManager.Instance.PostNotification(EVENT_TYPE.SELF_HOME_ANIM, this, null);
                }
            );

            skeletonAnimation = clickBtn.GetComponent<Spine.Unity.SkeletonAnimation>();
        }
        public override void Start()
        {
            // The Start and End handlers do nothing; only Complete acts, sending the character
            // back to idle after a press.
            skeletonAnimation.state.Start += delegate
            {
                return;
            };
            skeletonAnimation.state.End += delegate
            {
                return;
            };
            skeletonAnimation.state.Complete += delegate
            {
                GameManager.Instance.PlayAnimation(skeletonAnimation, GameManager.Instance.GetAnimationName("idle",1,false), true);
                return;
            };
        }
        public override void ReloadPage()
        {
            base.ReloadPage();
            // A reload resets the character to idle.
            GameManager.Instance.PlayAnimation(skeletonAnimation, GameManager.Instance.GetAnimationName("idle",1,false), true);
        }

    }
}

/*
 * Base for popups: subscribes to RELOAD_POPUP when an EventManager exists, scales in when enabled
 * and starts a scale-out tween when disabled.
 */
using DG.Tweening;
using UnityEngine;

namespace ZalviRix
{
    public class PopupBase : UIBase
    {
        public virtual void Awake()
        {
            if (EventManager.Instance != null)
            {
                EventManager.Instance.AddListener(EVENT_TYPE.RELOAD_POPUP, this);
            }
        }

        /// <summary>
        /// Resets scale to zero so each activation grows to full size over 0.3 seconds.
        /// </summary>
        public virtual void OnEnable()
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

        public virtual void OnDisable()
        {
            transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutBack);
        }

        public virtual void ReloadPopup()
        {
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Every subscribed popup runs ReloadPopup on each RELOAD_POPUP event, whatever the sender.
        /// </summary>
        public override void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
        {
            base.OnEvent(eventType, sender, param);

            if (eventType == EVENT_TYPE.RELOAD_POPUP)
                ReloadPopup();
        }
    }
}

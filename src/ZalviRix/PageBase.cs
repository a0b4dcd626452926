/*
 * Base for popup pages. While enabled, it listens for UPDATE_BUTTON_STATE and forwards it to
 * UpdateBtnState. ReloadPage caches the building controller's current building for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class PageBase : UIBase
    {
        public BuildingSO building;
        /// <summary>
        /// Subscribing in OnEnable and unsubscribing in OnDisable means disabled pages get no
        /// button-state refreshes.
        /// </summary>
        private void OnEnable()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_BUTTON_STATE, this);
        }

        private void OnDisable()
        {
            EventManager.Instance.RemoveListener(EVENT_TYPE.UPDATE_BUTTON_STATE, this);
        }

        public virtual void ReloadPage()
        {
            building = PoolManager.Instance.buildingController.building;
        }

        public virtual void UpdateBtnState()
        {
        }

        public override void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            base.OnEvent(eventType, sender, param);
            switch (eventType)
            {
                case EVENT_TYPE.UPDATE_BUTTON_STATE:
                    UpdateBtnState();
                    break;
            }
        }
    }
}

/*
 * Base of the game's views, pages and popups: a listener of the event center whose clicks are
 * guarded by isClickValid, which re-arms itself after a short cool-down.
 */
using UnityEngine;

namespace ZalviRix
{
    public class UIBase : MonoBehaviour, IListener
    {
        public bool isClickValid = true;
        private float clickTimer;

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
            if (isClickValid == false)
            {
                clickTimer += Time.deltaTime;
                if (clickTimer > 0.1f)
                {
                    isClickValid = true;
                    clickTimer = 0;
                }
            }
        }

        public virtual void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
        }
    }
}

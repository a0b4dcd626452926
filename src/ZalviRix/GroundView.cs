/*
 * Makes the ground's close button dismiss every popup: a click posts HIDE_ALL_POPUP unless the
 * pointer is over a 3D collider.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class GroundView : MonoBehaviour
    {
        public Button closeBtn;

        private void Awake()
        {
            closeBtn = transform.Find("CloseBtn").GetComponent<Button>();
        }

        void Start()
        {
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(() =>
            {
                if (!IsClickSprite())
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this);
                }
            });
        }

        /// <summary>
        /// Casts a ray from the main camera through the mouse position and returns true if it hits
        /// any collider at any distance; Physics.Raycast does not test 2D colliders.
        /// </summary>
        public bool IsClickSprite()
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                return true;
            }
            return false;
        }
    }
}

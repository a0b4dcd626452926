/*
 * Shows one tutorial step at a time under guideParent. GUIDE_STEP_START carries a PassInt step id
 * that picks the configured guide, and GUIDE_STEP_END hides it. GUIDE_START and GUIDE_END are
 * registered but fall through to the default case.
 */
using UnityEngine;

namespace ZalviRix
{
    public class GuideManager : MonoBehaviour,IListener
    {
        public Transform guideParent;
        public GameObject guideItem;

        private void Awake()
        {
            EventManager.Instance.AddListener(EVENT_TYPE.GUIDE_STEP_START, this);
            EventManager.Instance.AddListener(EVENT_TYPE.GUIDE_STEP_END, this);
            EventManager.Instance.AddListener(EVENT_TYPE.GUIDE_START, this);
            EventManager.Instance.AddListener(EVENT_TYPE.GUIDE_END, this);
        }
        private void ShowGuide(int guideId)
        {
            // Hides everything first, then reuses child 0, instantiating guideItem only when the
            // parent is empty, so at most one guide is visible.
            GameManager.Instance.HideAllChildren(guideParent);
            SingleGuideCtrl singleGuideCtrl = GameManager.Instance.GetChild(guideParent, 0, guideItem).GetComponent<SingleGuideCtrl>();
            singleGuideCtrl.singleGuide = DataManager.Instance.basicConfigure.guides[guideId];
            singleGuideCtrl.UpdateGuide();
        }
        private	void HideGuide()
        {
            GameManager.Instance.HideAllChildren(guideParent);
        }
        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            switch (eventType)
            {
                case EVENT_TYPE.GUIDE_STEP_START:
                    // param must be a PassInt for this cast.
                    ShowGuide(((PassInt)param).value);
                    break;
                case EVENT_TYPE.GUIDE_STEP_END:
                    HideGuide();
                    break;
                default:
                    break;
            }
        }
    }
}

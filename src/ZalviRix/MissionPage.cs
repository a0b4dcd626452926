/*
 * Shows the building controller's current mission and lets the player pay for and finish it. Awake
 * looks up all widgets by child path. ReloadPage fills in the photo, description and cost, or
 * shows the tips panel when there is no mission. UpdateBtnState enables the confirm button only
 * when the mission's cost can be met in its resource. Confirming subtracts that cost and posts
 * MISSION_END. DealMission does no balance check of its own, so payment relies on the button state
 * set by UpdateBtnState.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

namespace ZalviRix
{
    public class MissionPage : PageBase
    {
        public GameObject tips;
        public GameObject info;

        public Image photo;
        public Text descriptionText;
        public Text costText;
        public Button confirmBtn;

        public GameObject mask;

        /// <summary>
        /// Spine animation on the confirm button, played on each reload that finds a mission.
        /// </summary>
        private SkeletonAnimation skeletonAnimation;

        /// <summary>
        /// Cached by ReloadPage. DealMission and UpdateBtnState read this copy, so they act on the
        /// mission seen at the last reload.
        /// </summary>
        private MissionSO mission;

        private void Awake()
        {
            // These lookups overwrite any references set in the inspector. Each child path must
            // exist, or Awake throws a NullReferenceException.
            tips = transform.Find("Tips").gameObject;
            info = transform.Find("Info").gameObject;

            photo = transform.Find("Info/Photo").GetComponent<Image>();
            descriptionText = transform.Find("Info/Photo/Description").GetComponent<Text>();
            costText = transform.Find("Info/ConfirmBtn/Canvas/Zero/Cost").GetComponent<Text>();
            confirmBtn = transform.Find("Info/ConfirmBtn").GetComponent<Button>();
            mask = transform.Find("Info/ConfirmBtn/Canvas/Mask").gameObject;
            skeletonAnimation = confirmBtn.GetComponent<SkeletonAnimation>();
        }

        public override void ReloadPage()
        {
            base.ReloadPage();

            mission = PoolManager.Instance.buildingController.mission;

            if (mission != null)
            {
                tips.SetActive(false);
                info.SetActive(true);
                GameManager.Instance.PlayAnimation(skeletonAnimation, GameManager.Instance.GetAnimationName("first", 1, false), true);
                photo.sprite = DataManager.Instance.basicConfigure.missionPhotos[mission.id];
                descriptionText.text = mission.description;

                // Dialogue-end missions show their cost, beginner-magician missions show 0, and
                // any other end type leaves the previous cost text.
                switch (mission.endType)
                {
                    case MissionEndType.MissionDialogueEnd:
                        costText.text = mission.cost.ToString();
                        break;
                    case MissionEndType.BeBeginnerMagician:
                        costText.text = "0"; break;
                }

                // Rewired on each reload, so one click calls DealMission once against the current
                // mission.
                confirmBtn.onClick.RemoveAllListeners();
                confirmBtn.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayUiSound(MusicType.HOME_PAGE_PRESS_BTN);
                    DealMission();
                });
            }
            else
            {
                tips.SetActive(true);
                info.SetActive(false);
            }
        }

        public void DealMission()
        {
            if (mission != null)
            {
                switch (mission.endType)
                {
                    case MissionEndType.MissionDialogueEnd:
                        // Example: a Coin mission with cost 50 takes Coins from 120 to 70. Oppo
                        // and Cash work the same way, and any other cost type deducts nothing.
                        switch (mission.costType)
                        {
                            case MainResourceType.Coin:
                                GameManager.Instance.Coins -= mission.cost;
                                break;
                            case MainResourceType.Oppo:
                                GameManager.Instance.Oppos -= mission.cost;
                                break;
                            case MainResourceType.Cash:
                                GameManager.Instance.Cash -= mission.cost;
                                break;
                        }
                        break;
                    case MissionEndType.BeBeginnerMagician:
                        // No cost is taken; the mission only ends.
                        break;
                }
                //任务结束
                EventManager.Instance.PostNotification(EVENT_TYPE.MISSION_END, this);
            }
            else
            {
                // Runs when no mission is cached; it logs an error and posts no MISSION_END.
                Debug.LogError("不存在任务数据");
            }
        }


        public override void UpdateBtnState()
        {
            base.UpdateBtnState();

            if (mission != null)
            {
                // Only dialogue-end missions are gated by a resource check. Beginner-magician
                // missions always enable the button, and other end types leave it unchanged.
                switch (mission.endType)
                {
                    case MissionEndType.MissionDialogueEnd:
                        switch (mission.costType)
                        {
                            case MainResourceType.Coin:
                                // CheckCoin, CheckOppo and CheckCash decide affordability for
                                // their cost types; a cost type outside these three leaves the
                                // button unchanged.
                                if (GameManager.Instance.CheckCoin(mission.cost))
                                {
                                    SetConfirmBtnEnable();
                                }
                                else
                                {
                                    SetConfirmBtnDisable();
                                }
                                break;
                            case MainResourceType.Oppo:
                                if (GameManager.Instance.CheckOppo(mission.cost))
                                {
                                    SetConfirmBtnEnable();
                                }
                                else
                                {
                                    SetConfirmBtnDisable();
                                }
                                break;
                            case MainResourceType.Cash:
                                if (GameManager.Instance.CheckCash(mission.cost))
                                {
                                    SetConfirmBtnEnable();
                                }
                                else
                                {
                                    SetConfirmBtnDisable();
                                }
                                break;
                        }
                        break;
                    case MissionEndType.BeBeginnerMagician:
                        SetConfirmBtnEnable();
                        break;
                }
            }
        }


        /// <summary>
        /// The mask overlay follows the button: it is hidden while the button is interactable and
        /// shown while it is not.
        /// </summary>
        void SetConfirmBtnEnable()
        {
            confirmBtn.interactable = true;
            mask.SetActive(false);
        }

        void SetConfirmBtnDisable()
        {
            confirmBtn.interactable = false;
            mask.SetActive(true);
        }
    }
}

/*
 * Base for a random-event panel offering up to three choice buttons under "choose/". Awake locates
 * the buttons. OnEnable hides the panel unless its key is the parent's currentThing, and it
 * refreshes which buttons are interactable through overridable checks. Start binds each found
 * button to an overridable click handler. Subclasses apply costs and effects, then call Finish,
 * which reports randomThingKey to chapCtrl.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalviRix;

namespace elmeria
{
    public class BaseRandomThing : BaseCtrl
    {
        public string randomThingKey;
        [HideInInspector]
        public Button btnOne;
        [HideInInspector]
        public Button btnTwo;
        [HideInInspector]
        public Button btnThree;
        public bool ifCheckActiveBtnA;
        public bool ifCheckActiveBtnB;
        public bool ifCheckActiveBtnC;

        private bool hasBtnTwo;
        private bool hasBtnThree;

        public override void Awake()
        {
            base.Awake();
            // btnOne is required: if choose/btnOne is missing, GetComponent on the null Find
            // result throws; the other two buttons are optional.
            btnOne = transform.Find("choose/btnOne").GetComponent<Button>();
            hasBtnTwo = transform.Find("choose/btnTwo") != null;
            hasBtnThree = transform.Find("choose/btnThree") != null;
            if (hasBtnTwo) 
            {btnTwo = transform.Find("choose/btnTwo").GetComponent<Button>();}
            if (hasBtnThree) {
            btnThree = transform.Find("choose/btnThree").GetComponent<Button>();}
        }

        public void OnEnable() {
            // Runs on every activation, after Awake has found the buttons, so button availability
            // is re-evaluated each time the panel is shown.
            if (randomThingKey != fatherCtrl.currentThing)
            {
                gameObject.SetActive(false);
			}
			if (ifCheckActiveBtnA)
			{
                this.btnOne.interactable = CheckActiveBtnOne();
            }
            if (ifCheckActiveBtnB && hasBtnTwo)
            {
                btnTwo.interactable = CheckActiveBtnTwo();
            }
            if (ifCheckActiveBtnC && hasBtnThree)
            {
                btnThree.interactable = CheckActiveBtnThree();
            }

        }

        /// <summary>
        /// Start runs once per component, so listeners are not added again when the panel is
        /// re-enabled.
        /// </summary>
        public virtual void Start() {
            btnOne.onClick.AddListener(BtnOneClicked);
            if (btnTwo != null)
            {
                btnTwo.onClick.AddListener(BtnTwoClicked);
            }

            if (btnThree != null)
            {
                btnThree.onClick.AddListener(BtnThreeClicked);
            }
        }

        public virtual bool CheckActiveBtnOne() {
            return true;
        }
        public virtual bool CheckActiveBtnTwo() {
            return true;
        }
        public virtual bool CheckActiveBtnThree() {
            return true;
        }

        /// <summary>
        /// The default handlers close the event at no cost; overrides check and spend resources
        /// first, then call the base.
        /// </summary>
        public virtual void BtnOneClicked() {
            Finish();
        }

        public virtual void BtnTwoClicked() {
            Finish();
        }

        public virtual void BtnThreeClicked() {
            Finish();
        }

        /// <summary>
        /// Only checks; callers must deduct the time themselves. Time equal to the cost passes,
        /// e.g. Time 2 with inTime 2 returns true. Below the cost, an info notification is posted.
        /// </summary>
        public bool CheckTimeEnough(int inTime) {
            if (chapCtrl.Time < inTime) {
                EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("时间不够"));
                return false;
            }
            else return true;
        }

        public void Finish() {
            chapCtrl.FinishedCurrentThing(this.randomThingKey);
        }

    }
}

/*
 * A debug panel for editing game values and switching magics on or off. Each button parses its
 * input field with Convert, writes the number to a GameManager property, and clears the field;
 * empty fields are ignored. Each time the popup is enabled, ReloadPopup pairs every magic in
 * DataManager's list with the toggle at the same index. A TestMagicToggle then keeps that toggle
 * and the magic's IsActive flag in step.
 */
using UnityEngine;
using UnityEngine.UI;
using elmeria;

namespace ZalviRix
{
    public class TestMagicToggle : MonoBehaviour
    {
        public MagicSO magic;
        public Toggle toggle;
        public Text magicName;

        /// <summary>
        /// Shows the magic's name, sets the toggle from IsActive, then replaces the listener so
        /// later toggle changes write straight back to IsActive.
        /// </summary>
        public void UpdateToggle()
        {
            magicName.text = magic.magicName;
            // Changing isOn before the old listener is removed can invoke that listener. It reads
            // the magic field, which is already reassigned, and writes back the same value, so
            // nothing changes.
            if (magic.IsActive)
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }

            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener((value)=>
            {
                if(value)
                {
                    magic.IsActive = true;
                }
                else
                {
                    magic.IsActive = false;
                }
            });    
        }
    }
    public class TestPopup : PopupBase
    {
        public InputField timeInout;
        public Button timeBtn;

        public InputField coinInout;
        public Button coinBtn;

        public InputField cashInout;
        public Button cashBtn;

        public InputField gxInout;
        public Button gxBtn;
        public InputField lxInout;
        public Button lxBtn;
        public InputField llInout;
        public Button llBtn;
        public InputField knowladgeInout;
        public Button knowladgeBtn;
        public InputField expInout;
        public Button expBtn;


        public Transform toggleParent;
        public Toggle[] toggles;
        public override void Awake()
        {
            base.Awake();

            // Collected once; GetComponentsInChildren without arguments skips inactive objects, so
            // only toggles that are active at Awake are used.
            toggles = toggleParent.GetComponentsInChildren<Toggle>();
        }
        public override void Start()
        {
            base.Start();

            // Each listener is added once, in Start. A non-numeric entry makes Convert throw a
            // FormatException, so the property is not set and the field keeps its text.
            timeBtn.onClick.AddListener(() =>
            {
                if (timeInout.text != "")
                {
                    GameManager.Instance.Oppos = System.Convert.ToInt32(timeInout.text);
                    timeInout.text = "";
                }
            });

            coinBtn.onClick.AddListener(() =>
            {
                if (coinInout.text != "")
                {
                    // Coins is the only value parsed as a double; the others use ToInt32, which
                    // also throws on values outside the int range.
                    GameManager.Instance.Coins = System.Convert.ToDouble(coinInout.text);
                    coinInout.text = "";
                }
            });

            cashBtn.onClick.AddListener(() =>
            {
                if (cashInout.text != "")
                {
                    GameManager.Instance.Cash = System.Convert.ToInt32(cashInout.text);
                    cashInout.text = "";
                }
            });

            gxBtn.onClick.AddListener(() =>
            {
                if (gxInout.text != "")
                {
                    GameManager.Instance.PropA = System.Convert.ToInt32(gxInout.text);
                    gxInout.text = "";
                }
            });

            lxBtn.onClick.AddListener(() =>
            {
                if (lxInout.text != "")
                {
                    GameManager.Instance.PropB = System.Convert.ToInt32(lxInout.text);
                    lxInout.text = "";
                }
            });

            llBtn.onClick.AddListener(() =>
            {
                if (llInout.text != "")
                {
                    GameManager.Instance.PropC = System.Convert.ToInt32(llInout.text);
                    llInout.text = "";
                }
            });

            knowladgeBtn.onClick.AddListener(() =>
            {
                if (knowladgeInout.text != "")
                {
                    GameManager.Instance.Knowledge = System.Convert.ToInt32(knowladgeInout.text);
                    knowladgeInout.text = "";
                }
            });

            expBtn.onClick.AddListener(() =>
            {
                if (expInout.text != "")
                {
                    GameManager.Instance.Exp = System.Convert.ToInt32(expInout.text);
                    expInout.text = "";
                }
            });
        }

        public override void OnEnable()
        {
            base.OnEnable();
            // Reloading on every enable refreshes the toggles each time the popup is shown.
            ReloadPopup();
        }

        public override void ReloadPopup()
        {
            base.ReloadPopup();
            // toggles must have at least as many entries as allMagicList, because toggles[i] is
            // indexed by the magic's position.
            for (int i = 0; i < DataManager.Instance.allMagicList.Count; i++)
            {
                MagicSO magicSO = DataManager.Instance.allMagicList[i];
                TestMagicToggle magic = toggles[i].GetComponent<TestMagicToggle>();
                magic.magic = magicSO;
                magic.UpdateToggle();

            }

        }
    }
}

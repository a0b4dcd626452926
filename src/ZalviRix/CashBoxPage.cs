/*
 * Trades opportunity points for cash at the configured rates. The exchange button is enabled only
 * when enough points are held; a completed exchange clears SisterCsahBoxTap and posts
 * RELOAD_POPUP.
 */
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;

namespace ZalviRix
{
    public class CashBoxPage : PageBase
    {
        public Text costText;
        public Text gainText;
        //用机会点换现金
        public Button openBtn;

    

        private void Awake()
        {
            costText=transform.Find("Cost").GetComponent<Text>();
            gainText=transform.Find("Gain").GetComponent<Text>();
            openBtn=transform.Find("OpenBtn").GetComponent<Button>();

        }

        /// <summary>
        /// The handler is bound only when the exchange is possible, removed first so repeated
        /// reloads keep one copy.
        /// </summary>
        public override void ReloadPage()
        {
            base.ReloadPage();

            costText.text = "消耗：" + DataManager.Instance.basicConfigure.oppoCost.ToString()+"机会点";
            gainText.text = "获得：" + DataManager.Instance.basicConfigure.cashGain.ToString() + "现金";
            if (CheckOpen())
            {
                openBtn.interactable = true;
                openBtn.onClick.RemoveListener(OpenCashBox);
                openBtn.onClick.AddListener(OpenCashBox);
            }
            else
            {
                openBtn.interactable = false;
            }
        }

        private bool CheckOpen()
        {
          
            // Equality suffices: with oppoCost 3 and Oppos 3 the exchange is allowed and leaves
            // Oppos at 0.
            if (DataManager.Instance.basicConfigure.oppoCost<=GameManager.Instance.Oppos)
            {
                return true;
            }
            else
            {
                Debug.Log("建筑等级不够或机会点不足");
                return false;
            }
        }

        private void OpenCashBox()
        {
            GameManager.Instance.Oppos -= DataManager.Instance.basicConfigure.oppoCost;
            GameManager.Instance.Cash += DataManager.Instance.basicConfigure.cashGain;
            // Once this is false, BuildingPopup hides the cash-box tab on its next toggle refresh.
            DialogueLua.SetVariable("SisterCsahBoxTap", false);
            EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP, this);
            
        }
    }
}

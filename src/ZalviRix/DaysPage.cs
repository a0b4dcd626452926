/*
 * Shows the offer of an extra day in the week. The background, artwork, text colours and inline
 * icon tags follow the current time of day. The text and button depend on whether GameManager
 * still has days to give. Clicking ends any guide step, adds the day, saves, closes popups and
 * posts a message. The button is interactable only while days remain and the bulb check passes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
/// <summary>
/// 时间换开关领取几天 硬币领取几天，类似于这种
/// </summary>
namespace ZalviRix
{
    public class DaysPage : PageBase
    {
        public Image daysBg;
        public Image paint;
        public Button getDaysBtn;

        public TMP_Text descTMP;
        public TMP_Text btnTMP;
        public TMP_Text nameTMP;

        public int currentIndex = 0;
        public List<int> consumeBulbList;

        private void Awake()
        {
            // Supplies the images that the <sprite=N> tags built in ReloadPage index into.
            descTMP.spriteAsset = Resources.Load<TMP_SpriteAsset>("Sprite Assets/DaysIcon");
            // The listener is wired once in Awake rather than on each reload, so the click handler
            // is never doubled.
            getDaysBtn.onClick.RemoveAllListeners();
            getDaysBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.ACHIEVE_GET);
                GetDaysBtnClick();
            });
        }

        public override void ReloadPage()
        {
            base.ReloadPage();

            daysBg.sprite = DataManager.Instance.basicConfigure.daysBgSprites[MapManager.Instance.CurrentTime];
            paint.sprite = DataManager.Instance.basicConfigure.daysPaintSprites[MapManager.Instance.CurrentTime];

            // The defaults match Morning, so a time value outside the three cases keeps the first
            // icon pair and the text's existing colours.
            string coinIcon = "<sprite=0>";
            string geIcon = "<sprite=3>";

            switch (MapManager.Instance.CurrentTime)
            {
                case TimeType.Morning:
                    coinIcon = "<sprite=0>";
                    geIcon = "<sprite=3>";
                    descTMP.color = new Color(0.4509804f, 0.6980392f, 0.6862745f);
                    nameTMP.color = new Color(0.4509804f, 0.6980392f, 0.6862745f);
                    break;
                case TimeType.Afternoon:
                    coinIcon = "<sprite=1>";
                    geIcon = "<sprite=4>";
                    descTMP.color = new Color(0.5882353f, 0.345098f, 0.427451f);
                    nameTMP.color = new Color(0.5882353f, 0.345098f, 0.427451f);
                    break;
                case TimeType.Evening:
                    coinIcon = "<sprite=2>";
                    geIcon = "<sprite=5>";
                    descTMP.color = new Color(1f, 0.9921569f, 0.7843137f);
                    nameTMP.color = new Color(1f, 0.9921569f, 0.7843137f);
                    break;
            }

            if (GameManager.Instance.HasDays())
            {
                getDaysBtn.gameObject.SetActive(true);
                // For Afternoon the text reads 消耗 <cost> <sprite=1>，获得新的一天。(+3<sprite=4>). The
                // cost comes from CurrentDayConsume and is formatted by FormatNumberViaChinese.
                descTMP.text = string.Format("消耗 {0} {1}，获得新的一天。(+3{2})", GameManager.Instance.CurrentDayConsume().FormatNumberViaChinese(), coinIcon, geIcon);
            }
            else
            {
                // With no days left, the button is hidden entirely, not just disabled.
                getDaysBtn.gameObject.SetActive(false);
                descTMP.text = string.Format("一周结束了，再也没有更多的时间了。");
            }

        }

        public void GetDaysBtnClick()
        {
            if (GameManager.Instance.CheckGuide())
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_END, this);
            }
            // The day is added before the save, so the saved basic data already includes it.
            // Popups are then reloaded and hidden before the info message is posted.
            GameManager.Instance.AddDays();
            SaveManager.Instance.SaveGameBasic();
            //关闭，显示后续信息
            EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP, this);
            EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this);
            //打印信息
            EventManager.Instance.PostNotification(EVENT_TYPE.INFO_JUST_INFO, this, new PassString("原来这周还没过完(获得一天)"));
        }

        public override void UpdateBtnState()
        {
            base.UpdateBtnState();
            //计算是否能领取

            if (building != null)
            {
                // Visibility depends only on HasDays, but interactability also needs
                // HasEnoughBuld. Without a building, the button keeps whatever state it had.
                if ((GameManager.Instance.HasDays() && GameManager.Instance.HasEnoughBuld()))
                {
                    getDaysBtn.interactable = true;
                    return;
                }
                getDaysBtn.interactable = false;
            }
        }
    }
}

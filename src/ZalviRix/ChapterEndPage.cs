/*
 * Drives the end-of-chapter popup. Each reload may advance a pending guide step, shows or hides
 * the ad offer, rewires both buttons and sets the end-button label. The end button clears any
 * guide state and hides popups. It then triggers an ending, posts a plain chapter-finish notice
 * with an analytics event, or reloads the chapter. The choice rests on LevelManager's current
 * level and GameManager's chapter flags.
 */
using UnityEngine;
using UnityEngine.UI;
using TapTap.TapDB;

namespace ZalviRix
{
    public class ChapterEndPage : PageBase
    {
        public Button adsBtn;
        public Button endBtn;
        public Text endText;

        public override void Start()
        {
            base.Start();
        }
        public override void ReloadPage()
        {
            base.ReloadPage();

            //红点引导，第一章结束时切换出场景的场景
            if (GameManager.Instance.CheckGuide())
            {
                // The guide moves forward only from step 8 to step 9; at any other step guideId
                // stays as it is and no guide event is posted.
                if (GameManager.Instance.guideId == 8)
                {
                    GameManager.Instance.guideId = 9;
                    EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_START, this, new PassInt(9));
                }
            }

            // The ad panel is hidden on level 0, while isInDay8 is set, or when AdsManager has no
            // cached ad. The end button is then centred at x 0; otherwise it moves to x -230 to
            // share the row with the ad button.
            if (LevelManager.Instance.CurrentLevel == 0 || GameManager.Instance.isInDay8 || !AdsManager.Instance.eightAdCached)
            {
                adsBtn.transform.parent.gameObject.SetActive(false);
                endBtn.transform.localPosition = new Vector3(0, endBtn.transform.localPosition.y);
            }
            else
            {
                adsBtn.transform.parent.gameObject.SetActive(true);
                endBtn.transform.localPosition = new Vector3(-230, endBtn.transform.localPosition.y);
            }

            // ReloadPage runs on every reload, so the old listeners are removed first; otherwise
            // one click would fire several ad requests.
            adsBtn.onClick.RemoveAllListeners();
            adsBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.HOME_PAGE_PRESS_BTN);

                // isClickValid comes from the base class; once it is cleared, further taps only
                // log a message instead of requesting another ad.
                if (isClickValid)
                {
                    isClickValid = false;
                    AdsManager.Instance.ShowExpressRewardAd(AdsGainType.DayEight);
                }
                else
                {
                    Debug.Log("点击太过频繁，请稍后再试。");
                }
            });

            endBtn.onClick.RemoveAllListeners();
            endBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.HOME_PAGE_PRESS_BTN);

                //清除所有红点引导
                if (GameManager.Instance.CheckGuide())
                {
                    // With the guide active, the end step is posted, and guideId -1 together with
                    // isGuideEnd mark the guide as finished; the basic save runs straight away.
                    EventManager.Instance.PostNotification(EVENT_TYPE.GUIDE_STEP_END, this);
                    GameManager.Instance.guideId = -1;
                    GameManager.Instance.isGuideEnd = true;

                    //手动存档
                    SaveManager.Instance.SaveGameBasic();
                }

                EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this);

                //页面关闭后的各项逻辑
                if (LevelManager.Instance.CurrentLevel == 5)
                {
                    //结局一(触发结局)；
                    DataManager.Instance.TriggerEnding("Nothing");
                }
                else if (LevelManager.Instance.CurrentLevel == 0 || GameManager.Instance.chapTarget == ChapTarget.Freedom || GameManager.Instance.hasGot)
                {
                    // This branch runs for level 0, a Freedom chapter target or hasGot set; every
                    // other level except 5 reloads the chapter instead.
                    EventManager.Instance.PostNotification(EVENT_TYPE.INFO_WITH_NOTHING, this);

                    // Builds the event properties by hand. For level 3 the payload becomes
                    // {"#chapNum": "3","#withTarget": "…"}, where the target is the text from
                    // ToNeededString, and both values are quoted as strings.
                    string propStr = string.Format("\"#chapNum\": \"{0}\",\"#withTarget\": \"{1}\"", LevelManager.Instance.CurrentLevel, GameManager.Instance.chapTarget.ToNeededString());
                    string jsonData = "{" + propStr + "}";
                    TapDB.TrackEvent("#finish_chapter", jsonData);
                }
                else
                {
                    //重开当前章节
                    EventManager.Instance.PostNotification(EVENT_TYPE.INFO_WITH_RELOAD, this);
                }
            });

            // Level 5 gets the plain ending label, since its end button triggers an ending rather
            // than closing a chapter.
            if (LevelManager.Instance.CurrentLevel == 5)
            {
                endText.text = "结束";
            }
            else
            {
                endText.text = "结束本章";
            }
        }
    }
}

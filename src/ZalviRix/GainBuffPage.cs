/*
 * Explains and offers the gain buff ad. The text shows the configured duration and multiplier; for
 * example, gainBuffTime 30 and buffRate 2 give 在30秒内收益提升2倍. The button requests a GainBuff reward
 * ad.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class GainBuffPage : PageBase
    {

        public Button adsBtn;
        public Text descText;

        public override void ReloadPage()
        {
            base.ReloadPage();
            descText.text = string.Format("观看广告<color=#589b2a>在{0}秒内收益提升{1}倍！</color>", DataManager.Instance.basicConfigure.gainBuffTime, DataManager.Instance.basicConfigure.buffRate);

            adsBtn.onClick.RemoveAllListeners();
            adsBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.HOME_PAGE_PRESS_BTN);
                AdsManager.Instance.ShowExpressRewardAd(AdsGainType.GainBuff);
            });
        }
    }
}

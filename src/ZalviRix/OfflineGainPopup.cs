/*
 * Offline earnings popup: each RELOAD_POPUP event, handled in PopupBase, refreshes the shown gain
 * from OfflineManager and rebinds the ad and close buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalviRix
{
    public class OfflineGainPopup : PopupBase
    {
        public Text offlineGain;
        public Button adsGainBtn;
        public Button closeBtn;


        /// <summary>
        /// Listeners are cleared before each rebind, so repeated reloads leave one handler per
        /// button. The ad button loads offline ads only while isClickValid is true; other presses
        /// just log.
        /// </summary>
        public override void ReloadPopup()
        {
            base.ReloadPopup();

            offlineGain.text = Tools.FormatNumberViaChinese(OfflineManager.Instance.GetOfflineGain());
            
            adsGainBtn.onClick.RemoveAllListeners();
            adsGainBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.ACHIEVE_GET);
                if (isClickValid)
                {
                    isClickValid = false;
                    AdsManager.Instance.LoadOfflineAds();
                }
                else
                {
                    Debug.Log("点击太过频繁，请稍后再试。");
                }
            });
            
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayUiSound(MusicType.ACHIEVE_GET);
                Close();
            });

        }
    }
}

/*
 * Loads and plays Pangle rewarded videos for three rewards: offline coins, the day-eight extra
 * chances and a timed income buff. Each load request carries its AdsGainType into the nested
 * listeners, which store the loaded ad in this singleton's field for that type. Once the video is
 * cached, the listener either plays it at once (offline) or raises the matching cached flag so the
 * UI can offer it later. When the SDK verifies the reward, DealAdsGain pays it out and saves, and
 * DisposeAds clears that slot; the buff slot then starts loading its next ad right away. InitSDK
 * runs first and preloads the day-eight and buff ads.
 */
using ByteDance.Union;
using System;
using System.Timers;
using UnityEngine;

namespace ZalviRix
{
    public sealed class AdsManager : MonoBehaviour
    {
        private static AdsManager instance;
        public static AdsManager Instance
        { 
            get => instance;
            set
            {
                
            }
        }
        //掉线补偿广告位
        public string offlineSlotID = "YOUR_OFFLINE_SLOT_ID";
        //周目广告位
        public string eightSlotID = "YOUR_REWARD_SLOT_ID";
        //增益buff广告位
        public string buffSlotID = "YOUR_REWARD_SLOT_ID";
        /// <summary>
        /// eightAdCached and buffAdCached are set by the listeners' OnRewardVideoCached and cleared
        /// by DisposeAds. They tell the UI whether a video can be shown straight away.
        /// </summary>
        public bool offlineAdCached = false;
        /// <summary>
        /// Each ad field holds the last ad loaded for its type. OnRewardVideoAdLoad fills it, and
        /// LoadExpressRewardAd disposes it before starting a new request.
        /// </summary>
        [HideInInspector]
        public RewardVideoAd offlineRewardAd;
        public bool eightAdCached = false;
        [HideInInspector]
        public RewardVideoAd eightRewardAd;
        public bool buffAdCached = false;
        [HideInInspector]
        public RewardVideoAd buffRewardAd;
        /// <summary>
        /// The first instance becomes the singleton; a duplicate destroys its whole GameObject.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        public void InitSDK()
        {
            // This callback runs whether or not initialization succeeded, since success is only
            // logged. The day-eight ad is not preloaded once its reward has set isInDay8, and the
            // buff ad is skipped while one is already cached.
            Pangle.InitializeSDK((success,message) => {
                Debug.Log("`````````````````初始化``````"+success.ToString()+"-----"+message);
                if (!GameManager.Instance.isInDay8)
                {
                    Instance.LoadEightAds();
                }
                if (!Instance.buffAdCached)
                {
                    Instance.LoadGainBuffAds();
                }
            });
        }
        /// <summary>
        /// The offline ad plays as soon as it is cached, so its watch event is tracked here at load
        /// time. The other two ads are tracked in ShowExpressRewardAd.
        /// </summary>
        public void LoadOfflineAds()
        {
            LoadExpressRewardAd(AdsGainType.Offline,offlineSlotID);
            SendTapDB("offline");
        }
        public void LoadEightAds()
        {
            LoadExpressRewardAd(AdsGainType.DayEight,eightSlotID);
        }
        public void LoadGainBuffAds()
        {
            LoadExpressRewardAd(AdsGainType.GainBuff,buffSlotID);
        }
        /// <summary>
        /// 广告结算奖励
        /// </summary>
        /// <param name="type"></param>
        private void DealAdsGain(AdsGainType type)
        {
            // Pays out the reward for the verified ad type.
            switch (type)
            {
                case AdsGainType.Offline:
                // Adds the offline amount that OfflineManager has already computed; this method
                // does not recompute it.
                GameManager.Instance.Coins += OfflineManager.Instance.currentOfflineGain;
                EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this, null);
                break;
                case AdsGainType.DayEight:
                // Setting isInDay8 stops InitSDK from preloading another day-eight ad. The reward
                // itself adds 3 to Oppos.
                GameManager.Instance.isInDay8 = true;
                GameManager.Instance.Oppos += 3;
                EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this, null);
                break;
                case AdsGainType.GainBuff:
                // gainRate is set before UpdateCoinsPerSecond so the recalculated income uses the
                // buff rate. buffStartTime marks when the timed buff began.
                GameManager.Instance.gainRate = DataManager.Instance.basicConfigure.buffRate;
                GameManager.Instance.isInBuff = true;
                GameManager.Instance.UpdateCoinsPerSecond();
                GameManager.Instance.buffStartTime = System.DateTime.Now;
                GameManager.Instance.isOfferBuffAds = false;
                EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_GAIN_BUFF_TIPS, this, null);
                EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_ALL_POPUP, this, null);
                break;
                case AdsGainType.None:
                break;
            }
            // The game is saved after every type, None included, so a granted reward persists even
            // if the app closes right after the ad.
            SaveManager.Instance.SaveGameByES3(false);
        }
        public void SendTapDB(string inStr)
        {
            // Builds a one-property JSON object; for example, "offline" gives {"#ad_location":
            // "offline"}. inStr is inserted unescaped, so callers pass plain tags without quotes
            // or backslashes.
            string propStr = string.Format("\"#ad_location\": \"{0}\"", inStr);
            string jsonStr = "{" + propStr + "}";
            global::TapTap.TapDB.TapDB.TrackEvent("#watch_ad", jsonStr);
        }
        public int getScreenOrientationConfig(){
            return screenOrientation;
        }
        private ByteDance.Union.AdNative adNative;
        /// <summary>
        /// The AdNative is created once on first use and then reused, but
        /// RequestPermissionIfNecessary runs on every access, not only the first.
        /// </summary>
        private ByteDance.Union.AdNative AdNative {
            get {
                if (adNative == null)
                {
                    adNative = SDK.CreateAdNative();
                }
                SDK.RequestPermissionIfNecessary();
                return adNative;
            }
        }
        private int screenOrientation; //屏幕方向：1上下，2左右
        /// <summary>
        /// Starts loading a new ad for type. The result arrives later through
        /// RewardVideoAdListener, so the ad field stays null until OnRewardVideoAdLoad runs.
        /// </summary>
        public void LoadExpressRewardAd(AdsGainType type, string slotID)
        {
            // Releases the previous ad of this type first, so the field only ever holds the newest
            // load.
            switch (type)
            {
                case AdsGainType.Offline:
                    if (offlineRewardAd != null)
                    {
                        offlineRewardAd.Dispose();
                        offlineRewardAd = null;
                    }
                    break;
                case AdsGainType.DayEight:
                    if (eightRewardAd != null)
                    {
                        eightRewardAd.Dispose();
                        eightRewardAd = null;
                    }
                    break;
                case AdsGainType.GainBuff:
                    if (buffRewardAd != null)
                    {
                        buffRewardAd.Dispose();
                        buffRewardAd = null;
                    }
                    break;
            }
            string finalSlotId = slotID;
            if (getScreenOrientationConfig() ==1)
            {
                finalSlotId = slotID;
            }
            // 注意：创建AdSlot.Builder时建议传递正确的广告宽高，
            // 尤其当广告位ID支持多种模板、如左右或上下广告时，传递宽高会影响广告填充的结果。
            AdSlot adSlot = new AdSlot.Builder()
                .SetCodeId(finalSlotId)
                .SetSupportDeepLink(true)
                .SetImageAcceptedSize(1080, 1920)
                .SetUserID("user123") 
                .SetMediaExtra("media_extra") 
                .SetOrientation(AdOrientation.Horizontal)
                .Build();
            // The listener is built with type so its callbacks write to the right field and flag.
            AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(type));
        }
        /// <summary>
        /// Plays the stored ad for type. If that ad has not loaded yet, the call logs an error and
        /// does nothing, so the cached flags are the signal that showing will work.
        /// </summary>
        public void ShowExpressRewardAd(AdsGainType type)
        {
            switch (type)
            {
                case AdsGainType.Offline:
                    if (offlineRewardAd == null)
                    {
                        Debug.LogError("请先加载广告");
                        return;
                    }
                    Debug.Log("开始播放广告");
                    offlineRewardAd.ShowRewardVideoAd();
                    break;
                case AdsGainType.DayEight:
                    if (eightRewardAd == null)
                    {
                        Debug.LogError("请先加载广告");
                        return;
                    }
                    Debug.Log("开始播放广告");
                    eightRewardAd.ShowRewardVideoAd();
                    SendTapDB("week8");
                    break;
                case AdsGainType.GainBuff:
                    if (buffRewardAd == null)
                    {
                        Debug.LogError("请先加载广告");
                        return;
                    }
                    Debug.Log("开始播放广告");
                    buffRewardAd.ShowRewardVideoAd();
                    SendTapDB("3min");
                    break;
            }
        }
        /// <summary>
        /// 释放广告
        /// </summary>
        public void DisposeAds(AdsGainType type)
        {
            // Releases the used ad. DayEight clears its flag and posts RELOAD_POPUP but
            // does not reload. GainBuff clears its flag and immediately requests a fresh buff ad,
            // so the next offer can be prepared.
            switch (type)
            {
                case AdsGainType.Offline:
                    if (offlineRewardAd!=null)
                    {
                        offlineRewardAd.Dispose();
                        offlineRewardAd = null;
                    }
                    break;
                case AdsGainType.DayEight:
                    if (eightRewardAd!=null)
                    {
                        eightRewardAd.Dispose();
                        eightRewardAd = null;
                    }
                    eightAdCached = false;
                    EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP,this,null);
                    break;
                case AdsGainType.GainBuff:
                    if (buffRewardAd!=null)
                    {
                        buffRewardAd.Dispose();
                        buffRewardAd = null;
                    }
                    buffAdCached=false;
                    LoadGainBuffAds();
                    EventManager.Instance.PostNotification(EVENT_TYPE.HIDE_GAIN_BUFF_TIPS, this, null);
                    EventManager.Instance.PostNotification(EVENT_TYPE.RELOAD_POPUP,this,null);
                    break;
            }
        }
    
        /// <summary>
        /// Receives load results for the one AdsGainType fixed when it was constructed, and writes
        /// them back through AdsManager.Instance.
        /// </summary>
        private sealed class RewardVideoAdListener : IRewardVideoAdListener
        {
            private AdsGainType adsGainType;
            public RewardVideoAdListener(AdsGainType adsGainType)
            {
                this.adsGainType = adsGainType;
            }
            public void OnError(int code, string message)
            {
            }

            public void OnRewardVideoAdLoad(RewardVideoAd ad)
            {
                Debug.Log("OnRewardVideoAdLoad");
                // The interaction and download listeners get the same type, so OnRewardVerify pays
                // the reward for this slot.
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(adsGainType));
                ad.SetDownloadListener(new AppDownloadListener(adsGainType));
                switch (adsGainType)
                {
                    case AdsGainType.Offline:
                        AdsManager.Instance.offlineRewardAd = ad;
                        break;
                    case AdsGainType.DayEight:
                        AdsManager.Instance.eightRewardAd = ad;
                        break;
                    case AdsGainType.GainBuff:
                        AdsManager.Instance.buffRewardAd = ad;
                        break;
                }
            }

            public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
            {
            }

            public void OnRewardVideoCached()
            {
                Debug.Log("OnRewardVideoCached");
                // A cached video can be played. Offline ads are shown immediately, while the other
                // two only raise their flag for the UI.
                switch (adsGainType)
                {
                    case AdsGainType.Offline:
                        AdsManager.instance.ShowExpressRewardAd(AdsGainType.Offline);
                        break;
                    case AdsGainType.DayEight:
                        AdsManager.Instance.eightAdCached = true;
                        Debug.Log("eightAdCached:"+AdsManager.Instance.eightAdCached.ToString());
                        break;
                    case AdsGainType.GainBuff:
                        AdsManager.Instance.buffAdCached = true;
                        Debug.Log("buffAdCached:"+AdsManager.Instance.buffAdCached.ToString());
                        break;
                }
            }
        }
        /// <summary>
        /// Routes results the same way as RewardVideoAdListener, except that OnError logs the error
        /// message.
        /// </summary>
        private sealed class ExpressRewardVideoAdListener : IRewardVideoAdListener
        {
            private AdsGainType adsGainType;
            public ExpressRewardVideoAdListener(AdsGainType adsGainType)
            {
                this.adsGainType = adsGainType;
            }
            public void OnError(int code, string message)
            {
                Debug.LogError("OnRewardError: " + message);
            }

            public void OnRewardVideoAdLoad(RewardVideoAd ad)
            {
                Debug.Log("OnRewardVideoAdLoad");
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(adsGainType));
                ad.SetDownloadListener(new AppDownloadListener(adsGainType));
                switch (adsGainType)
                {
                    case AdsGainType.Offline:
                        AdsManager.Instance.offlineRewardAd = ad;
                        break;
                    case AdsGainType.DayEight:
                        AdsManager.Instance.eightRewardAd = ad;
                        break;
                    case AdsGainType.GainBuff:
                        AdsManager.Instance.buffRewardAd = ad;
                        break;
                }
                
            }

            public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
            {
            }

            public void OnRewardVideoCached()
            {
                Debug.Log("OnExpressRewardVideoCached");
                switch (adsGainType)
                {
                    case AdsGainType.Offline:
                        AdsManager.instance.ShowExpressRewardAd(AdsGainType.Offline);
                        break;
                    case AdsGainType.DayEight:
                        AdsManager.Instance.eightAdCached = true;
                        Debug.Log("eightAdCached:"+AdsManager.Instance.eightAdCached.ToString());
                        break;
                    case AdsGainType.GainBuff:
                        AdsManager.Instance.buffAdCached = true;
                        Debug.Log("buffAdCached:"+AdsManager.Instance.buffAdCached.ToString());
                        break;
                }
            }
        }
        
        /// <summary>
        /// Only OnRewardVerify changes game state; the other callbacks only log.
        /// </summary>
        private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
        {
            private AdsGainType adsGainType;
            public RewardAdInteractionListener(AdsGainType adsGainType)
            {
                this.adsGainType = adsGainType;
            }
            public void OnAdShow()
            {
                Debug.Log("rewardVideoAd show");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("rewardVideoAd bar click");
            }

            public void OnAdClose()
            {
                Debug.Log("rewardVideoAd close");
            }

            public void OnVideoComplete()
            {
                Debug.Log("rewardVideoAd complete");
            }

            public void OnVideoError()
            {
                Debug.LogError("rewardVideoAd error");
            }

            public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                Debug.Log("verify:" + rewardVerify
                          + " amount:" + rewardAmount
                          + " name:" + rewardName);
                // A verified reward is granted and saved before DisposeAds clears the slot and,
                // for GainBuff, reloads it.
                if (rewardVerify)
                {
                    AdsManager.Instance.DealAdsGain(adsGainType);
                }
                AdsManager.Instance.DisposeAds(adsGainType);
            }
        }

        /// <summary>
        /// Download callbacks for ads that offer an app download; they only log and change no
        /// state.
        /// </summary>
        private sealed class AppDownloadListener : IAppDownloadListener
        {
            private AdsGainType adsGainType;
            public AppDownloadListener(AdsGainType adsGainType)
            {
                this.adsGainType = adsGainType;
            }
            public void OnIdle()
            {
            }

            public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("下载中，点击下载区域暂停");
            }

            public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("下载暂停，点击下载区域继续");
            }

            public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.LogError("下载失败，点击下载区域重新下载");
            }

            public void OnDownloadFinished(long totalBytes, string fileName, string appName)
            {
                Debug.Log("下载完成，点击下载区域重新下载");
            }

            public void OnInstalled(string fileName, string appName)
            {
                Debug.Log("安装完成，点击下载区域打开");
            }
        }
    }
}

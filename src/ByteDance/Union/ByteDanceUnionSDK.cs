/*
 * Declares the Unity-side vocabulary of the Pangle ad SDK: enums for slot type and orientation,
 * and listener interfaces that game code implements to receive results. Load listeners pair
 * OnError(code, message) with a load callback that hands over the loaded ad object, so an
 * implementation must handle both a failure path and a success path. Interaction listeners receive
 * show, click, close, skip and video events for an ad that is already loaded. The download
 * listener reports app-download progress as byte counts.
 */
using System.Collections.Generic;
using AOT;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// ad slot type
    /// </summary>
    public enum AdSlotType
    {
        /// <summary>
        /// banner
        /// </summary>
        Banner = 0,

        /// <summary>
        /// interaction ad
        /// </summary>
        InteractionAd = 1,

        /// <summary>
        /// splash ad
        /// </summary>
        Splash = 2,

        /// <summary>
        /// cached splash ad
        /// </summary>
        CachedSplash = 3,

        /// <summary>
        /// feed ad
        /// </summary>
        Feed = 4,

        /// <summary>
        /// reward video ad
        /// </summary>
        RewardVideo = 5,

        /// <summary>
        /// full screen video ad
        /// </summary>
        FullScreenVideo = 6,

        /// <summary>
        /// draw feed ad
        /// </summary>
        DrawFeed = 7
    }

    /// <summary>
    /// ad orientation type
    /// </summary>
    public enum AdOrientation
    {
        /// <summary>
        /// vertical
        /// </summary>
        Vertical = 0,

        /// <summary>
        /// horizontal
        /// </summary>
        Horizontal = 1
    }

    /// <summary>
    /// bu download listener
    /// </summary>
    public interface IAppDownloadListener
    {
        /// <summary>
        /// 空闲
        /// </summary>
        void OnIdle();

        /// <summary>
        /// DownloadActive
        /// </summary>
        /// <param name="totalBytes"></param>
        /// <param name="currBytes"></param>
        /// <param name="fileName"></param>
        /// <param name="appName"></param>
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);

        /// <summary>
        /// DownloadPaused
        /// </summary>
        /// <param name="totalBytes"></param>
        /// <param name="currBytes"></param>
        /// <param name="fileName"></param>
        /// <param name="appName"></param>
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);

        /// <summary>
        /// DownloadFailed
        /// </summary>
        /// <param name="totalBytes"></param>
        /// <param name="currBytes"></param>
        /// <param name="fileName"></param>
        /// <param name="appName"></param>
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);

        /// <summary>
        /// DownloadFinished
        /// </summary>
        /// <param name="totalBytes"></param>
        /// <param name="fileName"></param>
        /// <param name="appName"></param>
        void OnDownloadFinished(long totalBytes, string fileName, string appName);

        /// <summary>
        /// Installed
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="appName"></param>
        void OnInstalled(string fileName, string appName);
    }

    /// <summary>
    /// Load listener for splash ads. Success delivers a BUSplashAd, while failure delivers only an
    /// int code and a message, so the error path has no ad object.
    /// </summary>
    public interface ISplashAdListener
    {
        /// <summary>
        /// 广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 开屏广告拉取完成
        /// </summary>
        /// <param name="ad">BUSplashAd</param>
        void OnSplashAdLoad(BUSplashAd ad);
    }

    /// <summary>
    /// Load listener for banner ads that delivers a single BannerAd. Banner show and click events
    /// have their own contract, IBannerAdInteractionListener, which takes int type arguments.
    /// </summary>
    public interface IBannerAdListener
    {
        /// <summary>
        /// 横幅广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 横幅广告载入
        /// </summary>
        /// <param name="ad">BannerAd</param>
        void OnBannerAdLoad(BannerAd ad);
    }

    /// <summary>
    /// Load listener for express ads. Success delivers a List&lt;ExpressAd&gt; that can hold
    /// several ads, and the IExpressAdInteractionListener callbacks identify each one by passing
    /// the ExpressAd back.
    /// </summary>
    public interface IExpressAdListener
    {
        /// <summary>
        /// 信息流广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 信息流广告载入
        /// </summary>
        /// <param name="ads">ExpressAd list</param>
        void OnExpressAdLoad(List<ExpressAd> ads);
    }

    /// <summary>
    /// Load listener for reward video ads with four callbacks: an error, a load that delivers
    /// RewardVideoAd, a cached signal with no arguments, and an express load that delivers
    /// ExpressRewardVideoAd. Code that stores the loaded ad needs room for both ad types.
    /// </summary>
    public interface IRewardVideoAdListener
    {
        /// <summary>
        /// 激励视频广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 激励视频广告请求
        /// </summary>
        /// <param name="ad">RewardVideoAd</param>
        void OnRewardVideoAdLoad(RewardVideoAd ad);

        /// <summary>
        /// 视频缓存到本地的回调，在此回调后播放视频不会消耗用户流量
        /// </summary>
        void OnRewardVideoCached();

        /// <summary>
        /// 【2.2.5及以后版本】接入了激励视频高阶版，使用新SDK、新代码位id请求激励视频会变为此回调
        /// </summary>
        /// <param name="ad">ExpressRewardVideoAd</param>
        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
    }

    /// <summary>
    /// Full-screen counterpart of IRewardVideoAdListener, with the same error, load, cached and
    /// express-load shape. FullScreenVideoAd and ExpressFullScreenVideoAd are the two possible ad
    /// objects.
    /// </summary>
    public interface IFullScreenVideoAdListener
    {
        /// <summary>
        /// 全屏视频广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 全屏视频广告请求
        /// </summary>
        /// <param name="ad">FullScreenVideoAd</param>
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);

        /// <summary>
        /// 视频缓存到本地的回调，在此回调后播放视频不会消耗用户流量
        /// </summary>
        void OnFullScreenVideoCached();

        /// <summary>
        /// 【2.2.5及以后版本】接入了全屏视频高阶版，使用新SDK、新代码位id请求全屏视频会变为此回调
        /// </summary>
        /// <param name="ad">ExpressFullScreenVideoAd</param>
        void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad);
    }

    /// <summary>
    /// Load listener for feed ads. The ads arrive as IList&lt;FeedAd&gt;, and IVideoAdListener
    /// callbacks later pass single FeedAd objects back for video playback events.
    /// </summary>
    public interface IFeedAdListener
    {
        /// <summary>
        /// 信息流广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 信息流广告载入
        /// </summary>
        /// <param name="ads">FeedAd list</param>
        void OnFeedAdLoad(IList<FeedAd> ads);
    }

    /// <summary>
    /// Load listener for draw feed ads, matching AdSlotType.DrawFeed. Like IFeedAdListener, it
    /// delivers the ads as an IList rather than a List.
    /// </summary>
    public interface IDrawFeedAdListener
    {
        /// <summary>
        /// 信息流广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 信息流广告载入
        /// </summary>
        /// <param name="ads">DrawFeedAd list</param>
        void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
    }

    /// <summary>
    /// Load listener for native ads. OnNativeAdLoad receives the raw list as an AndroidJavaObject,
    /// Unity's wrapper for a Java object, together with one NativeAd, so implementations depend on
    /// the Android Java bridge.
    /// </summary>
    public interface INativeAdListener
    {
        /// <summary>
        /// 信息流广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 信息流广告载入
        /// </summary>
        /// <param name="list">NativeAd list</param>
        /// <param name="ad">NativeAd</param>
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }

    /// <summary>
    /// Interaction listener for a splash ad that is being shown. Click and show carry an int type
    /// code, while skip, countdown end and close carry no arguments, so the arguments alone do not
    /// say which splash ad fired them.
    /// </summary>
    public interface ISplashAdInteractionListener
    {
        /// <summary>
        /// 广告点击
        /// </summary>
        /// <param name="type">点击类型</param>
        void OnAdClicked(int type);

        /// <summary>
        /// 广告展示
        /// </summary>
        /// <param name="type">展示类型</param>
        void OnAdShow(int type);

        /// <summary>
        /// 广告跳过
        /// </summary>
        void OnAdSkip();

        /// <summary>
        /// 广告倒计时结束
        /// </summary>
        void OnAdTimeOver();

        /// <summary>
        /// 广告关闭
        /// </summary>
        void OnAdClose();
    }

    /// <summary>
    /// Interaction listener for banner ads with only click and show, each passing an int type code.
    /// This contract has no close callback.
    /// </summary>
    public interface IBannerAdInteractionListener
    {
        /// <summary>
        /// 广告点击
        /// </summary>
        /// <param name="type">广告类型</param> 
        void OnAdClicked(int type);

        /// <summary>
        /// 广告展示
        /// </summary>
        /// <param name="type">广告类型</param>
        void OnAdShow(int type);
    }

    /// <summary>
    /// Interaction listener for express ads. Every callback receives the ExpressAd it concerns, so
    /// one implementation can serve several ads from the same load. Render success reports the
    /// view's width and height as floats. The lowercase onAdRemoved must be implemented with
    /// exactly that casing, because C# member names are case-sensitive.
    /// </summary>
    public interface IExpressAdInteractionListener
    {
        /// <summary>
        /// 广告展示
        /// </summary>
        /// <param name="ad">ExpressAd</param>
        /// <param name="width">广告view宽度</param>
        /// <param name="height">广告view高度</param>
        void OnAdViewRenderSucc(ExpressAd ad, float width, float height);

        /// <summary>
        /// 广告展示失败
        /// </summary>
        /// <param name="ad">ExpressAd</param>
        /// <param name="code">失败code码</param>
        /// <param name="message">失败提示信息</param>
        void OnAdViewRenderError(ExpressAd ad, int code, string message);

        /// <summary>
        /// 广告曝光回调
        /// </summary>
        /// <param name="ad">ExpressAd</param>
        void OnAdShow(ExpressAd ad);

        /// <summary>
        /// 广告点击回调
        /// </summary>
        /// <param name="ad">ExpressAd</param>
        void OnAdClicked(ExpressAd ad);

        /// <summary>
        /// 广告关闭
        /// </summary>
        /// <param name="ad">ExpressAd</param>
        void OnAdClose(ExpressAd ad);

        /// <summary>
        /// 广告被移除
        /// </summary>
        /// <param name="ad">ExpressAd</param>
        void onAdRemoved(ExpressAd ad);
    }

    /// <summary>
    /// Interaction listener for a reward video that is being shown. OnRewardVerify is the only
    /// callback that carries reward data: a validity flag, an int amount and a name. The close,
    /// complete and error callbacks carry none.
    /// </summary>
    public interface IRewardAdInteractionListener
    {
        /// <summary>
        /// 广告展示回调
        /// </summary>
        void OnAdShow();

        /// <summary>
        /// 广告bar栏被点击（applog广告如需精确区分详细按钮类型，可通过加载模版化广告时传入的通知方法来区分）
        /// </summary>
        void OnAdVideoBarClick();

        /// <summary>
        /// 广告关闭
        /// </summary>
        void OnAdClose();

        /// <summary>
        /// 视频播放完毕
        /// </summary>
        void OnVideoComplete();

        /// <summary>
        /// 视频播放出错
        /// </summary>
        void OnVideoError();

        /// <summary>
        /// 获取奖励
        /// </summary>
        /// <param name="rewardVerify">激励有效标志</param>
        /// <param name="rewardAmount">奖励数量</param>
        /// <param name="rewardName">奖励名称</param>
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    /// <summary>
    /// Listener for the dislike dialog attached to an ad. OnSelected reports the chosen entry by
    /// index and text plus the enforce flag, while OnShow and OnCancel take no arguments.
    /// </summary>
    public interface IDislikeInteractionListener
    {
        /// <summary>
        /// 点击不感兴趣选择项
        /// </summary>
        /// <param name="position">选择项位置</param>
        /// <param name="value">选择项所选择内容</param>
        /// <param name="enforce">强制关闭广告（true：强制关闭，false：只关闭选中的项）</param>
        void OnSelected(int position, string value, bool enforce);

        /// <summary>
        /// 关闭不感兴趣弹窗
        /// </summary>
        void OnCancel();

        /// <summary>
        /// 不感兴趣弹窗展示
        /// </summary>
        void OnShow();
    }

    /// <summary>
    /// Interaction listener for a full-screen video that is being shown. Unlike
    /// IRewardAdInteractionListener it has OnSkippedVideo and no reward callback, so nothing here
    /// signals a reward.
    /// </summary>
    public interface IFullScreenVideoAdInteractionListener
    {
        /// <summary>
        /// 广告展示
        /// </summary>
        void OnAdShow();

        /// <summary>
        /// 广告bar栏被点击（applog广告如需精确区分详细按钮类型，可通过加载模版化广告时传入的通知方法来区分）
        /// </summary>
        void OnAdVideoBarClick();

        /// <summary>
        /// 广告关闭
        /// </summary>
        void OnAdClose();

        /// <summary>
        /// 视频播放完成回调
        /// </summary>
        void OnVideoComplete();

        /// <summary>
        /// 视频跳过回调
        /// </summary>
        void OnSkippedVideo();

        /// <summary>
        /// 视频播放出错回调
        /// </summary>
        void OnVideoError();
    }

    /// <summary>
    /// Interaction listener for interaction ads. It reports closing as OnAdDismiss rather than
    /// OnAdClose, and onAdRemoved again uses a lowercase name that implementers must match exactly.
    /// </summary>
    public interface IInteractionAdInteractionListener
    {
        /// <summary>
        /// 广告点击回调
        /// </summary>
        void OnAdClicked();

        /// <summary>
        /// 广告展示回调
        /// </summary>
        void OnAdShow();

        /// <summary>
        /// 广告关闭回调
        /// </summary>
        void OnAdDismiss();

        /// <summary>
        /// 广告被移除
        /// </summary>
        void onAdRemoved();
    }

    /// <summary>
    /// Load listener for interaction ads, which AdSlotType lists as InteractionAd = 1. Success
    /// hands over one InteractionAd.
    /// </summary>
    public interface IInteractionAdListener
    {
        /// <summary>
        /// 插全屏广告请求失败
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        void OnError(int code, string message);

        /// <summary>
        /// 插全屏广告载入
        /// </summary>
        /// <param name="ad">InteractionAd</param>
        void OnInteractionAdLoad(InteractionAd ad);
    }

    /// <summary>
    /// Playback listener for feed ad videos. Load, start, pause and continue each pass the FeedAd,
    /// but OnVideoError passes only an error code and an extra code, so an implementation serving
    /// several feed ads cannot tell from the arguments which one failed.
    /// </summary>
    public interface IVideoAdListener
    {
        /// <summary>
        /// 视频加载完成
        /// </summary>
        /// <param name="feedAd"></param>
        void OnVideoLoad(FeedAd feedAd);

        /// <summary>
        /// 视频播放出错
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="extraCode"></param>
        void OnVideoError(int errorCode, int extraCode);

        /// <summary>
        /// 开始播放视频
        /// </summary>
        /// <param name="feedAd"></param>
        void OnVideoAdStartPlay(FeedAd feedAd);

        /// <summary>
        /// 停止播放视频
        /// </summary>
        /// <param name="feedAd"></param>
        void OnVideoAdPaused(FeedAd feedAd);

        /// <summary>
        /// 继续播放视频
        /// </summary>
        /// <param name="feedAd"></param>
        void OnVideoAdContinuePlay(FeedAd feedAd);
    }
}

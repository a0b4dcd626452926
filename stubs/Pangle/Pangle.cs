// Stand-in for the Pangle (ByteDance.Union) ad SDK classes that src/ByteDance/Union/ByteDanceUnionSDK.cs
// does not declare (no ad network here): init succeeds; a reward video ad loads and is cached on the next
// frame; showing it plays show, complete, reward verified and close at once. The other ad classes are the
// names that file needs. Also the AOT namespace that file imports.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AOT
{
}

namespace ByteDance.Union
{
    public delegate void PangleInitializeCallBack(bool success, string message);

    public static class Pangle
    {
        public static void InitializeSDK(PangleInitializeCallBack callback)
        {
            Debug.Log("[Pangle] SDK initialised");
            Engine.RunCallback(() => callback(true, "ok"));
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }

        // Nothing to ask for without a device.
        public static void RequestPermissionIfNecessary()
        {
        }
    }

    public class AdSlot
    {
        public string codeId;

        public class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                slot.codeId = codeId;
                return this;
            }

            public Builder SetSupportDeepLink(bool support) { return this; }

            public Builder SetImageAcceptedSize(int width, int height) { return this; }

            public Builder SetUserID(string userID) { return this; }

            public Builder SetMediaExtra(string mediaExtra) { return this; }

            public Builder SetOrientation(AdOrientation orientation) { return this; }

            public AdSlot Build()
            {
                return slot;
            }
        }
    }

    public class AdNative
    {
        static readonly List<Action> nextFrame = new List<Action>();

        static AdNative()
        {
            Engine.OnReset += () => nextFrame.Clear();
            Engine.OnFrame += () =>
            {
                Action[] due = nextFrame.ToArray();
                nextFrame.Clear();
                foreach (Action action in due) action();
            };
        }

        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            Debug.Log("[Pangle] loading reward video ad " + adSlot.codeId);
            RewardVideoAd ad = new RewardVideoAd(adSlot.codeId);
            nextFrame.Add(() =>
            {
                Engine.RunCallback(() => listener.OnRewardVideoAdLoad(ad));
                Engine.RunCallback(listener.OnRewardVideoCached);
            });
        }
    }

    public class RewardVideoAd
    {
        readonly string codeId;
        IRewardAdInteractionListener interactionListener;

        internal RewardVideoAd(string codeId)
        {
            this.codeId = codeId;
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            interactionListener = listener;
        }

        // Nothing is downloaded from a stand-in ad, so the download listener is never called.
        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }

        public void ShowRewardVideoAd()
        {
            IRewardAdInteractionListener listener = interactionListener;
            Debug.Log("[Pangle] playing reward video ad " + codeId);
            if (listener == null) return;
            Engine.RunCallback(listener.OnAdShow);
            Engine.RunCallback(listener.OnVideoComplete);
            Engine.RunCallback(() => listener.OnRewardVerify(true, 1, "reward"));
            Engine.RunCallback(listener.OnAdClose);
        }

        // A disposed ad plays nothing.
        public void Dispose()
        {
            interactionListener = null;
        }
    }

    public class ExpressRewardVideoAd { }
    public class BUSplashAd { }
    public class BannerAd { }
    public class ExpressAd { }
    public class FullScreenVideoAd { }
    public class ExpressFullScreenVideoAd { }
    public class FeedAd { }
    public class DrawFeedAd { }
    public class NativeAd { }
    public class InteractionAd { }
}

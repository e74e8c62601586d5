// Stand-in for the Pangle (ByteDance.Union) SDK's entry, ad loader and loaded ads: every load succeeds.
using System;
using System.Threading;
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }

        /// <summary>
        /// The SDK answers later, not inside the call: on the main thread's work queue (the next frame) when one
        /// runs, as the game's handlers touch the engine; at once when none does.
        /// </summary>
        internal static void Later(Action callback)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context == null)
                callback();
            else
                context.Post(_ => callback(), null);
        }
    }

    public sealed class AdNative
    {
        internal AdNative() { }

        /// <summary>
        /// Answers with a Java list of as many ads as the slot asks for.
        /// </summary>
        public void LoadNativeAd(AdSlot adSlot, INativeAdListener listener)
        {
            Debug.Log("[Pangle] load native ads, code " + adSlot.codeId);
            SDK.Later(() =>
            {
                var list = new AndroidJavaObject("java.util.ArrayList");
                for (int i = 0; i < adSlot.adCount; i++)
                    list.Call<bool>("add", new AndroidJavaObject("com.bytedance.sdk.openadsdk.TTNativeAd"));
                listener.OnNativeAdLoad(list, null);
            });
        }

        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            Debug.Log("[Pangle] load reward video, code " + adSlot.codeId);
            SDK.Later(() =>
            {
                listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
                listener.OnRewardVideoCached();
            });
        }
    }

    // Banner ads reach the game as Java objects in the loaded list; this type is only named by the listener.
    public sealed class NativeAd
    {
        NativeAd() { }
    }

    public sealed class RewardVideoAd
    {
        /// <summary>
        /// Set by the host's skipad: the next video shown is closed by the user before it completes, and the
        /// flag is used up.
        /// </summary>
        public static bool skipNext;

        static RewardVideoAd()
        {
            StandInLoop.onReset += () => skipNext = false;
        }

        readonly AdSlot _slot;
        IRewardAdInteractionListener _interactionListener;

        internal RewardVideoAd(AdSlot slot)
        {
            _slot = slot;
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            _interactionListener = listener;
        }

        // Nothing is ever downloaded from a stand-in ad.
        public void SetDownloadListener(IAppDownloadListener listener) { }

        /// <summary>
        /// Plays the video: shown, completed, reward verified, closed; a skipped one is shown and closed.
        /// </summary>
        public void ShowRewardVideoAd()
        {
            bool skipped = skipNext;
            skipNext = false;
            Debug.Log("[Pangle] show reward video" + (skipped ? ", skipped" : ""));
            IRewardAdInteractionListener listener = _interactionListener;
            if (listener == null)
                return;
            SDK.Later(() =>
            {
                listener.OnAdShow();
                if (!skipped)
                {
                    listener.OnVideoComplete();
                    listener.OnRewardVerify(true, _slot.rewardAmount, _slot.rewardName);
                }
                listener.OnAdClose();
            });
        }
    }
}

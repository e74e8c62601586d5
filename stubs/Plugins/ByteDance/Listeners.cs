// Stand-in for the Pangle (ByteDance.Union) SDK's listener interfaces, as LTAndroidPlatform implements them.
using UnityEngine;

namespace ByteDance.Union
{
    public interface INativeAdListener
    {
        void OnError(int code, string message);
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }

    // Named by the vendored AdDislike.cs only; nothing implements or calls it.
    public interface IDislikeInteractionListener
    {
    }

    // The SDK wraps the dislike listener before AdDislike hands it to the Java side.
    public sealed class DislikeInteractionCallback
    {
        public DislikeInteractionCallback(IDislikeInteractionListener listener) { }
    }
}

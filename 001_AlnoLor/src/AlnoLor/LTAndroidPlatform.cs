/*
 * Drives rewarded video and native banner ads on Android through the ad SDK's Unity bindings and a
 * Java native-ad manager. Init must run first: it captures the current Unity activity and starts
 * the Java plugin, and ShowAd later passes that activity to the banner manager. LoadAd builds an
 * AdSlot and hands a listener to the SDK, and the listener writes the loaded ad back onto this
 * object for ShowAd, HideAd and isADAvaliable to read. For video, ShowAd stores the caller's close
 * and reward callbacks in fields that the interaction listener invokes, and closing clears the
 * stored ad so the next load fetches a fresh one.
 */
using System;
using ByteDance.Union;
using UnityEngine;
namespace AlnoLor
{
    public class LTAndroidPlatform : IPlatform
    {
        /// <summary>
        /// Creates the SDK loader on first use and reuses it for every later banner and video load.
        /// </summary>
        AdNative _adNative
        {
            get
            {
                if (__adNative == null)
                {
                    __adNative = SDK.CreateAdNative();
                }
                return __adNative;
            }
        }
        AdNative __adNative = null;
        RewardVideoAd _rewardAd;
        AndroidJavaObject _bannerAd;
        /// <summary>
        /// Looked up once through the Java class's static getNativeAdManager and then cached;
        /// HideAd and ShowAd use it to remove and show the banner view.
        /// </summary>
        AndroidJavaObject _nativeAdManager
        {
            get
            {
                if(__nativeAdManager == null)
                {
                    var jc = new AndroidJavaClass("com.bytedance.android.NativeAdManager");
                    __nativeAdManager = jc.CallStatic<AndroidJavaObject>("getNativeAdManager");
                }
                return __nativeAdManager;
            }
        }
        AndroidJavaObject __nativeAdManager;
        /// <summary>
        /// Receives the SDK's banner load result and writes the first returned ad into the owner's
        /// _bannerAd.
        /// </summary>
        class NativeBannerAdListener : INativeAdListener
        {
            LTAndroidPlatform _owner;
            Action _onLoaded;
            Action _onFailed;
            public NativeBannerAdListener(LTAndroidPlatform owner, Action onLoaded, Action onFailed)
            {
                _owner = owner;
                _onLoaded = onLoaded;
                _onFailed = onFailed;
            }

            public void OnError(int code, string message)
            {
                Debug.LogError($"NativeBanner加载失败!错误码:{code},错误信息:{message}");
                _onFailed?.Invoke();
            }

            /// <summary>
            /// onLoaded runs even when the list is empty; _bannerAd then stays null, so showing a
            /// banner does nothing until a later load returns an ad.
            /// </summary>
            public void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad)
            {
                Debug.Log("NativeBanner加载完成");
                if (list.Call<int>("size")>0)
                {
                    _owner._bannerAd = list.Call<AndroidJavaObject>("get", 0);
                }
                _onLoaded?.Invoke();
            }
        }
        /// <summary>
        /// Receives the rewarded video load result; on success it stores the ad on the owner and
        /// attaches the playback and download listeners before reporting success.
        /// </summary>
        class RewardVideoAdListener : IRewardVideoAdListener
        {
            LTAndroidPlatform _owner;
            Action _onLoaded;
            Action _onFailed;
            public RewardVideoAdListener(LTAndroidPlatform platform, Action onLoaded, Action onFailed)
            {
                _owner = platform;
                _onLoaded = onLoaded;
                _onFailed = onFailed;
            }
            public void OnError(int code, string message)
            {
                Debug.LogError($"有奖视频加载失败!错误码:{code},错误信息:{message}");
                _onFailed?.Invoke();
            }

            public void OnRewardVideoAdLoad(RewardVideoAd ad)
            {
                Debug.Log("有奖视频加载完成!");
                _owner._rewardAd = ad;
                // The listeners are attached before onLoaded runs, so a ShowAd made from the
                // success callback already has its close and completion events wired.
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(_owner));
                ad.SetDownloadListener(new AppDownloadListener(_owner));
                _onLoaded?.Invoke();
            }

            public void OnRewardVideoCached()
            {
                Debug.Log("有奖视频缓存完成!");
            }
        }
        /// <summary>
        /// Only logs download progress and reads nothing from the owner.
        /// </summary>
        class AppDownloadListener : IAppDownloadListener
        {
            LTAndroidPlatform _owner;
            public AppDownloadListener(LTAndroidPlatform platform)
            {
                _owner = platform;
            }
            public void OnIdle()
            {}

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
        
        /// <summary>
        /// Forwards playback events to the callbacks that ShowAd stored on the owner.
        /// </summary>
        class RewardAdInteractionListener : IRewardAdInteractionListener
        {
            LTAndroidPlatform _owner;
            public RewardAdInteractionListener(LTAndroidPlatform platform)
            {
                _owner = platform;
            }
            public void OnAdShow()
            {
                Debug.Log("有奖视频 OnAdShow");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("有奖视频 bar OnAdVideoBarClick");
            }

            public void OnAdClose()
            {
                Debug.Log("有奖视频 OnAdClose");
                // Clearing the stored ad here is what lets _LoadRewardAd request a new one; until
                // this video closes, further video loads return early.
                _owner._rewardAd = null;
                _owner._onClosed?.Invoke();
            }

            /// <summary>
            /// The reward callback fires when the video completes; OnRewardVerify below only logs
            /// and grants nothing.
            /// </summary>
            public void OnVideoComplete()
            {
                Debug.Log("有奖视频 OnVideoComplete");
                _owner._onReward?.Invoke();
            }

            public void OnVideoError()
            {
                Debug.LogError("有奖视频 OnVideoError");
            }

            public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount +
                          " name:" + rewardName);
            }
        }
        
        AndroidJavaObject _ltPlugin;
        /// <summary>
        /// Captures the current Unity activity, which ShowAd later passes to the banner manager,
        /// and initializes the Java plugin with adId.
        /// </summary>
        public void Init(string umengId, string adId)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
             _activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass ltPluginCls = new AndroidJavaClass("com.lt.plugin.LTPlugin");
            _ltPlugin = ltPluginCls.CallStatic<AndroidJavaObject>("GetInstance",_activity);
			_ltPlugin.Call("InitAd", adId);
        }

        /// <summary>
        /// Only banners can be hidden; with none loaded the call does nothing, and clearing
        /// _bannerAd lets the next banner load go ahead. Any other type only logs an error.
        /// </summary>
        public void HideAd(EADType adType)
        {
            switch (adType)
            {
                case EADType.Banner:
                    {
                        if (_bannerAd == null)
                        {
                            return;
                        }
                        _nativeAdManager.Call("removeBannerView");
                        _bannerAd = null;
                    }
                    break;
                default:
                    Debug.LogError($"未处理的广告类型:{adType}");
                    break;
            }
        }
		/// <summary>
		/// Dispatches on ad type, with opCode passed to the slot's SetCodeId; for unhandled types
		/// neither callback runs.
		/// </summary>
		public void LoadAd(EADType adType, string opCode, Action onSucess = null, Action onFailed = null)
		{
            switch (adType)
            {
                case EADType.Banner:
                    {
                        _LoadBannerAd(opCode,onSucess,onFailed);
                    }
                    break;
                case EADType.RewardVideo:
                    {
                        _LoadRewardAd(opCode,onSucess,onFailed);
                    }
                    break;
                default:
                    Debug.LogError($"未处理的广告类型:{adType}");
                    break;
            }
		}
        void _LoadBannerAd(string opCode,Action onSucess, Action onFailed)
        {
            // While a banner is held, the load is skipped and neither onSucess nor onFailed is
            // called.
            if (_bannerAd != null)
            {
                return;
            }

            //个性化模板广告需要设置期望个性化模板广告的大小,单位dp,
            AdSlot adSlot = new AdSlot.Builder()
                // 广告代码位Id
                .SetCodeId(opCode)
                .SetSupportDeepLink(true)
                // 个性化模板广告需要设置期望个性化模板广告的大小,单位dp,代码位是否属于个性化模板广告，请在 穿山甲平台查看
                .SetImageAcceptedSize(1080, 200)
                // 广告类型
                .SetNativeAdType(AdSlotType.Banner)
                // 加载广告数量
                .SetAdCount(1)
                //构建广告请求对象
                .Build();

            //创建广告加载对象
            _adNative.LoadNativeAd(adSlot, new NativeBannerAdListener(this, onSucess, onFailed));
        }
        void _LoadRewardAd(string opCode,Action onSucess, Action onFailed)
        {
            // Same guard as the banner: a loaded video that hasn't closed yet blocks new loads,
            // and neither callback is called.
            if (_rewardAd != null)
            {
                return;
            }
            //广告位Id
            AdSlot adSlot = new AdSlot.Builder()
                //广告代码位置Id
                .SetCodeId(opCode)
                .SetSupportDeepLink(true)
                //视频尺寸 激励视频广告只支持横拉和竖拉两种类型 单位px
                .SetImageAcceptedSize(1080, 1920)
                //奖励名称 (服务器传服务器配置的奖励名称 客户端传客户端配置的奖励名称)
                .SetRewardName("金币")
                //(服务器传服务器配置的金额 客户端传客户端配置的金额)
                .SetRewardAmount(3)
                //用户id
                .SetUserID("user123")
                //设置广告方向
                .SetOrientation(AdOrientation.Vertical)
                //构建广告请求对象
                .Build();
            //创建广告加载对象
            _adNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this, onSucess, onFailed));
        }
		/// <summary>
		/// Does nothing when the requested ad hasn't loaded; a shown banner stays held until HideAd
		/// clears it.
		/// </summary>
		public void ShowAd(EADType adType, Action onClose = null, Action onReward = null)
		{
            switch (adType)
            {
                case EADType.Banner:
                    {
                        if (_bannerAd == null)
                        {
                            return;
                        }
                        _nativeAdManager.Call("showNativeBannerAd", _activity, _bannerAd);
                    }
                    break;
                case EADType.RewardVideo:
                    {
                        if (_rewardAd == null)
                        {
                            return;
                        }
                        // The callbacks live in fields because the interaction listener created at
                        // load time reads them when the video completes or closes; a second ShowAd
                        // replaces the earlier pair.
                        _onClosed = onClose;
                        _onReward = onReward;
                        _rewardAd.ShowRewardVideoAd();
                    }
                    break;
                default:
                    Debug.LogError($"未处理的广告类型:{adType}");
                    break;
            }
		}
        /// <summary>
        /// A banner is reported available even before any load, while a video needs a loaded ad
        /// that hasn't closed yet; other types report false.
        /// </summary>
        public bool isADAvaliable(EADType adType)
        {
            switch (adType)
            {
                case EADType.Banner:
                    return true;
                case EADType.RewardVideo:
                    return _rewardAd != null;
                default:
                    return false;
            }
        }
        Action _onClosed;
        Action _onReward;
        AndroidJavaObject _activity;
    }
}

using System;
namespace AlnoLor
{
    /// <summary>
    /// The kinds of ad a platform loads and shows.
    /// </summary>
    public enum EADType
    {
        Banner,
        RewardVideo,
    }

    /// <summary>
    /// Ads of the device platform (LTPlatform.instace). The callers reach it through this interface, so the
    /// optional parameters are declared here.
    /// </summary>
    public interface IPlatform
    {
        void Init(string umengId, string adId);
        void LoadAd(EADType adType, string opCode, Action onSucess = null, Action onFailed = null);
        void ShowAd(EADType adType, Action onClose = null, Action onReward = null);
        void HideAd(EADType adType);
        bool isADAvaliable(EADType adType);
    }
}

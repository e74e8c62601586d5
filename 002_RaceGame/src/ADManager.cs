/*
 * Wraps the platform ad singleton for banner and rewarded-video ads, and the constructor
 * initialises the platform with the channel's ad app id. A banner is shown only from its load
 * callback. For rewarded video, ShowRewardVideo stores the caller's callbacks and clears the
 * reward flag. The platform's reward callback sets the flag, and the close callback then picks the
 * reward path (which also counts a watch-ad mission) or the skip path. Every close queues the next
 * video load.
 */
using AlnoLor;
using System;
namespace RaceGame
{
    class ADManager
    {
        private string _bannerId = "YOUR_BANNER_AD_ID";
        private string _umAppKey = "YOUR_UMENG_APP_KEY";
        private bool _isRewarded;
        private Action _onRewarded;
        private Action _onSkipped;

        public ADManager()
        {
            LTPlatform.instace.Init("",ChannelConfig.adAppId);
        }


        public void ShowBanner()
        {
            //横幅需要等待加载成功后才显示
            LTPlatform.instace.LoadAd(EADType.Banner, _bannerId, ()=> {
                LTPlatform.instace.ShowAd(EADType.Banner);
            });
        }

        public void HideBanner()
        {
            LTPlatform.instace.HideAd(EADType.Banner);
        }

        public void LoadRewardVideo()
        {
            LTPlatform.instace.LoadAd(EADType.RewardVideo, ChannelConfig.rewardAdId);
        }

        public bool IsRewardVideoAvaliable()
        {
            bool isAvaliable = LTPlatform.instace.isADAvaliable(EADType.RewardVideo);
            if(!isAvaliable)
            {
                // A false answer still starts a load, so a caller that asks again later may get
                // true.
                this.LoadRewardVideo();
            }
            return isAvaliable;
        }

        public void ShowRewardVideo(Action onReward, Action onSkipped)
        {
            // Cleared here so that a reward from an earlier video cannot make this one count.
            this._isRewarded = false;
            this._onRewarded = onReward;
            this._onSkipped = onSkipped;
            // The close handler reads the flag the reward handler sets. If the platform reports
            // the close before the reward, onSkipped runs even though the video was watched.
            LTPlatform.instace.ShowAd(EADType.RewardVideo, this._OnCloseAd, this._OnRewardedAd);
        }

        private void _OnCloseAd()
        {
            if(this._isRewarded)
            {
                GlobalUnit.missionManager.RecordMissionCount(EMissionType.WatchAd);
                this._onRewarded?.Invoke();
            }
            else
            {
                this._onSkipped?.Invoke();
            }
            // Reloads after both outcomes, so the next request can find a video ready.
            this.LoadRewardVideo();
        }

        private void _OnRewardedAd()
        {
            this._isRewarded = true;
        }
    }
}

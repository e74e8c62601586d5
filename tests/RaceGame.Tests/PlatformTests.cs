using System.Collections.Generic;
using AlnoLor;
using ByteDance.Union;
using UnityEngine;
using Xunit;

namespace RaceGame.Tests
{
    public class PlatformTests
    {
        // The platform the game always builds, over the stand-in SDK, whose callbacks come on the next frame.
        [Theory]
        [InlineData(false, "reward,close")]
        [InlineData(true, "close")]
        public void RewardVideoRewardsBeforeCloseUnlessSkipped(bool skip, string expected)
        {
            StandInLoop.Reset();
            // The shared platform instance must be the Android one, but the test uses a new
            // instance of its own.
            Assert.IsType<LTAndroidPlatform>(LTPlatform.instace);
            var platform = new LTAndroidPlatform();
            platform.Init("", "app");
            bool loaded = false;
            platform.LoadAd(EADType.RewardVideo, "reward", () => loaded = true);
            // The ad is not available until the frame that delivers the load callback.
            Assert.False(platform.isADAvaliable(EADType.RewardVideo));
            StandInLoop.RunFrame();
            Assert.True(loaded);
            Assert.True(platform.isADAvaliable(EADType.RewardVideo));

            var calls = new List<string>();
            RewardVideoAd.skipNext = skip;
            platform.ShowAd(EADType.RewardVideo, () => calls.Add("close"), () => calls.Add("reward"));
            Assert.Empty(calls);
            StandInLoop.RunFrame();
            Assert.Equal(expected, string.Join(",", calls));
            // Once shown, the ad is used up and is no longer available.
            Assert.False(platform.isADAvaliable(EADType.RewardVideo));
        }
    }
}

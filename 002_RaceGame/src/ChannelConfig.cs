/*
 * Static, mutable ad and channel identifier strings kept in one shared class.
 */
namespace RaceGame
{
    public static class ChannelConfig
    {
        // 广告参数
        public static string adAppId = "YOUR_AD_APP_ID";
        public static string channelId = "taptap";
        public static string rewardAdId = "YOUR_REWARD_AD_ID";
    }
}

// Stand-in for the Pangle (ByteDance.Union) SDK's ad request: AdSlot, its builder and the enums it takes.
namespace ByteDance.Union
{
    public enum AdSlotType
    {
        Banner = 1,
    }

    public enum AdOrientation
    {
        Vertical = 0,
        Horizontal = 1,
    }

    /// <summary>
    /// Keeps what the stand-in SDK answers with: the code id for the log, the number of native ads to load and
    /// the reward a video reports. Sizes, deep links, user and orientation only matter to a real ad server.
    /// </summary>
    public sealed class AdSlot
    {
        internal string codeId;
        internal int adCount = 1;
        internal string rewardName;
        internal int rewardAmount;

        AdSlot() { }

        public sealed class Builder
        {
            readonly AdSlot _slot = new AdSlot();

            public Builder SetCodeId(string codeId) { _slot.codeId = codeId; return this; }
            public Builder SetAdCount(int count) { _slot.adCount = count; return this; }
            public Builder SetRewardName(string name) { _slot.rewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { _slot.rewardAmount = amount; return this; }
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetNativeAdType(AdSlotType type) { return this; }
            public Builder SetUserID(string id) { return this; }
            public Builder SetOrientation(AdOrientation orientation) { return this; }
            public AdSlot Build() { return _slot; }
        }
    }
}

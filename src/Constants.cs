/// <summary>
/// The ad network's slot ids; these are placeholders until the game has its own.
/// </summary>
public static class Constants
{
    public const string csj_fullScreenVideoAd = "fullscreen-slot";
    public const string csj_rewardVideoPosId = "reward-slot-pass";
    public const string csj_rewardVideoPosId2 = "reward-slot-background";
    public const string csj_rewardVideoPosId3 = "reward-slot-answer";
}

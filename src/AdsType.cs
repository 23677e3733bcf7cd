/// <summary>
/// Kinds of ad slot: none, a full-screen video or a rewarded video.
/// </summary>
public enum AdsType
{
    AdsType_none,
    AdsType_csj_fullScreenVideoAd,
    AdsType_csj_RewardVideo
}

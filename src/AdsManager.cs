/*
 * Holds one full-screen ad slot and three rewarded-video ad slots, and exposes them through the
 * static Instance set in Awake. PlayAds sends a request to one slot's Play, picked by ad type and
 * slot number. Ready and DisposeAds forward to all four slots, and CloseAds is DisposeAds plus a
 * log line. When a rewarded slot finishes, its callback acts on the game: slot 1 unlocks a
 * background after a delay and slot 2 tells the game the reward was shown. The slot fields are
 * assigned only in Start, so the other methods depend on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this with the newest instance; callers reach the manager only through
    /// it.
    /// </summary>
    public static AdsManager Instance;
    private AdsCellInfo csjfullScreenVideoAd;
    private AdsCellInfo csjRewardVideo;
    private AdsCellInfo csjRewardVideo2;
    private AdsCellInfo csjRewardVideo3;
    [SerializeField]
    public Text information;

    public AdsManager()
    {

    }
    private void Awake()
    {
        Instance = this;

    }

    public void DisposeAds()
    {
        csjfullScreenVideoAd.DisposeAds();
        csjRewardVideo.DisposeAds();
        csjRewardVideo2.DisposeAds();
        csjRewardVideo3.DisposeAds();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The three rewarded slots share one ad type and differ only by position id, so PlayAds
        // tells them apart by its slot argument.
        csjfullScreenVideoAd = new AdsCellInfo(
            AdsType.AdsType_csj_fullScreenVideoAd,
            Constants.csj_fullScreenVideoAd
        );

        csjRewardVideo = new AdsCellInfo(
            AdsType.AdsType_csj_RewardVideo,
            Constants.csj_rewardVideoPosId
        );
        csjRewardVideo.myPlayFinishEvent = RewardEvent1;

        csjRewardVideo2 = new AdsCellInfo(
            AdsType.AdsType_csj_RewardVideo,
            Constants.csj_rewardVideoPosId2
        );
        csjRewardVideo2.myPlayFinishEvent = RewardEvent2;

        csjRewardVideo3 = new AdsCellInfo(
            AdsType.AdsType_csj_RewardVideo,
            Constants.csj_rewardVideoPosId3
        );
        csjRewardVideo3.myPlayFinishEvent = RewardEvent3;


        Debug.Log("init ads");
    }

    // Update is called once per frame
    void Update()
    {
    }


    //观看完毕广告回调
    public void RewardEvent1(AdsCellInfo cellInfo)
    {
        Debug.Log("观看完毕过关视频");
    }
    //观看完毕广告回调
    public void RewardEvent2(AdsCellInfo cellInfo)
    {
        // The unlock is queued on a DOTween sequence 1.5 seconds later rather than run now, so the
        // log line below prints first.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1.5f);
        sequence.AppendCallback(() =>
        {
            Game.Instance.BgHandleUI.UnLockBgIcon();
        });

        Debug.Log("观看完毕解锁背景视频");
    }
    //观看完毕广告回调
    public void RewardEvent3(AdsCellInfo cellInfo)
    {
        Game.Instance.FinishRewardShow();

        Debug.Log("获取答案景视频");
    }

    public void Ready()
    {
        csjfullScreenVideoAd.Ready();
        csjRewardVideo.Ready();
        csjRewardVideo2.Ready();
        csjRewardVideo3.Ready();
    }

    /// <summary>
    /// For rewarded video, slot 0, 1 and 2 select the level-pass, background-unlock and answer
    /// slots; any other slot, or AdsType_none, plays nothing.
    /// </summary>
    public void PlayAds(AdsType type, int slot = 0)
    {
        // AdsType_none is matched first and does nothing; a rewarded type with a slot outside 0 to
        // 2 also falls through every branch.
        if (type == AdsType.AdsType_none)
        {

        }
        else if (type == AdsType.AdsType_csj_fullScreenVideoAd)
        {
            csjfullScreenVideoAd.Play();
        }
        else if (type == AdsType.AdsType_csj_RewardVideo && slot == 0)
        {
            csjRewardVideo.Play();
        }
        else if (type == AdsType.AdsType_csj_RewardVideo && slot == 1)
        {
            csjRewardVideo2.Play();
        }
        else if (type == AdsType.AdsType_csj_RewardVideo && slot == 2)
        {
            csjRewardVideo3.Play();
        }
    }
    public void CloseAds()
    {
        Debug.Log("closeAds");
        DisposeAds();
    }
}

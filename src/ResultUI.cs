/*
 * Level-complete screen. Show turns on the next button only if saved progress already covers the
 * next level, and shows a tip. Below level 100, NextClick may first open an extra panel on levels
 * 15, 25, 35 and so on, at most once per Show; from level 100 on, every fifth level requests a
 * full-screen ad before moving on. The extra panel's buttons open a rating page, request a reward
 * video or dismiss it, and each of them closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResultUI : MonoBehaviour, IUIManager
{
    [SerializeField] Button nextBtn;
    [SerializeField] Text tips;
    [SerializeField] GameObject externObj;
    bool isHaveShow;

    /// <summary>
    /// Stops any tweens on the close button, then shows or hides it.
    /// </summary>
    public void CloseAnimation(bool b)
    {
        closeBtn.transform.DOKill();
        closeBtn.gameObject.SetActive(b);
    }

    public void Init()
    {
        return;
    }

    [SerializeField] Button closeBtn;

    public void Show()
    {
        transform.gameObject.SetActive(true);

        int saveId = GameData.GetSavePassId(Game.Instance.GameMode);
        int nextID = Game.Instance.PassId + 1;
        // Example: finishing level 7 after CompletePoints saved 8 gives nextID 8, so the button is
        // shown.
        if (nextID <= saveId)
        {
            nextBtn.gameObject.SetActive(true);
        }
        else
        {
            nextBtn.gameObject.SetActive(false);
        }
        tips.text = Tips.GetTips();
        externObj.SetActive(false);
        // Reset on each Show so the extra panel can appear once for each result.
        isHaveShow = false;

    }

    public void Hide()
    {
        transform.gameObject.SetActive(false);
        return;
    }



    public void BackClick()
    {
        Game.Instance.GotoSelPassUI();
    }


    public void RefreshClick()
    {
        Game.Instance.GotoPlayUI();
    }

    bool UpdateExternState()
    {
        int passId = Game.Instance.PassId;
        int firstExternPassId = 15;
        // Matches 15, 25, 35 and so on. Example: passId 25 gives (25 - 15) % 10 = 0.
        if (firstExternPassId <= passId && (passId - firstExternPassId) % 10 == 0)
        {
            isHaveShow = true;
            externObj.SetActive(true);
            // The close button is hidden at once and reappears after three seconds.
            var seq = DOTween.Sequence();
            seq.AppendCallback(() =>
            {
                CloseAnimation(false);
            });
            seq.AppendInterval(3);
            seq.AppendCallback(() =>
            {
                CloseAnimation(true);
            });
            return true;
        }
        return false;

    }

    public void NextClick()
    {
        int type = 1;

        int passId = Game.Instance.PassId;

        if (type != 0)
        {
            // From level 100 on, the extra panel is never offered. Levels divisible by 5 request a
            // full-screen ad, and the game moves on in the same tap.
            if (100 <= passId)
            {
                if (passId % 5 == 0)
                {
                    AdsManager.Instance.PlayAds(AdsType.AdsType_csj_fullScreenVideoAd, 0);
                }
                Game.Instance.GotoNextPlayUI();
            }
            else
            {
                if (isHaveShow == false)
                {
                    // When the panel opens, this tap does not move on. The next tap does, because
                    // isHaveShow is now true.
                    if (UpdateExternState())
                    {

                    }
                    else
                    {
                        Game.Instance.GotoNextPlayUI();
                    }
                }
                else
                {
                    Game.Instance.GotoNextPlayUI();
                }
            }
        }
        else
        {
            if (8 <= passId && passId % 5 == 0)
            {
                AdsManager.Instance.PlayAds(AdsType.AdsType_csj_fullScreenVideoAd, 0);
                Game.Instance.GotoNextPlayUI();

            }
            else
            {
                Game.Instance.GotoNextPlayUI();
            }

        }

    }

    public void OnScoreEvent()
    {
        Application.OpenURL("https://store.example/app/rating");
        // Hides the panel two seconds after the page is opened.
        var seq = DOTween.Sequence();

        seq.AppendInterval(2.0f);
        seq.AppendCallback(() =>
        {
            externObj.SetActive(false);
        });
    }

    public void OnAdsEvent()
    {
        AdsManager.Instance.PlayAds(AdsType.AdsType_csj_RewardVideo, 0);
        
        // Hides the panel 1.5 seconds after the ad is requested.
        var seq = DOTween.Sequence();
        seq.AppendInterval(1.5f);
        seq.AppendCallback(() =>
        {
            externObj.SetActive(false);
        });

        Debug.Log("自愿看广告");
    }

    public void OnRefuseEvent()
    {
        externObj.SetActive(false);
    }

}

/*
 * Wraps rewarded and banner ads. Start initializes the Monetization service with gameId and
 * testMode; ShowRewardedAd and ShowBannerAd each start a coroutine that waits until its placement
 * is ready and then shows it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;

public class UnityAdvertisements : SingletonTemplate<UnityAdvertisements>
{
    public bool testMode = false;
    public string gameId = "YOUR_GAME_ID";
    public string rewardedPlacementID = "rewardedVideo";
    public string bannerPlacementID = "bannerAd";

    void Start()
    {
        Monetization.Initialize(gameId, testMode);
    }

    public void ShowRewardedAd(ShowAdFinishCallback callback)
    {
        StartCoroutine(WaitForAd(callback));
    }

    public void ShowBannerAd()
    {
        StartCoroutine(ShowBannerWhenReady());
    }

    public void HideBannerAd()
    {
        Advertisement.Banner.Hide(true);
    }

    IEnumerator WaitForAd(ShowAdFinishCallback callback)
    {
        // Polls every frame with no timeout, so the coroutine runs until the placement becomes
        // ready.
        while (!Monetization.IsReady(rewardedPlacementID))
        {
            yield return null;
        }

        ShowAdPlacementContent ad = Monetization.GetPlacementContent(rewardedPlacementID) as ShowAdPlacementContent;

        // If the placement content is not a ShowAdPlacementContent nothing is shown and callback
        // is never invoked.
        if (ad != null)
        {
            ad.Show(callback);
        }
    }

    IEnumerator ShowBannerWhenReady()
    {
        while (!Advertisement.IsReady(bannerPlacementID))
        {
            // Banner readiness is polled every half second of scaled time.
            yield return new WaitForSeconds(0.5f);
        }
        Advertisement.Banner.Show(bannerPlacementID);
    }
}

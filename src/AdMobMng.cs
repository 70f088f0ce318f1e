using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobMng : MonoBehaviour
{
    public Parttime option;
    public string adUnitId;

    RewardBasedVideoAd rewardBasedVideo;

    void Start()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        RequestRewardBasedVideo();
    }

    void OnDestroy()
    {
        // The ad object outlives the scene, so this scene's handlers leave with it.
        if (rewardBasedVideo == null) return;
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    /// <summary>
    /// The ad button: shows the rewarded ad when one is loaded.
    /// </summary>
    public void ShowAd()
    {
        if (rewardBasedVideo.IsLoaded())
            rewardBasedVideo.Show();
    }

    /// <summary>
    /// The reward finishes the job the work board shows.
    /// </summary>
    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        switch (option)
        {
            case Parttime.Babysitter:
                Singleton<ParttimeDataMng>.Instance.Value.BabysitterTimeToDone();
                break;
            case Parttime.Sandwich:
                Singleton<ParttimeDataMng>.Instance.Value.SandwichTimeToDone();
                break;
            case Parttime.Delivery:
                Singleton<ParttimeDataMng>.Instance.Value.DeliveryTimeToDone();
                break;
            case Parttime.Salon:
                Singleton<ParttimeDataMng>.Instance.Value.SalonTimeToDone();
                break;
        }
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }
}

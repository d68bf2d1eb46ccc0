using UnityEngine;
using GoogleMobileAds.Api;
using System;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    public static AdManager instance;
    private int rewardNum;

    private void Awake()
    {
        if (instance)
        {
            Debug.Log("Found another intance of admanager.");
            Destroy(this);
        } else
        {
            instance = this;
        }
    }

    public void Start()
    {
        #if UNITY_ANDROID
        Debug.Log("Initializing Admob");
        string appId = "YOUR_ADMOB_APP_ID";
        #elif UNITY_IPHONE
        string appId = "YOUR_ADMOB_APP_ID";
        #else
        string appId = "unexpected-platform";
        #endif

        MobileAds.Initialize(appId);

        RequestBanner();
        RequestInterstitial();


        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        RequestRewardBasedVideo();

        string gameId = "YOUR_UNITY_ADS_GAME_ID";
        Debug.Log("GoogleMobileAds Initialized");
        Advertisement.Initialize(gameId);
    }

    void RequestBanner()
    {
#if UNITY_ANDROID
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif

        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
        bannerView.Show();


    }

    void RequestInterstitial()
    {
#if UNITY_ANDROID
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif

        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        GameManager.instance.SendAnalyticsEvent("Ad: Interstitial");
        Debug.Log("Trying to show Interstitial Ad");
        if (interstitial.IsLoaded())
        {
            Debug.Log("Showing Interstitial Ad");
            interstitial.Show();
        } else
        {
            Advertisement.Show("video");
        }
        RequestInterstitial();
    }

    private void RequestRewardBasedVideo()
    {
        #if UNITY_ANDROID
                    string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        #elif UNITY_IPHONE
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        #else
                    string adUnitId = "unexpected_platform";
        #endif

        // create an ad request
        AdRequest request = new AdRequest.Builder().Build();
        // load the video
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    //ads and rewards it gives
    public void ShowRewardedAd(int num) // 1 = continiue, 2 = 20 Gems, 
    {
            GameManager.instance.SendAnalyticsEvent("Ad: Rewarded " + num);
            if (GameManager.instance.playerInfo.noAds == false)
            {
                Debug.Log("Showing Rewarded Ad");
                rewardNum = num;
                if (rewardBasedVideo.IsLoaded())
                {
                    rewardBasedVideo.Show();
                }
                else
                {
                    Advertisement.Show("rewardedVideo", new ShowOptions
                    {
                        resultCallback = result =>
                        {
                            if (result == ShowResult.Finished)
                            {
                                HandleRewards();
                            }
                        }
                    });
                }
                RequestRewardBasedVideo();
            } else
            {
                Debug.Log("No Ads Enabled");
            }
    }

    private void HandleRewards()
    {
        Debug.Log("Rewarding Player : " + rewardNum);
        switch (rewardNum)
        {
            case 1:
                Debug.Log("Continiue Playing");
                GameManager.instance.ContiniuePlaying();
                break;
            case 2:
                Debug.Log("Get 20 Gems");
                GameManager.instance.AddGems(20);
                break;
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
        HandleRewards();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }
}

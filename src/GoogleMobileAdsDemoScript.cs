using System;
using UnityEngine;

using GoogleMobileAds.Api;

/// <summary>
/// Persistent singleton that loads and shows banner, interstitial, native express and rewarded
/// video ads, and hands out extra plays when a rewarded video completes.
/// </summary>
public class GoogleMobileAdsDemoScript : SingletonMono<GoogleMobileAdsDemoScript>
{
    // The ad unit ID for the banner view.
    private const string bannerID = "YOUR_BANNER_AD_UNIT_ID";

    // The ad unit ID for the interstitial.
    private const string interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private const string nativeAdUnitID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    // The ad unit ID for the reward based video.
    private const string rewardBasedVideoAdUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    // The BannerView object.
    private BannerView bannerView;

    // The InterstitialAd object.
    private InterstitialAd interstitial;

    // The NativeExpressAdView object.
    private NativeExpressAdView nativeExpressAdView;

    // The RewardBasedVideoAd object.
    private RewardBasedVideoAd rewardBasedVideo;

    private static string outputMessage = string.Empty;

    private float deltaTime = 0.0f;
    private bool isVideoLoaded;

    public static string OutputMessage
    {
        set { outputMessage = value; }
    }

    /// <summary>
    /// Uses Awake so the rewarded video instance exists before any Start in the scene calls
    /// RequestRewardBasedVideo.
    /// </summary>
    void Awake()
    {
        // A client instance controls the lifetime of multiple RewardBasedVideoAd instances. To maintain
        // parity with the iOS API, however, the API below is attached to the singleton RewardBasedVideoAd
        // instance.
        DontDestroyOnLoad(gameObject);
        // RewardBasedVideoAd is a single shared instance, so handlers attached in Start stay bound
        // for the life of this object.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
    }

    // Use this for initialization
    public void Start()
    {
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// Keeps an exponential moving average of frame time; each frame moves it 10% toward the latest
    /// value, e.g. 0.020 then a 0.030 frame gives 0.021.
    /// </summary>
    public void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest CreateAdRequest()
    {

        // Every load made through this class uses this one request, so the test devices, keyword
        // and targeting apply to banner, interstitial, native and video alike.
        return new AdRequest.Builder()
    .AddTestDevice(AdRequest.TestDeviceSimulator)
    .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
    .AddKeyword("game")
    .SetGender(Gender.Male)
    .SetBirthday(new DateTime(1985, 1, 1))
    .TagForChildDirectedTreatment(false)
    .AddExtra("color_bg", "9B30FF")
    .Build();
    }

    /// <summary>
    /// Throws if called before RequestBanner has created bannerView.
    /// </summary>
    public void HideBanner()
    {
        bannerView.Hide();
    }
    // Loads a banner ad.
    public void RequestBanner()
    {
        // Each call builds a new BannerView and attaches a new set of handlers; the earlier view
        // is not destroyed here.
        bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Top);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += this.HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += this.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
    }

    // Loads an interstitial ad.
    public void RequestInterstitial()
    {
        // Release the previous interstitial first.
        if (interstitial != null)
            interstitial.Destroy();
        // Create an interstitial.
        interstitial = new InterstitialAd(interstitialID);

        // Register for ad events.
        interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += this.HandleInterstitialOpened;
        interstitial.OnAdClosed += this.HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());
    }

    // Loads an aadvanced banner ad.
    private void RequestNativeExpressAdView()
    {
        // Native express size is a fixed 320 by 150, not a smart size.
        nativeExpressAdView = new NativeExpressAdView(nativeAdUnitID, new AdSize(320, 150), AdPosition.Top);

        // Called when an ad request has successfully loaded.
        nativeExpressAdView.OnAdLoaded += this.HandleNativeExpressAdLoaded;
        // Called when an ad request failed to load.
        nativeExpressAdView.OnAdFailedToLoad += this.HandleNativeExpresseAdFailedToLoad;
        // Called when an ad is clicked.
        nativeExpressAdView.OnAdOpening += this.HandleNativeExpressAdOpened;
        // Called when the user returned from the app after an ad click.
        nativeExpressAdView.OnAdClosed += this.HandleNativeExpressAdClosed;
        // Called when the ad click caused the user to leave the application.
        nativeExpressAdView.OnAdLeavingApplication += this.HandleNativeExpressAdLeftApplication;

        // Load a banner ad.
        nativeExpressAdView.LoadAd(CreateAdRequest());
    }

    // Loads a video ad.
    public void RequestRewardBasedVideo()
    {
        // Skips a new load while a loaded video is still waiting to be shown; the flag is set by
        // the loaded callback and cleared on show.
        if (!isVideoLoaded)
        {
            rewardBasedVideo.LoadAd(CreateAdRequest(), rewardBasedVideoAdUnitId);

        }
    }


    /// <summary>
    /// Does nothing but log when no interstitial has been requested or it has not finished loading.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet");
        }

    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            // Clear the flag before Show so the close callback's reload request is not skipped.
            isVideoLoaded = false;
            rewardBasedVideo.Show();
        }
        else
        {
            print("Reward based video ad is not ready yet");
        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {

        // Banner is shown only once its ad has loaded.
        bannerView.Show();
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region NativeExpress callback handlers
    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleNativeExpressAdAdLeftApplication event received");
    }
    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // Lets RequestRewardBasedVideo skip reloading until this video has been shown.
        isVideoLoaded = true;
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
        // Request the next video right away so one is ready for the following reward.
        RequestRewardBasedVideo();
        // Closing the video, even without a reward, hides the shop panel and lets the player spin
        // again.
        GameManager.Instance.shop.GetComponent<ShopHandler>().part1.SetActive(false);
        GameManager.Instance.canPlay = true;
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        // Each completed video adds 2 to Limit, whatever amount and type the reward reports.
        GameManager.Instance.Limit += 2;
        MonoBehaviour.print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        GameManager.Instance.shop.GetComponent<ShopHandler>().part1.SetActive(false);
        GameManager.Instance.canPlay = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        // Leaving the app through the ad also queues a new video and restores play, like a close.
        RequestRewardBasedVideo();
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
        GameManager.Instance.shop.GetComponent<ShopHandler>().part1.SetActive(false);
        GameManager.Instance.canPlay = true;
    }
    #endregion
}

/*
 * Manages mobile advertising across AdMob, Unity Ads and AppLovin from one persistent object.
 * Start loads an AdMob banner, interstitial and rewarded video, and initializes Unity Ads and
 * AppLovin; AppLovin becomes the banner fallback when the AdMob banner fails to load.
 * Interstitials rotate across the three networks, with a minimum gap timed in Update. Rewarded
 * videos go to AdMob or Unity Ads and report completion through a flag that Update turns into the
 * stored callback. Banner and interstitial disabling is kept as an end time in PlayerPrefs, which
 * Start compares with the clock on every launch.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    #region Varialbles

    public string AdMobBannerIdANDROID;
    public string AdMobInterstitialIdANDROID;
    public string AdMobRewardedIdANDROID;
    public string UnityAdsIdANDROID;

    public string AdMobBannerIdIOS;
    public string AdMobInterstitialIdIOS;
    public string AdMobRewardedIdIOS;
    public string UnityAdsIdIOS;

    /// <summary>
    /// Set by other code; when true, closing an AdMob or Unity Ads interstitial, or onAdEndedEvent,
    /// quits the application.
    /// </summary>
    [HideInInspector]
    public bool exitAds;

    /// <summary>
    /// Gates interstitials only; banners and rewarded videos ignore it. Start clears it when a
    /// stored interstitial disable time is still ahead.
    /// </summary>
    public bool showAds = true;

    /// <summary>
    /// Seconds since the last interstitial attempt, counted in Update; starting equal to maxDelay
    /// lets the first attempt through at once.
    /// </summary>
    private float delay = 2;
    private float maxDelay = 2;

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    private bool rewardedAdsIsWatched;
    /// <summary>
    /// Per-cycle flags for the interstitial rotation: a network is marked once tried, whether or
    /// not it showed, and all three clear together when a call finds none left to show.
    /// </summary>
    private bool admobInterShown;
    private bool unityadsInterShown;
    private bool applovingInterShown;

    /// <summary>
    /// PlayerPrefs keys holding the end time of a banner or interstitial disable, written through
    /// SaveTimeDisableAds.
    /// </summary>
    private string keyDisableTimeBanner = "AdsManager_DisableAd_Time_Banner";
    private string keyDisableTimeInter = "AdsManager_DisableAd_Time_Inter";

    public static AdsManager Instance { get; set; }
    #endregion

    public enum AdType
    {
        Banner = 0,
        Interstitial = 1,
        ALL = 2,
    }

    public enum PeriodType
    {
        Session = 0,
        Day = 1,
        Week = 2,
        Forever = 3,
        Custom = 4,
    }

    public delegate void RewardedVideoDelegate();

    #region Unity lifecycle

    private void Awake()
    {
        // The first instance survives scene loads; a later one removes just this component and
        // leaves its GameObject in place.
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            // Disabling the component in Awake also keeps Unity from calling Start and Update, so
            // no SDK is initialized in the editor.
            if (Application.isEditor)
            {
                showAds = false;
                enabled = false;
            }
        }
        else
        {
            Destroy(this);
        }
    }

    private void Start()
    {
        #region Check possibility to show Banner and Interstitial ads by start
        // Banners are requested only in the F2P version; the interstitial check below runs in
        // every version, and ShowInterstitial does its own version check.
        if (Instance != null && VersionControl.Version == VersionControl.eVersion.F2P)
        {
            // Under 10 seconds left means the disable has run out or was never set: a missing key
            // reads as now, a difference of about 0, while a one-day disable leaves about 86,400
            // seconds and skips the banner.
            if ((LoadTimeDisableAds(keyDisableTimeBanner) - System.DateTime.Now).TotalSeconds < 10.0f)
            {
                RequestAdMobBanner();
            }
        }

        // A Session disable stored the time it was made, so on the next launch the difference is
        // negative and interstitials come back.
        if ((LoadTimeDisableAds(keyDisableTimeInter) - System.DateTime.Now).TotalSeconds >= 10.0f)
        {
            showAds = false;
        }
        #endregion

        RequestAdmobInter();

        #region Request Rewarded Video ads
        // This shared instance gets its reward handler in RequestRewardedVideo, so that method
        // runs once; calling it again would attach a second handler.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestRewardedVideo();
        #endregion

        #region Initialize Unity Ads and AppLovin
        var gameId = PlatformId(UnityAdsIdANDROID, UnityAdsIdIOS);

        Advertisement.Initialize(gameId);
        AppLovin.InitializeSdk();
        // AppLovin addresses its events to the GameObject with this name, and
        // onAppLovinEventReceived handles them.
        AppLovin.SetUnityAdListener(gameObject.name);
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();
        #endregion
    }

    #region Unity subscriptions
    private void HandleOnAdFailedToLoad(object sender, System.EventArgs args)
    {
        // Runs the fallback as a coroutine so the wait doesn't hold up the load-failure event.
        StartCoroutine(ShowBannerWhenReady());
    }

    #endregion

    private System.Collections.IEnumerator ShowBannerWhenReady()
    {
        float timer = 0;
        // Each step waits half a second only while banner_new isn't ready; once it is ready the
        // remaining steps finish in the same frame, so there are at most 20 waits, about 10
        // seconds.
        while (timer<10)
        {
            if (!Advertisement.IsReady("banner_new"))
            {
                yield return new WaitForSeconds(0.5f);
            }
            timer += 0.5f;
        }

        // AppLovin is called only when the placement is still not ready after the full wait.
        if (!Advertisement.IsReady("banner_new")&& timer>=10)
        {
                AppLovin.ShowAd(-10000,-50000); /// Show banner onfailed from remote admob and unity banner
        }
    }

    #endregion

    #region Public methods

    #region Enable and disable ads
    /// <summary>
    /// Clears the stored disable for the chosen types and turns them on at once; the interstitial
    /// case leaves the delay counter as it is.
    /// </summary>
    public void EnabledAds(AdType adTypes = AdType.Banner)
    {
        switch (adTypes)
        {
            case AdType.Banner:
                SetEnableBanner();
                break;
            case AdType.Interstitial:
                SetEnableInterstitial();
                break;
            case AdType.ALL:
                SetEnableBanner();
                SetEnableInterstitial();
                break;
        }
    }

    /// <summary>
    /// Works out the span, then hides the banner or stops interstitials, or both, and stores now
    /// plus that span as the end time that Start reads on later launches.
    /// </summary>
    public void DisableAds(AdType adTypes = AdType.Banner, PeriodType periodType = PeriodType.Session, System.TimeSpan customPeriod = new System.TimeSpan())
    {
        System.TimeSpan customPeriodTimer =new System.TimeSpan();
        
        switch (periodType)
        {
            case PeriodType.Custom:
                // Custom keeps only whole seconds: a span of 90.7 seconds becomes 90.
                customPeriodTimer = new System.TimeSpan(0, 0, (int)customPeriod.TotalSeconds);
                break;
            case PeriodType.Session:
                // With a zero span the change holds only in memory, since the stored end time has
                // already passed when the next launch reads it.
                customPeriodTimer = new System.TimeSpan(0);
                break;
            case PeriodType.Day:
                customPeriodTimer = new System.TimeSpan(1, 0, 0, 0);
                break;
            case PeriodType.Week:
                customPeriodTimer = new System.TimeSpan(7, 0, 0, 0);
                break;
            case PeriodType.Forever:
                // Forever is 730 days; once the stored time has passed, ads return.
                customPeriodTimer = new System.TimeSpan(730, 0, 0, 0, 0);
                break;
        }

        switch (adTypes)
        {
            case AdType.Banner:
                SetDisableBanner(customPeriodTimer);
                break;
            case AdType.Interstitial:
                SetDisableInterstitial(customPeriodTimer);
                break;
            case AdType.ALL:
                SetDisableBanner(customPeriodTimer);
                SetDisableInterstitial(customPeriodTimer);
                break;
        }
    }
    #endregion

    #region Interstitial methods
    /// <summary>
    /// When no AdMob banner was created at start, an AppLovin banner is shown instead. The stored
    /// disable end time is cleared, so the next start shows the banner too.
    /// </summary>
    private void SetEnableBanner()
    {
        PlayerPrefs.DeleteKey(keyDisableTimeBanner);
        if (bannerView != null)
        {
            bannerView.Show();
        }
        else
        {
            AppLovin.ShowAd();
        }
    }

    private void SetEnableInterstitial()
    {
        // Clearing the key stops the next Start from turning interstitials off again.
        PlayerPrefs.DeleteKey(keyDisableTimeInter);
        showAds = true;
    }
    private void SetDisableBanner(System.TimeSpan customPeriod = new System.TimeSpan())
    {
        if (bannerView != null)
        {
            // Hiding keeps the view, so SetEnableBanner can show it again in this session.
            bannerView.Hide();
        }

        SaveTimeDisableAds(keyDisableTimeBanner, System.DateTime.Now.Add(customPeriod));
    }

    private void SetDisableInterstitial(System.TimeSpan customPeriod = new System.TimeSpan())
    {
        showAds = false;

        SaveTimeDisableAds(keyDisableTimeInter, System.DateTime.Now.Add(customPeriod));
    }

    /// <summary>
    /// The date is stored as text in the round-trip format, which reads the same in every culture.
    /// </summary>
    private void SaveTimeDisableAds(string key, System.DateTime endTime)
    {
        PlayerPrefs.SetString(key, endTime.ToString("o"));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key yields Now, which callers read as "not disabled". A date that an earlier
    /// version stored in the device's culture is read in that culture; one that reads in neither
    /// form counts as missing.
    /// </summary>
    private System.DateTime LoadTimeDisableAds(string key)
    {
        string saved = PlayerPrefs.GetString(key, System.DateTime.Now.ToString("o"));
        System.DateTime endTime;
        if (System.DateTime.TryParseExact(saved, "o", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out endTime) || System.DateTime.TryParse(saved, out endTime))
        {
            return endTime;
        }
        return System.DateTime.Now;
    }
    #endregion

    #region Show AD
    public void ShowInterstitial()
    {
        if (!showAds)
        {
            return;
        }

        if (Application.isEditor)
        {
            return;
        }

        if (VersionControl.Version != VersionControl.eVersion.F2P)
        {
            return;
        }

        // Needs at least maxDelay, 2 seconds, since the last attempt; every attempt that gets this
        // far resets the counter, even one that shows nothing.
        if (delay < maxDelay)
        {
            return;
        }

        delay = 0;

        // Example with all networks ready: the first call shows AdMob, the second skips to Unity
        // Ads, the third shows AppLovin, and the fourth finds every flag set, shows nothing and
        // clears them. A network that isn't ready still gets its flag and hands over to the next.
        if (!admobInterShown)
        {
            admobInterShown = true;

            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                // The replacement loads at once; the shown advert still reaches
                // HandleInterstitialClosed as sender, which destroys it.
                RequestAdmobInter();
                return;
            }
            else
            {
                // An unloaded advert is dropped and re-requested, and the same call falls through
                // to Unity Ads.
                interstitial.Destroy();
                RequestAdmobInter();
            }
        }

        if (!unityadsInterShown)
        {
            unityadsInterShown = true;

            if (Advertisement.IsReady())
            {
                ShowOptions opt = new ShowOptions();
                opt.resultCallback = UnityAdsComplete;
                // Like IsReady() above, a null placement means the Unity Ads default placement.
                Advertisement.Show(null, opt);
                return;
            }
        }

        if (!applovingInterShown)
        {
            applovingInterShown = true;

            if (AppLovin.HasPreloadedInterstitial())
            {
                AppLovin.ShowInterstitial();
                return;
            }
        }

        // Reached only when no network showed in this call, so the next call starts with AdMob
        // again.
        admobInterShown = false;
        unityadsInterShown = false;
        applovingInterShown = false;
    }

    /// <summary>
    /// Callback for the current rewarded video; cleared when it runs or when a failure or
    /// non-completion is reported.
    /// </summary>
    RewardedVideoDelegate rewarededVideoComplete;

    /// <summary>
    /// The callback is stored and run from Update once a reward is reported. AdMob is tried first,
    /// and a new AdMob video is loaded straight after its show; then the Unity Ads "rewardedVideo"
    /// placement. If neither is ready nothing is shown, but the callback stays stored.
    /// </summary>
    public void ShowRewardedVideo(RewardedVideoDelegate complete)
    {
        if (Application.isEditor)
        {
            return;
        }

        // Stored before any readiness check, so a call that shows nothing still replaces an
        // earlier callback.
        rewarededVideoComplete = complete;

        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            rewardBasedVideo.LoadAd(createAdRequest(), PlatformId(AdMobRewardedIdANDROID, AdMobRewardedIdIOS));
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions opt = new ShowOptions();
            opt.resultCallback = UnityAdsRewardedComplete;
            Advertisement.Show("rewardedVideo", opt);
        }
    }

    private void Update()
    {
        // Reward handlers only set a flag; the stored callback runs here, from Unity's frame loop.
        if (rewardedAdsIsWatched)
        {
            DidWatched();
        }

        if (!showAds)
        {
            return;
        }

        // The gap counts only while interstitials are enabled, so time spent disabled doesn't
        // count toward the 2 seconds.
        delay += Time.deltaTime;
    }
    #endregion

    #endregion

    #region Ad Requests
    private void RequestAdMobBanner()
    {
        string adMobBannerId = PlatformId(AdMobBannerIdANDROID, AdMobBannerIdIOS);

        bannerView = new BannerView(adMobBannerId, AdSize.SmartBanner, AdPosition.Bottom);
        // A load failure starts the AppLovin fallback in ShowBannerWhenReady.
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;

        // Load a banner ad
        bannerView.LoadAd(createAdRequest());
    }

    private void RequestUnityAdsBanner()
    {
        string unityAdsBannerId = PlatformId(UnityAdsIdANDROID, UnityAdsIdIOS);

        // Replaces bannerView, the view that the enable and disable methods act on.
        bannerView = new BannerView(unityAdsBannerId, AdSize.SmartBanner, AdPosition.Bottom);

        // Load a banner ad
        bannerView.LoadAd(createAdRequest());
    }

    private void RequestAdmobInter()
    {
        string adMobInterstitialId = PlatformId(AdMobInterstitialIdANDROID, AdMobInterstitialIdIOS);

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adMobInterstitialId);

        // Each call builds a new advert, so the close handler is attached to each one;
        // HandleInterstitialClosed destroys the one that closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;

        // Load the interstitial with the request.
        interstitial.LoadAd(createAdRequest());
    }

    private void RequestRewardedVideo()
    {
        string adMobRewardedVideoId = PlatformId(AdMobRewardedIdANDROID, AdMobRewardedIdIOS);

        // Create an empty ad request.
        var request = new AdRequest.Builder().Build();

        // Register for ad events.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(request, adMobRewardedVideoId);
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    // The iOS id on an iPhone, the Android id elsewhere.
    private string PlatformId(string androidId, string iosId)
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ? iosId : androidId;
    }
    #endregion

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// True when an AdMob or Unity Ads rewarded video is ready to show, the same sources
    /// ShowRewardedVideo uses; false in the editor.
    /// </summary>
    public bool isRewardedAdsLoading()
    {
        if (Application.isEditor)
        {
            return false;
        }

        if (rewardBasedVideo.IsLoaded())
        {
            return true;
        }

        if (Advertisement.IsReady("rewardedVideo"))
        {
            return true;
        }

        return false;
    }

    #region AppLovin ads
    /// <summary>
    /// Events are matched by substring in this order, except LOADINTERFAILED, which must match
    /// exactly.
    /// </summary>
    void onAppLovinEventReceived(string ev)
    {
        //This is a simple implementation of the AppLovin Ad Listener
        if (ev.Contains("DISPLAYEDINTER"))
        {
            //An ad was shown.
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            //An ad was closed.

            AppLovin.PreloadInterstitial();
        }
        else if (ev.Contains("LOADEDINTER") || ev.Equals("LOADINTERFAILED"))
        {
        }
        else if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            // An approved AppLovin reward goes through the same flag as AdMob and Unity Ads, so
            // any stored callback runs on the next Update.
            DidComplete();
        }
        else if (ev.Contains("LOADEDREWARDED") || ev.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Loads the next rewarded interstitial once the current one is hidden.
            AppLovin.LoadRewardedInterstitial();
        }
    }

    void onAdStartedEvent()
    {
        Debug.Log("onAdStartedEvent");
    }

    void onAdEndedEvent()
    {
        Debug.Log("onAdEndedEvent");

        if (exitAds)
        {
            Application.Quit();
        }
    }

    void onAdViewedEvent(double watched, double length)
    {
        Debug.Log("onAdViewedEvent. watched: " + watched + ", length: " + length);
    }

    void onCachedAdAvailableEvent()
    {
        Debug.Log("onCachedAdAvailableEvent");
    }
    #endregion

    #region Admob Ads
    /// <summary>
    /// With exitAds set, closing the advert quits the application. The closed advert is destroyed.
    /// </summary>
    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        if (exitAds)
        {
            Application.Quit();
        }
        ((InterstitialAd)sender).Destroy();
    }
    #endregion

    #region Unity ADS
    private void DidHideAd()
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }

    private void DidFetch()
    {
    }

    private void DidFail(string adBuddizRewardedVideo)
    {
        // Clearing the callback means a reward reported later doesn't run it.
        rewarededVideoComplete = null;
    }
    #endregion

    #region Complition Ads methods
    private void DidNotComplete()
    {
        rewarededVideoComplete = null;
    }

    private void DidComplete()
    {
        // Only sets the flag; Update calls DidWatched on the next frame to run the callback.
        rewardedAdsIsWatched = true;
    }

    private void DidWatched()
    {
        if (!rewardedAdsIsWatched)
        {
            return;
        }

        // The callback is cleared before it runs, so a callback that starts another rewarded video
        // keeps the one it stores. A reward with no stored callback just clears the flag.
        if (rewardedAdsIsWatched && rewarededVideoComplete != null)
        {
            RewardedVideoDelegate complete = rewarededVideoComplete;
            rewarededVideoComplete = null;
            complete();
        }

        rewardedAdsIsWatched = false;
    }

    private void UnityAdsRewardedComplete(ShowResult result)
    {
        // Skipped or failed views grant nothing and leave the callback stored.
        if (result == ShowResult.Finished)
        {
            DidComplete();
        }
    }

    private void UnityAdsComplete(ShowResult result)
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }
    #endregion

    #region Admob Rewarded Video

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        DidComplete();
        // Runs at once in this handler, on top of the callback that Update runs later.
        GameManager.Link.DoubleDNAperRaund();
    }

    #endregion
}

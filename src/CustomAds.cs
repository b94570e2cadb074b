using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using Facebook.Unity;
using System.Collections.Generic;


public class CustomAds : MonoBehaviour
{
    public static CustomAds instance;

    // Awake function from Unity's MonoBehavior
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Keep this object from destroying on Scene load
            DontDestroyOnLoad(instance);
            LoadAllAds();
        }

        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            // Initialize the Facebook SDK
            FB.Init(() =>
            {
		        // Signal an app activation App Event
		        FB.ActivateApp();
	        });
        }
    }

    // Function for loading all ads in the beginning
    public static void LoadAllAds()
    {
        // Every ad slot is requested once up front so the first show call has something loaded.
        AdsPlugin.Instance.requestInterstitialAd(MediationSettings.interMainMenu);
        AdsPlugin.Instance.requestInterstitialAd(MediationSettings.interGpSuccess);
        AdsPlugin.Instance.requestInterstitialAd(MediationSettings.interGpFail);
        AdsPlugin.Instance.requestRewardedVideo(MediationSettings.rewarded_Gp);
        AdsPlugin.Instance.requestBannerAd();
        AdsPlugin.Instance.requestRectangleAd(AdPosition.Top);
    }

    // Function for checking if rewarded video of google mediation is available or not
    public static bool IsRewardedvideoGP()
    {
        if(!AdsPlugin.Instance.rewardedAvailable())
            AdsPlugin.Instance.requestRewardedVideo(MediationSettings.rewarded_Gp);
        
        return AdsPlugin.Instance.rewardedAvailable();
    }

    // Function for Showing Rewarded video for Google Mediation
    public static void ShowRewardedVideoGP()
    {
        // A shown rewarded video is used up, so the next one is requested right after.
        AdsPlugin.Instance.showRewardedVideo();
        AdsPlugin.Instance.requestRewardedVideo(MediationSettings.rewarded_Gp);
    }

    // Function for showing main menu interstitial ad
    public static void ShowMainMenuInterAd()
    {
        // Each show is followed by a request for the same slot, so an ad is loading for the next
        // time.
        AdsPlugin.Instance.showInterstitialAd(MediationSettings.interMainMenu);
        AdsPlugin.Instance.requestInterstitialAd(MediationSettings.interMainMenu);
    }

    // Function for showing Success Ad 
    public static void ShowGpSuccess()
    {
        AdsPlugin.Instance.showInterstitialAd(MediationSettings.interGpSuccess);
        AdsPlugin.Instance.requestInterstitialAd(MediationSettings.interGpSuccess);
    }

    // Function for showing Fail Ad
    public static void ShowGpFail()
    {
        AdsPlugin.Instance.showInterstitialAd(MediationSettings.interGpFail);
        AdsPlugin.Instance.requestInterstitialAd(MediationSettings.interGpFail);
    }

    /// <summary>
    /// The value is sent as the event's "value" parameter, with no value to sum.
    /// </summary>
    public static void LogEvent(string value,string eventName)
    {
        Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
        keyValuePairs["value"] = value;
        FB.LogAppEvent(eventName, null, keyValuePairs);
    }

    private void OnEnable()
    {
        //Tell our 'OnSceneLoaded' function to start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("OnSceneLoaded: " + scene.name);
        Debug.Log(mode);
        // MainMenu shows the banner; every other scene except UserConsent shows the rectangle.
        // UserConsent leaves both ads as they were.
        if (scene.name == "MainMenu")
        {
            AdsPlugin.Instance.hideRectangleAd();
            AdsPlugin.Instance.showBannerAd();
        }
        else if (scene.name != "UserConsent"&& scene.name != "MainMenu")
        {
            AdsPlugin.Instance.showRectangleAd();
            AdsPlugin.Instance.hideBannerAd();
        }
    }

    private void OnDisable()
    {
        Debug.Log("OnDisable");
        //Tell our 'OnSceneLoaded' function to stop listening for a scene change as soon as this script is disabled. Remember to always have an unsubscription for every delegate you subscribe to!
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}

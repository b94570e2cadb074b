// Stand-in for the ad network plugin (AdsPlugin, MediationSettings) and Google Mobile Ads'
// AdPosition. No ad network here: a request loads its slot unless the host has switched fill
// off, and showing a loaded slot prints the ad and uses it up.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }
}

public static class MediationSettings
{
    public static string interMainMenu = "interMainMenu", interGpSuccess = "interGpSuccess", interGpFail = "interGpFail", rewarded_Gp = "rewarded_Gp";
}

public class AdsPlugin
{
    public static AdsPlugin Instance = new AdsPlugin();
    readonly HashSet<string> loaded = new HashSet<string>();
    bool fill = true;
    string rewardedSlot;

    /// <summary>Off: the network gives no fill, and what was loaded is gone.</summary>
    public void Fill(bool on)
    {
        fill = on;
        if (!on) loaded.Clear();
    }

    public void requestInterstitialAd(string slot)
    {
        if (fill) loaded.Add(slot);
    }

    public void requestRewardedVideo(string slot)
    {
        rewardedSlot = slot;
        requestInterstitialAd(slot);
    }

    public void requestBannerAd() => requestInterstitialAd("banner");
    public void requestRectangleAd(GoogleMobileAds.Api.AdPosition position) => requestInterstitialAd("rectangle");
    public bool rewardedAvailable() => rewardedSlot != null && loaded.Contains(rewardedSlot);
    public void showInterstitialAd(string slot) => Console.WriteLine(loaded.Remove(slot) ? "Ad shown: " + slot : "No ad shown: " + slot);
    public void showRewardedVideo() => showInterstitialAd(rewardedSlot);
    public void showBannerAd() => Show("banner");
    public void hideBannerAd() => Console.WriteLine("Ad hidden: banner");
    public void showRectangleAd() => Show("rectangle");
    public void hideRectangleAd() => Console.WriteLine("Ad hidden: rectangle");
    void Show(string slot) => Console.WriteLine(loaded.Contains(slot) ? "Ad shown: " + slot : "No ad shown: " + slot);
}

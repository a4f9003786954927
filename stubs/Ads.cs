// Stand-ins for the ad and analytics services: each call prints what it would show or send. No network.
using System.Linq;
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public string RateUsURL() => "market://details?id=com.example.trucktransport";
    public string MoreFunURL() => "market://search?q=pub:Example";
}

public static class ConsoliGSSUtills
{
    static bool adsRemoved => PlayerPrefs.GetInt("RemoveAds") == 1;

    public static void showBanner()
    {
        if (!adsRemoved) Debug.Log("Ad: banner");
    }

    public static void showAd(int placement)
    {
        if (!adsRemoved) Debug.Log("Ad: interstitial at placement " + placement);
    }

    public static void showExitAd()
    {
        if (!adsRemoved) Debug.Log("Ad: exit interstitial");
    }

    /// <summary>The video is watched to the end, and the loaded menu is told so.</summary>
    public static void showRewardedVideo()
    {
        Debug.Log("Ad: rewarded video watched");
        Engine.behaviours.OfType<Menus_Script_Handler>().FirstOrDefault(m => m.gameObject.activeInHierarchy)?.RewardedVideoShown();
    }

    public static void removeAds()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        Debug.Log("Ads removed");
    }
}

public static class CustomAnalytics
{
    public static void logLevelStarted(string name, string level) => Debug.Log($"Analytics: {name} {level} started");
    public static void logLevelFailed(string name, string level) => Debug.Log($"Analytics: {name} {level} failed");
    public static void logLevelCompleted(string name, string level) => Debug.Log($"Analytics: {name} {level} completed");
    public static void logDesignEvent(string eventName) => Debug.Log("Analytics: " + eventName);
}

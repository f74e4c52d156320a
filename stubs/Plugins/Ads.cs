// Stand-in for the ConsoliAds ad service and its utility calls (not their code): it shows nothing
// and logs each placement or call asked for. No ad is shown, so no reward event is raised.
using System;
using UnityEngine;

public enum AD_PLACEMENT_TYPE
{
    a1_MAIN_MENU, a2_LEVEL_END, a3_MAIN_MENU_PAUSE
}

public class ConsoliAds
{
    public static Action onRewardedVideoAdCompletedEvent;

    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public void ShowInterstitial(int placement) => Debug.Log("ConsoliAds: interstitial placement " + placement);

    public void ShowRewardedVideo(int placement) => Debug.Log("ConsoliAds: rewarded video placement " + placement);
}

public static class ConsoliGSSUtills
{
    public static void showBanner() => Debug.Log("ConsoliGSSUtills: showBanner");
    public static void hideBanner() => Debug.Log("ConsoliGSSUtills: hideBanner");
    public static void showExitAd() => Debug.Log("ConsoliGSSUtills: showExitAd");
    public static void showRewardedVideo() => Debug.Log("ConsoliGSSUtills: showRewardedVideo");
    public static void showAd(AD_PLACEMENT_TYPE placement) => Debug.Log("ConsoliGSSUtills: showAd " + placement);
    public static void logScreen(string screen) => Debug.Log("ConsoliGSSUtills: logScreen " + screen);
    public static void sendFeedbackEmail() => Debug.Log("ConsoliGSSUtills: sendFeedbackEmail");
    public static void openRateApp() => Debug.Log("ConsoliGSSUtills: openRateApp");
}

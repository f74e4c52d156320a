/*
 * Connects UI actions to ConsoliAds helper calls for banners, placement-based ads, rewarded video,
 * rating, feedback, Google Play achievements and leaderboards, and an in-app purchase. It
 * implements IGSSInAppPurchases, so PurchaseItem can report back through PurchaseSuccessful or
 * PurchaseFailed with the SKU. It stays subscribed to the rewarded-video completion event from
 * Start to OnDestroy, and it only logs each result.
 */
using UnityEngine;

public class exampleScript : MonoBehaviour, IGSSInAppPurchases
{
	private bool purchaseSuccess;

	private void Start()
	{
		// Adds to any handlers already subscribed rather than replacing them, so each Start adds
		// one more subscription, and OnDestroy takes it off again.
		ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoAdCompleted;
	}

	private void OnDestroy()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoAdCompleted;
	}

	public void purchaseIAppItem()
	{
		// Passes this object as the target that receives the purchase result callbacks.
		GSSInAppPurchases.PurchaseItem("com.example.game.coin_pack1", this);
	}

	public void showBanner()
	{
		Debug.Log("Showing Banner.");
		ConsoliGSSUtills.showBanner();
	}

	public void hideBanner()
	{
		Debug.Log("Hiding Banner.");
		ConsoliGSSUtills.hideBanner();
	}

	public void showExitAd()
	{
		ConsoliGSSUtills.showExitAd();
		ConsoliGSSUtills.logScreen("showExitAd");
	}

	public void showRewardedVideo()
	{
		ConsoliGSSUtills.showRewardedVideo();
	}

	public void showPauseAd()
	{
		// Each of the three ad methods passes a different AD_PLACEMENT_TYPE, so which ad appears
		// depends on how that placement is configured.
		ConsoliGSSUtills.showAd(AD_PLACEMENT_TYPE.a3_MAIN_MENU_PAUSE);
	}

	public void showGamePlayAd()
	{
		ConsoliGSSUtills.showAd(AD_PLACEMENT_TYPE.a2_LEVEL_END);
	}

	public void showMainMenu()
	{
		ConsoliGSSUtills.showAd(AD_PLACEMENT_TYPE.a1_MAIN_MENU);
	}

	public void logEvent()
	{
		ConsoliGSSUtills.logScreen("testScene");
	}

	public void sendFeedbackEmail()
	{
		ConsoliGSSUtills.sendFeedbackEmail();
	}

	public void rateApp()
	{
		ConsoliGSSUtills.openRateApp();
	}

	public void showAcievements()
	{
		GooglePlayCenterWrapper.showAcievements();
	}

	public void showLeaderboard()
	{
		GooglePlayCenterWrapper.showLeaderboard(string.Empty);
	}

	/// <summary>
	/// Sets purchaseSuccess, which nothing reads.
	/// </summary>
	public void PurchaseSuccessful(string sku)
	{
		purchaseSuccess = true;
		Debug.Log("Purchase Success with SKU::" + sku);
	}

	public void PurchaseFailed(string sku)
	{
		Debug.Log("Purchase Cancelled with SKU::" + sku);
	}

	public void onRewardedVideoAdCompleted()
	{
		Debug.Log("Rewarded Video Ad Shown...User shall be reawarded Here.");
	}

	public void signinSuccess()
	{
		Debug.Log("Google Game Center SIgned in Success Client.");
	}

	public void signinFail()
	{
		Debug.Log("Google Game Center SIgned in FAIL Client.");
	}
}

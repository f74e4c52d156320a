// Stand-ins for the in-app billing and the game-services sign-in plug-ins (not their code).
// Billing always answers unpaid; the sign-in service only logs what it was asked.
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseFailed(string sku);
}

public static class GSSInAppPurchases
{
    public static void PurchaseItem(string sku, IGSSInAppPurchases listener) => listener.PurchaseFailed(sku);
}

public static class GooglePlayCenterWrapper
{
    public static void showAcievements() => Debug.Log("GooglePlayCenterWrapper: showAcievements");

    public static void showLeaderboard(string leaderboardId) => Debug.Log("GooglePlayCenterWrapper: showLeaderboard '" + leaderboardId + "'");
}

/*
 * Checks shop, store, sharing and leaderboard calls by reading the text the platform calls print.
 * The store declines purchases unless UnityPurchasing.storePays is set, so a test that turns it on
 * must turn it off again for the others.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    [Fact]
    public void ShopPacksReachTheStoreWhichPaysOnlyWhenTheTestSaysSo()
    {
        Host.Start();
        Host.Run("tap UIManager.OpenPanel PANEL_SHOP");

        // Pack 0, the non-consumable and the subscription all fail, each naming its product, and
        // no coins are added.
        string refused = Play.Output(() =>
        {
            Host.Run("tap UI_Shop.BuyPackage 0");
            Host.Run("tap InAppManager.BuyNonConsumable");
            Host.Run("tap InAppManager.BuySubscription");
        });
        Assert.Contains("Product: iap_15000_coins, PurchaseFailureReason: PaymentDeclined", refused);
        Assert.Contains("Product: nonconsumable", refused);
        Assert.Contains("Product: subscription", refused);
        Assert.Equal(0, PlayerPrefs.GetInt("UR_Coins"));

        // Reset in finally so a failing purchase cannot leave the store paying for later tests.
        UnityPurchasing.storePays = true;
        try
        {
            // Pack 2 pays 95,000 coins, saved and shown in the coin bar.
            Host.Run("tap UI_Shop.BuyPackage 2");
        }
        finally
        {
            UnityPurchasing.storePays = false;
        }
        Assert.Equal(95000, PlayerPrefs.GetInt("UR_Coins"));
        Assert.Equal("95,000", Play.Shown("PANEL_TOP/Text_Coins"));
    }

    [Fact]
    public void RestorePurchasesIsNotSupportedHere()
    {
        Host.Start();

        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Play.Output(() => Host.Run("tap InAppManager.RestorePurchases")));
    }

    [Fact]
    public void ShareHandsTitleMessageAndStoreLinkToAndroidsShareSheet()
    {
        Host.Start();

        // Sharing builds an Android send intent with plain text, the game title as subject and a
        // message ending in Scenes.StoreLink.
        string asked = Play.Output(() => Host.Run("tap SocialManager.ShareLink"));

        Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", asked);
        Assert.Contains("setType(text/plain)", asked);
        Assert.Contains("putExtra(android.content.Intent.EXTRA_SUBJECT, Ultimate Car Racing)", asked);
        Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, Race me in Ultimate Car Racing! " + Scenes.StoreLink + ")", asked);
        Assert.Contains("currentActivity.startActivity(new android.content.Intent())", asked);
    }

    [Fact]
    public void LeaderboardOpensFromTheBottomBarAndTheLosePanel()
    {
        Host.Start();
        Assert.Contains("Social.ShowLeaderboardUI", Play.Output(() => Host.Run("tap UI_BottomBar.Button_Leaderboard_Clicked")));

        // Three Race taps reach a track, where the lose panel's leaderboard button opens the same
        // view.
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Assert.Contains("Social.ShowLeaderboardUI", Play.Output(() => Host.Run("tap UI_LosePanel.ShowLeaderboard")));
    }
}

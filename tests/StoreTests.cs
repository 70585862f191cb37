/*
 * Drives the menu store through scripted presses and waits, then checks coins, unlocked levels,
 * unlocked wrestlers and label text held in PlayerPrefs. Each test starts from ToMenu; Run
 * executes command lines, and Output also returns the log they produced, which the tests search
 * for bracketed service tags. The static UnityPurchasing.PaysForTests flag decides whether
 * purchases are paid. Every test that sets it clears it in a finally block, so later tests stay on
 * the unpaid path.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void PackLabelsShowTheStoredPriceOrBuy()
    {
        ToMenu();
        // One stored price and one deleted key cover both label cases: pack 1 shows its stored
        // string, and pack 2 has no entry, so it falls back to Buy.
        PlayerPrefs.SetString("coins_pack_1", "$0.99");
        PlayerPrefs.DeleteKey("coins_pack_2");
        UIHandler.Instance.SetInAppPrices();
        Assert.Equal(("$0.99", "Buy"), (UIHandler.Instance.mtext_pack1.text, UIHandler.Instance.mtext_pack2.text));
    }

    [Fact]
    public void UnpaidPurchasesGrantNothingAndNoTypedLineReachesThePurchaseCallbacks()
    {
        ToMenu();
        // Pressing the purchase callbacks by name must find no active button, so a typed line
        // cannot grant content; an unpaid unlockall press only logs a failed analytics event.
        string log = Output("press MyAdsManager.InAppSucces 2", "press AdsManager.PurchaseSuccess coins_pack_5",
            "press UIHandler.OnButtonClick store", "wait 1", "press UIHandler.OnButtonClick unlockall");
        Assert.Contains("no active button for MyAdsManager.InAppSucces 2\nno active button for AdsManager.PurchaseSuccess coins_pack_5", log);
        Assert.Contains("[analytics] unlock_all failed", log);
        // 5000 is the starting coin balance used throughout; unchanged values prove nothing was
        // granted, and only the first character of the wrestler string is set.
        Assert.Equal(5000, StoreManager.GetCoins());
        Assert.Equal(0, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal("1000000000", PlayerPrefs.GetString("UnlockedWrestlers"));
    }

    [Fact]
    public void EachPaidProductGrantsItsContent()
    {
        // Turned on before ToMenu so the whole flow runs with paid purchases; the finally block
        // turns it off even when an assertion throws.
        UnityPurchasing.PaysForTests = true;
        try
        {
            ToMenu();
            Run("press UIHandler.OnButtonClick coins", "wait 1", "press UIHandler.OnButtonClick p1");
            // Pack p1 adds 4400 to the 5000 starting coins, giving 9400.
            Assert.Equal(5000 + 4400, StoreManager.GetCoins());
            // Each back press is followed by wait 6 before the next screen is opened; once a
            // product is bought, the parent of its label is hidden.
            Run("press UIHandler.OnButtonClick back", "wait 6", "press UIHandler.OnButtonClick store", "wait 1", "press UIHandler.OnButtonClick unlockalllevels");
            Assert.Equal(15, PlayerPrefs.GetInt("LevelUnlocked"));
            Assert.False(UIHandler.Instance.mtext_unlockAllLevels.transform.parent.gameObject.activeSelf);
            Run("press UIHandler.OnButtonClick unlockallwrestlers");
            Assert.Equal("1111111111", PlayerPrefs.GetString("UnlockedWrestlers"));
            Assert.False(UIHandler.Instance.mtext_unlockAll.transform.parent.gameObject.activeSelf);

            // Deleting both keys before relaunching shows that the combined unlockall product
            // alone restores all 15 levels and all ten wrestler characters.
            PlayerPrefs.DeleteKey("LevelUnlocked");
            PlayerPrefs.DeleteKey("UnlockedWrestlers");
            Relaunch();
            Run("wait 6", "press UIHandler.OnButtonClick store", "wait 1", "press UIHandler.OnButtonClick unlockall");
            Assert.Equal((15, "1111111111"), (PlayerPrefs.GetInt("LevelUnlocked"), PlayerPrefs.GetString("UnlockedWrestlers")));

            // The discount popup of a later launch.
            PlayerPrefs.SetInt("ISNEED_DISC", 1);
            // ISNEED_DISC set to 1 before this launch brings up the discount page; buying from it
            // stores the string true under IsDiscPurhcased and hides the page.
            Relaunch();
            Run("wait 6", "press UIHandler.OnButtonClick yesdiscount");
            Assert.Equal("true", PlayerPrefs.GetString(MyAdsManager.IsDiscPurhcased));
            Assert.False(UIHandler.Instance.Go_DiscountPage.activeSelf);
        }
        finally
        {
            UnityPurchasing.PaysForTests = false;
        }
    }

    [Fact]
    public void FreeCoinsVideoPaysFiveHundred()
    {
        ToMenu();
        string log = Output("press UIHandler.OnButtonClick freecoins", "wait 1", "press UIHandler.OnButtonClick watchvideo");
        // The video reward adds 500 to the 5000 balance, giving 5500, and the same 500 is readable
        // through Get_Coins.
        Assert.Equal(5500, StoreManager.GetCoins());
        Assert.Equal(500, MyAdsManager.myScript.Get_Coins());
        Assert.Contains("[toast] Congratulations you got 500 Coins..", log);
    }

    [Fact]
    public void SignInTogglesTheLabelAndTheBoardsOpen()
    {
        ToMenu();
        // Both boards open straight from the menu, and the label is read only after settings has
        // opened and its wait has passed.
        string log = Output("press UIHandler.OnButtonClick leaderboard", "press UIHandler.OnButtonClick achievements");
        Assert.Contains("[play games] leaderboard", log);
        Assert.Contains("[play games] achievements", log);
        Run("press UIHandler.OnButtonClick settings", "wait 1");
        Assert.Equal("Sign In", UIHandler.Instance.mtext_signIn.text);
        // Each signin press flips the label, so a second press returns it to Sign In.
        Run("press UIHandler.OnButtonClick signin");
        Assert.Equal("Sign Out", UIHandler.Instance.mtext_signIn.text);
        Run("press UIHandler.OnButtonClick signin");
        Assert.Equal("Sign In", UIHandler.Instance.mtext_signIn.text);
    }

    [Fact]
    public void RateHidesItsButtonAndSocialCallsReachTheirServices()
    {
        // Set before the menu loads, so the follow reward button on the freecoins page is checked
        // against a stored flag.
        PlayerPrefs.SetInt("TwtFollowCoin", 1);
        ToMenu();
        string log = Output("press UIHandler.OnButtonClick more", "press UIHandler.OnButtonClick settings", "wait 1", "press UIHandler.OnButtonClick promo",
            "press UIHandler.OnButtonClick back", "wait 6", "press UIHandler.OnButtonClick freecoins", "wait 1", "press MyAdsManager.Call_FBLike");
        Assert.Contains("[ads] more games", log);
        Assert.Contains("[ads] promo: Enter Promo Code", log);
        Assert.Contains("[open url] https://", log);
        Assert.False(UIHandler.Instance.mg_twtFollowCoin[0].GetComponent<UnityEngine.UI.Button>().interactable);
        // Pressing rated hides the rate button, and the check after Relaunch shows that the hidden
        // state is kept across launches.
        Run("press UIHandler.OnButtonClick back", "wait 6", "press UIHandler.OnButtonClick rate", "wait 1", "press UIHandler.OnButtonClick ratenow", "wait 1", "press UIHandler.OnButtonClick rated");
        Assert.False(UIHandler.Instance.mImage_btRate.gameObject.activeSelf);
        Relaunch();
        ToMenu();
        Assert.False(UIHandler.Instance.mImage_btRate.gameObject.activeSelf);
    }

    [Fact]
    public void TurnedOffAdSetupAnswersNothing()
    {
        ToMenu();
        // Set after ToMenu and with purchases paid, so only the turned-off setup explains why
        // nothing is granted or logged.
        AdsManager.Instance.IsTurnOffAdSetup = true;
        UnityPurchasing.PaysForTests = true;
        try
        {
            string log = Output("press UIHandler.OnButtonClick more", "press UIHandler.OnButtonClick settings", "wait 1", "press UIHandler.OnButtonClick signin",
                "press UIHandler.OnButtonClick back", "wait 6", "press UIHandler.OnButtonClick freecoins", "wait 1", "press UIHandler.OnButtonClick watchvideo",
                "press UIHandler.OnButtonClick back", "wait 6", "press UIHandler.OnButtonClick coins", "wait 1", "press UIHandler.OnButtonClick p1");
            Assert.Equal(5000, StoreManager.GetCoins());
            // No bracketed tag means no ads, play games, analytics or toast output; no
            // unmatched-button message means every press still found its button.
            Assert.DoesNotContain("[", log);
            Assert.DoesNotContain("no active button", log);
        }
        finally
        {
            UnityPurchasing.PaysForTests = false;
        }
    }
}

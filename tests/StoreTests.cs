using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void PackLabelsShowTheStoredPriceOrBuy()
    {
        ToMenu();
        PlayerPrefs.SetString("coins_pack_1", "$0.99");
        PlayerPrefs.DeleteKey("coins_pack_2");
        UIHandler.Instance.SetInAppPrices();
        Assert.Equal(("$0.99", "Buy"), (UIHandler.Instance.mtext_pack1.text, UIHandler.Instance.mtext_pack2.text));
    }

    [Fact]
    public void UnpaidPurchasesGrantNothingAndAreTracked()
    {
        ToMenu();
        foreach (string pack in new[] { "unlockalllevels", "unlockallwrestlers", "unlockall", "p1", "p5", "yesdiscount" })
            Run("press UIHandler.OnButtonClick " + pack);
        Assert.Equal(5000, StoreManager.GetCoins());
        Assert.Equal(0, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal("1000000000", PlayerPrefs.GetString("UnlockedWrestlers"));
        Assert.False(PlayerPrefs.HasKey(MyAdsManager.IsDiscPurhcased));
        Assert.Contains("unlock_all_discount:failed", FirebaseAnalyticsHandler.TrackedEvents);
    }

    [Fact]
    public void EachPaidProductGrantsItsContent()
    {
        ToMenu();
        UnityPurchasing.PaysForTests = true;
        try
        {
            int[] coins = { 4400, 12100, 25300, 52800, 75000 };
            for (int i = 0; i < 5; i++)
            {
                int before = StoreManager.GetCoins();
                Run("press UIHandler.OnButtonClick p" + (i + 1));
                Assert.Equal(before + coins[i], StoreManager.GetCoins());
            }
            Run("press UIHandler.OnButtonClick unlockalllevels");
            Assert.Equal(15, PlayerPrefs.GetInt("LevelUnlocked"));
            Assert.False(UIHandler.Instance.mtext_unlockAllLevels.transform.parent.gameObject.activeSelf);
            Run("press UIHandler.OnButtonClick unlockallwrestlers");
            Assert.Equal("1111111111", PlayerPrefs.GetString("UnlockedWrestlers"));
            Assert.False(UIHandler.Instance.mtext_unlockAll.transform.parent.gameObject.activeSelf);

            PlayerPrefs.DeleteKey("LevelUnlocked");
            PlayerPrefs.DeleteKey("UnlockedWrestlers");
            Run("press UIHandler.OnButtonClick unlockall");
            Assert.Equal((15, "1111111111"), (PlayerPrefs.GetInt("LevelUnlocked"), PlayerPrefs.GetString("UnlockedWrestlers")));
            Assert.False(PlayerPrefs.HasKey(MyAdsManager.IsDiscPurhcased));
            Run("press UIHandler.OnButtonClick yesdiscount");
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
        string log = Output("press UIHandler.OnButtonClick watchvideo");
        Assert.Equal(5500, StoreManager.GetCoins());
        Assert.Equal(500, MyAdsManager.myScript.Get_Coins());
        Assert.Contains("[toast] Congratulations you got 500 Coins..", log);
    }

    [Fact]
    public void SignInTogglesTheLabelAndScoresAndAchievementsReachTheService()
    {
        ToMenu();
        Assert.Equal("Sign In", UIHandler.Instance.mtext_signIn.text);
        Run("press UIHandler.OnButtonClick signin");
        Assert.Equal("Sign Out", UIHandler.Instance.mtext_signIn.text);
        Run("press UIHandler.OnButtonClick signin");
        Assert.Equal("Sign In", UIHandler.Instance.mtext_signIn.text);
        string log = Output("press UIHandler.OnButtonClick leaderboard", "press UIHandler.OnButtonClick achievements");
        Assert.Contains("[play games] leaderboard", log);
        Assert.Contains("[play games] achievements", log);
        MyAdsManager.myScript.Push_LB(5750);
        MyAdsManager.myScript.AchievementSubmit(3);
        Assert.Equal(5750, PlayGameServicesHandler.Instance.leaderboardScore);
        Assert.Contains(3, PlayGameServicesHandler.Instance.unlockedAchievements);
    }

    [Fact]
    public void RateHidesItsButtonAndSocialCallsReachTheirServices()
    {
        PlayerPrefs.SetInt("FbLikeCoin", 1);
        ToMenu();
        Assert.False(UIHandler.Instance.mg_fbLikeCoin[1].GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.True(UIHandler.Instance.mg_twtFollowCoin[1].GetComponent<UnityEngine.UI.Button>().interactable);
        string log = Output("press UIHandler.OnButtonClick more", "press UIHandler.OnButtonClick promo",
            "press MyAdsManager.Call_FBLike", "press MyAdsManager.Call_FbShare", "press UIHandler.OnButtonClick rated");
        Assert.Contains("[ads] more games", log);
        Assert.Contains("[ads] promo: Enter Promo Code", log);
        Assert.Contains("[open url] https://www.facebook.com/galtara/", log);
        Assert.Contains("[facebook] share", log);
        Assert.False(UIHandler.Instance.mImage_btRate.gameObject.activeSelf);
        Relaunch();
        ToMenu();
        Assert.False(UIHandler.Instance.mImage_btRate.gameObject.activeSelf);
    }

    [Fact]
    public void TurnedOffAdSetupAnswersNothing()
    {
        ToMenu();
        AdsManager.Instance.IsTurnOffAdSetup = true;
        UnityPurchasing.PaysForTests = true;
        try
        {
            string log = Output("press UIHandler.OnButtonClick watchvideo", "press UIHandler.OnButtonClick p1", "press UIHandler.OnButtonClick signin",
                "press UIHandler.OnButtonClick more", "press MyAdsManager.Call_FbShare");
            Assert.Equal(5000, StoreManager.GetCoins());
            Assert.DoesNotContain("[", log);
        }
        finally
        {
            UnityPurchasing.PaysForTests = false;
        }
    }
}

// Stand-ins for the ad, sign-in, social and analytics services (AdsManager,
// PlayGameServicesHandler, FacebookHandler, FirebaseAnalyticsHandler): plain objects that let the
// game's code run. They show nothing and reach no network; each call prints what it would do.
// A rewarded video reports itself watched; a purchase reported by Purchaser reaches MyAdsManager.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum RewardType { Coins, Unlock, WatchToResume, DoubleReward }
public enum ReachedPage { Menu, InGame, LevelComplete, LevelFail }
public enum SignInEvent { None }

/// <summary>One service object lives across scenes; a later copy removes itself.</summary>
public abstract class Service<T> : MonoBehaviour where T : Service<T>
{
    public static T Instance;

    void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }
}

/// <summary>Ads, rewarded videos, toasts, share and rate dialogs, and the ad setup's settings.</summary>
public class AdsManager : Service<AdsManager>
{
    [Serializable]
    public class ProductId
    {
        public string id;
        public bool isConsumable;
    }

    public bool IsTurnOffAdSetup;
    public string discountmsg = "Unlock all levels and wrestlers at a discount";
    public int isneeddiscpopup = 1;
    public float levelCompleteAdDelay = 1f;
    public float levelFailAdDelay = 1f;
    public string storePublicKey = "";
    public List<int> rateLevels = new List<int> { 2, 5 };
    public List<int> shareLevels = new List<int> { 3 };

    // Index = the purchase index the game passes; the last one is the discount offer.
    public ProductId[] productIds =
    {
        new ProductId { id = "unlock_all_levels" },
        new ProductId { id = "unlock_all_wrestlers" },
        new ProductId { id = "unlock_all" },
        new ProductId { id = "coins_pack_1", isConsumable = true },
        new ProductId { id = "coins_pack_2", isConsumable = true },
        new ProductId { id = "coins_pack_3", isConsumable = true },
        new ProductId { id = "coins_pack_4", isConsumable = true },
        new ProductId { id = "coins_pack_5", isConsumable = true },
        new ProductId { id = "unlock_all_discount" },
    };

    public bool IsRated => PlayerPrefs.GetString("RatedAlready") == "Done";
    public bool IsShared;

    public void SetStatus(ReachedPage page, int level) => Debug.Log("[ads] " + page + " ad, level " + level);

    public void SetStatusWithDelay(ReachedPage page, float delay, int level) => Debug.Log("[ads] " + page + " ad after " + delay + " s, level " + level);

    /// <summary>The video counts as watched at once and its reward goes back to MyAdsManager.</summary>
    public void ShowRewardedVideo(RewardType type)
    {
        Debug.Log("[ads] rewarded video " + type + " watched");
        switch (type)
        {
            case RewardType.Coins: MyAdsManager.myScript.VideoSucces_WatchandEarn(); break;
            case RewardType.Unlock: MyAdsManager.myScript.VideoSucces_UpgradeUnlock(); break;
            case RewardType.WatchToResume: MyAdsManager.myScript.VideoSucces_ResumeGame(); break;
            case RewardType.DoubleReward: MyAdsManager.myScript.VideoSucces_DoubleReward(); break;
        }
    }

    public void PurchaseSuccess(string productId)
    {
        Debug.Log("[ads] purchase " + productId);
        MyAdsManager.myScript.InAppSucces(Array.FindIndex(productIds, p => p.id == productId));
    }

    public void ShowToast(string message) => Debug.Log("[toast] " + message);
    public void ShowMoreGames() => Debug.Log("[ads] more games");
    public void ShowPromoPopup(string description) => Debug.Log("[ads] promo: " + description);
    public void ShowShareDialog() => Debug.Log("[ads] share dialog");
    public void ShowShareDialog(int level) => Debug.Log("[ads] share dialog, level " + level);
    public void ShowRateDialog() => Debug.Log("[ads] rate dialog");

    public void RateGame()
    {
        PlayerPrefs.SetString("RatedAlready", "Done");
        Debug.Log("[ads] rated");
    }
}

/// <summary>Sign-in, leaderboard and achievements; signing in always succeeds and needs no account.</summary>
public class PlayGameServicesHandler : Service<PlayGameServicesHandler>
{
    public static event Action<bool> PlayGamesSignInEvent;

    bool signedIn;
    public long leaderboardScore;
    public readonly List<int> unlockedAchievements = new List<int>();

    public bool IsSignedIn() => signedIn;

    public void AuthenticateOrLogin(SignInEvent signInEvent) => SetSignedIn(true);

    /// <summary>Signs in, or out when signed in.</summary>
    public void PlayGamesButtonClick() => SetSignedIn(!signedIn);

    void SetSignedIn(bool value)
    {
        signedIn = value;
        Debug.Log("[play games] signed " + (value ? "in" : "out"));
        PlayGamesSignInEvent?.Invoke(value);
    }

    public void ShowLeaderBoard(string leaderboardId) => Debug.Log("[play games] leaderboard, best " + leaderboardScore);
    public void ShowAcheivements() => Debug.Log("[play games] achievements: " + string.Join(", ", unlockedAchievements));

    public void PushScoreToLeaderBoard(long score, string leaderboardId)
    {
        leaderboardScore = Math.Max(leaderboardScore, score);
        Debug.Log("[play games] score " + score);
    }

    public void UnlockAchievement(int id)
    {
        if (!unlockedAchievements.Contains(id)) unlockedAchievements.Add(id);
        Debug.Log("[play games] achievement " + id);
    }
}

public class FacebookHandler : Service<FacebookHandler>
{
    public void Share() => Debug.Log("[facebook] share");
}

public static class FirebaseAnalyticsHandler
{
    public static void TrackEvent(string name, string value) => Debug.Log("[analytics] " + name + " " + value);
}

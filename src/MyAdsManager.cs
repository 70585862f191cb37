/*
 * Connects game screens and gameplay code to the ad, sign-in, purchase and social services reached
 * through AdsManager, PlayGameServicesHandler, Purchaser and FacebookHandler. Almost every public
 * entry point first returns when AdsManager.Instance.IsTurnOffAdSetup is set, so that one flag
 * switches most of this layer off. Level events become ad page updates, and rate and share prompts
 * are scheduled by matching level numbers. Reward-video and purchase results come back here to
 * grant coins, unlock content and refresh shop and character UI through CheckInAppBtns. Coins
 * persist in PlayerPrefs under a key assigned in Start, so coin calls depend on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyAdsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so when several instances exist, the one that awoke last is the one other
    /// code reaches.
    /// </summary>
    public static MyAdsManager myScript;

    /// <summary>
    /// Chooses how scheduled rate and share prompts appear: Design uses InGameUIManager pages, and
    /// Native uses the AdsManager dialogs.
    /// </summary>
    public PopUpTypes PopUpType;
    /// <summary>
    /// PlayerPrefs key for the coin total. It stays null until Start runs, and Add_Coins and
    /// Get_Coins read and write under it.
    /// </summary>
    private string TotalCoins;
    /// <summary>
    /// PlayerPrefs key whose presence, not its value, marks the discount product as bought.
    /// InAppSucces writes it and Check_DiscountPopUp tests it with HasKey.
    /// </summary>
    public static string IsDiscPurhcased = "iskscpurchased";
    /// <summary>
    /// Static, so it is shared by all instances and survives scene loads. Check_DiscountPopUp
    /// returns false whenever it is true.
    /// </summary>
    public static bool Is_OnlyOnce;
    void Awake()
    {
        myScript = this;
        // Every PlayGamesSignInEvent is routed to AuthenticationResponse, which passes the result
        // to UIHandler when one exists.
        PlayGameServicesHandler.PlayGamesSignInEvent += AuthenticationResponse;
    }

    void Start()
    {
        TotalCoins = "TotalCashA";
        // Copied once at Start. Later changes to AdsManager.discountmsg are not picked up.
        TextMsg_Discount = AdsManager.Instance.discountmsg;
    }

    #region Google Login and Leaderboards and achievements

    public enum PopUpTypes
    {
        Native,
        Design
    };

    void Call_GPAuthenticate()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        // Starts authentication only when no one is signed in, so repeated calls do not open
        // repeated login flows.
        if (!PlayGameServicesHandler.Instance.IsSignedIn())
            PlayGameServicesHandler.Instance.AuthenticateOrLogin(SignInEvent.None);
    }

    public void Call_Authenticate()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;


        // Hands the button press to PlayGameServicesHandler without checking sign-in state, so
        // that handler decides whether to log in or out.
        PlayGameServicesHandler.Instance.PlayGamesButtonClick();
    }

    public void ShowGPlusBtn()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

    }

    public void HideGPlusBtn()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

    }

    public void Call_AchShow()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        PlayGameServicesHandler.Instance.ShowAcheivements();
    }

    public void Call_LbShow()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        PlayGameServicesHandler.Instance.ShowLeaderBoard(null);

    }


    public void AchievementSubmit(int id)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        PlayGameServicesHandler.Instance.UnlockAchievement(id);

    }

    /// <summary>
    /// The two overloads take int and long scores. Unlike the other service calls here, neither
    /// checks IsTurnOffAdSetup.
    /// </summary>
    public void Push_LB(int score)
    {
        PlayGameServicesHandler.Instance.PushScoreToLeaderBoard(score, null);
    }

    public void Push_LB(long score)
    {
        PlayGameServicesHandler.Instance.PushScoreToLeaderBoard(score, null);
    }

    public void AuthenticationResponse(bool isLogIn)
    {
        print("Authentication callback");

        // UIHandler only exists in some scenes, so the result is dropped when it is absent.
        if (UIHandler.Instance)
        {
            UIHandler.Instance.CheckSignIn(isLogIn);
        }
    }
    #endregion

    #region AdSetup

    //get this reults in to this method to know that which Scene App is reaching so that 
    //we will Show required ad for that Specific Scene that is achieved..
    public void MenuAd(int CurrentLevel)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;


        if (AdsManager.Instance != null)
        {
            // Reports that the menu page was reached, along with the level, so AdsManager can
            // decide what to show.
            AdsManager.Instance.SetStatus(ReachedPage.Menu, CurrentLevel); //publisher
        }
    }

    public void IngameAd(int CurrentLevel)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.SetStatus(ReachedPage.InGame, CurrentLevel); //publisher
        }
    }

    public void LevelCompAd(int CurrentLevel)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        if (AdsManager.Instance != null)
        {
            // The level-complete report is deferred by AdsManager.levelCompleteAdDelay.
            // LevelFailAd does the same with levelFailAdDelay.
            AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelComplete, AdsManager.Instance.levelCompleteAdDelay, CurrentLevel); //publisher
        }

        ShowGPlusBtn();
    }

    public void LevelFailAd(int CurrentLevel)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelFail, AdsManager.Instance.levelFailAdDelay, CurrentLevel); //publisher
        }

        ShowGPlusBtn();
    }

    public void Call_RewardVideo(RewardType _videotype)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;
        AdsManager.Instance.ShowRewardedVideo(_videotype);
    }
    /// <summary>
    /// Integer form for UI bindings. 0 maps to Coins, 1 to Unlock, 2 to WatchToResume and 3 to
    /// DoubleReward, and any other value shows nothing.
    /// </summary>
    public void Call_RewardVideo(int _videotype)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        switch (_videotype)
        {
            case 0: AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);
                break;
            case 1: AdsManager.Instance.ShowRewardedVideo(RewardType.Unlock);
                break;
            case 2: AdsManager.Instance.ShowRewardedVideo(RewardType.WatchToResume);
                break;
            case 3: AdsManager.Instance.ShowRewardedVideo(RewardType.DoubleReward);
                break;
        }
    }

    public void VideoSucces_WatchandEarn()
    {
        // A fixed grant of 500 coins. Add_Coins also refreshes the coin text.
        Add_Coins(500);
        ShowToastMsg("Congratulations you got 500 Coins..");
    }

    public void VideoSucces_UpgradeUnlock()
    {
        if (CharSelectionHandler.Instance)
        {
            CharSelectionHandler.Instance.videoToUnlockWrestlerWatched();
        }
        ShowToastMsg("Video Watched successfully..");
    }

    public void VideoSucces_ResumeGame()
    {
        ShowToastMsg("Reviving Player now");
        GameManager.instance.ResumeVideoSuccess();
    }

    public void VideoSucces_DoubleReward()
    {
        if (InGameUIManager.Instance)
        {
            InGameUIManager.Instance.On2XRewardsSuccess();
        }
        ShowToastMsg("Congratulations you have earned extra reward..");
    }
    #endregion 

    #region Inapp purchase
    public void Call_PuchaseCheck(int _value)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        Purchaser.Instance.BuyProductID(_value);
    }
    public void InAppSucces(int _inAppId)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        // The last entry of productIds is treated as the discount product. Buying it writes the
        // discount key, so Check_DiscountPopUp stops offering the popup.
        if (_inAppId == AdsManager.Instance.productIds.Length - 1)
        {
            PlayerPrefs.SetString(IsDiscPurhcased, "true");
        }
        // Maps the product index to its reward. For example, index 5 adds 25300 coins, and 9, 10
        // and any unlisted index grant nothing. If productIds had 9 entries, index 8 would both
        // set the discount key and unlock everything.
        switch (_inAppId)
        {
            case 0: UnlockAll_Levels();
                break;
            case 1: UnlockAll_Upgrades();
                break;
            case 2: UnlockAll_UpgradesnLevels();
                break;
            case 3: InAppPacks_Succes(4400);
                break;
            case 4: InAppPacks_Succes(12100);
                break;
            case 5: InAppPacks_Succes(25300);
                break;
            case 6: InAppPacks_Succes(52800);
                break;
            case 7: InAppPacks_Succes(75000);
                break;
            case 8:
            UnlockAll_UpgradesnLevels();
                break;
            case 9:
                break;
            case 10:
                break;
        }
    }

    public void Set_InAppPrice(Text _text, int _idcount)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;
        // Shows the localized price that Purchaser.OnInitialized cached under the product id. It
        // falls back to "Buy" when no price was ever cached, and an index outside productIds
        // throws.
        _text.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[_idcount].id, "Buy");
    }
    public void InAppPacks_Succes(int CoinsCount)
    {
        Add_Coins(CoinsCount);
        UpdateInGameCoinText();
        // Refreshes unlock-dependent buttons after the coin grant.
        CheckInAppBtns();
    }

    public void UnlockAll_Levels()
    {
        // Writes a fixed level count of 15 to the unlocked-level pref, replacing any existing
        // value rather than raising it.
        PlayerPrefs.SetInt(StaticVariables.sv_iprefLevelUnlocked, 15);
        CheckInAppBtns();
    }

    public void UnlockAll_Upgrades()
    {
        // Overwrites the unlocked-wrestler pref with ten '1' characters.
        PlayerPrefs.SetString(StaticVariables.sv_sprefUnlockedWrestlers, "1111111111");
        CheckInAppBtns();
    }

    public void UnlockAll_UpgradesnLevels()
    {
        // Each sub-call also runs CheckInAppBtns, so the UI refresh happens after each step as
        // well as at the end.
        UnlockAll_Upgrades();
        UnlockAll_Levels();
        CheckInAppBtns();
    }

    public void Check_MoreGamesLink()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        AdsManager.Instance.ShowMoreGames();
    }
    #endregion

    #region RateUsNSocialMedia
    public void CheckRate(int CurrentLevel, float Delay)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;
        // Every matching entry schedules its own call, so a level listed twice in rateLevels gives
        // two pending prompts.
        for (int i = 0; i < AdsManager.Instance.rateLevels.Count; i++)
        {
            if (AdsManager.Instance.rateLevels[i] == CurrentLevel)
                Invoke("CallRateAfterDelay", Delay);
        }
    }

    public void CheckShare(int CurrentLevel, float Delay)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        for (int i = 0; i < AdsManager.Instance.shareLevels.Count; i++)
        {
            if (AdsManager.Instance.shareLevels[i] == CurrentLevel)
                Invoke("CallShareAfterDelay", Delay);
        }
    }

    void CallRateAfterDelay()
    {
        // IsRated is checked when the delay ends, not when the prompt was scheduled. This method
        // has no IsTurnOffAdSetup check of its own, although Native_Rate does.
        if (!AdsManager.Instance.IsRated)
        {
            if (PopUpType == PopUpTypes.Design)
            {
                if (InGameUIManager.Instance)
                {
                    InGameUIManager.Instance.ShowRatePage();
                }
            }
            else if (PopUpType == PopUpTypes.Native)
            {
                Native_Rate();
            }
        }
    }

    void CallShareAfterDelay()
    {
        if (!AdsManager.Instance.IsShared)
        {
            // The Design page is skipped without fallback when the current scene has no
            // InGameUIManager.
            if (PopUpType == PopUpTypes.Design)
            {
                if (InGameUIManager.Instance)
                {
                    InGameUIManager.Instance.ShowSharePage();
                }
            }
            else if (PopUpType == PopUpTypes.Native)
            {
                Native_Share();
            }
        }
    }

    public void Call_FBLike()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        // Opens a fixed page in the device browser, and nothing reports back whether the user
        // acted on it.
        Application.OpenURL("https://www.facebook.com/galtara/");
    }
    public void Call_FbShare()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;
        Debug.Log("Share");
        // FacebookHandler.Instance is used without a null check.
        FacebookHandler.Instance.Share();
    }

    public void ShowPromoPopup(string Description)
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;

        AdsManager.Instance.ShowPromoPopup(Description);
    }
    #endregion

    #region Coins  and ToastMessages

    public void Add_Coins(int _coins)
    {
        // Adds to the PlayerPrefs total, which reads 0 when the key is missing, and also reports
        // the same amount to StoreManager.AddCoins. Both tallies are updated on every grant.
        PlayerPrefs.SetInt(TotalCoins, PlayerPrefs.GetInt(TotalCoins) + _coins);
        StoreManager.AddCoins(_coins, true);
        UpdateInGameCoinText();
    }

    public int Get_Coins()
    {
        // Returns the PlayerPrefs total only. It does not read whatever StoreManager keeps.
        return PlayerPrefs.GetInt(TotalCoins);
    }

    /// <summary>
    /// Neither Native_Share overload checks IsTurnOffAdSetup, unlike Native_Rate.
    /// </summary>
    public void Native_Share()
    {
        AdsManager.Instance.ShowShareDialog();
    }
    public void Native_Share(int _currentlevel)
    {
        AdsManager.Instance.ShowShareDialog(_currentlevel);
    }
    public void Native_Rate()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;
        AdsManager.Instance.ShowRateDialog();
    }

    public void RateGame()
    {
        if (AdsManager.Instance.IsTurnOffAdSetup) return;
        AdsManager.Instance.RateGame();
    }


    public void ShowToastMsg(string _string)
    {
        // Runs as a coroutine on this component, so the toast is lost if the object is disabled or
        // destroyed before it fires.
        StartCoroutine(ShowToastMessage(_string, 0f));
    }
    public void ShowToastMsg(string _string, float _delay)
    {
        StartCoroutine(ShowToastMessage(_string, _delay));
    }

    IEnumerator ShowToastMessage(string _string, float _delay)
    {
        // WaitForSeconds uses scaled time, so a delay does not run out while Time.timeScale is 0.
        // Because the toast comes after a yield, it is never shown during the calling method, even
        // with a delay of 0.
        yield return new WaitForSeconds(_delay);
        AdsManager.Instance.ShowToast(_string);
    }

    #endregion

    #region AppsflyerEvents

    //Below are the Events That are to be parsed in all the Appsflyer LifeCycle Events..
    public enum AppsFlyerStates
    {
        None,
        InAppSucces,
        InAppFail,
        LC,
        LF,
        AchUnlocked
    }

    #endregion

    public void UpdateInGameCoinText()
    {
    }
    /// <summary>
    /// Re-runs unlock checks on whichever of the two UI handlers exist in the current scene, so
    /// purchases reflect in visible buttons and characters.
    /// </summary>
    public void CheckInAppBtns()
    {
        if (InAppButtonChecksForRemoval.instance)
        {
            InAppButtonChecksForRemoval.instance.UnlockChecks();
        }
        if (CharSelectionHandler.Instance)
        {
            CharSelectionHandler.Instance.CheckCharactersUnlocked();
        }
    }

    /// <summary>
    /// Returns true on alternating calls when the popup is enabled and no discount purchase is
    /// stored. The ISNEED_DISC pref reads 0 when missing, so the first call sets it to 1 and
    /// returns false, and the second resets it to 0 and returns true.
    /// </summary>
    public bool Check_DiscountPopUp()
    {
        Debug.Log("VAL ::" + PlayerPrefs.GetInt("ISNEED_DISC"));
        if (!Is_OnlyOnce && !PlayerPrefs.HasKey(IsDiscPurhcased))
        {
            Is_OnlyOnce = false;
            // A remote or configured switch held by AdsManager. Only the value 1 enables the
            // alternation.
            if (AdsManager.Instance.isneeddiscpopup == 1)
            {
                if (PlayerPrefs.GetInt("ISNEED_DISC") == 1)
                {
                    PlayerPrefs.SetInt("ISNEED_DISC", 0);
                    Debug.Log("TRUE1");
                    return true;
                }
                else
                {
                    PlayerPrefs.SetInt("ISNEED_DISC", 1);
                    Debug.Log("False 1");
                    return false;
                }
            }
            else
            {
                Debug.Log("FALSE 2");
                return false;
            }

        }
        else
        {
            Debug.Log("FALSE 3");
            return false;
        }
    }
    /// <summary>
    /// Holds the discount message copied from AdsManager in Start. It is hidden in the Inspector
    /// because it is set from code.
    /// </summary>
    [HideInInspector] public string TextMsg_Discount;
}

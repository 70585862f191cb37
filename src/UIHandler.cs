/*
 * Runs the menu scene. On Start it writes missing default save values and chooses the first page
 * from how the player came back from gameplay. It also fills the store price labels and greys out
 * social-reward buttons that were already claimed. Pages are GameObjects in UI_Pages, and
 * switching pages runs coroutines in a fixed order: tween the old page out, wait TweenoutDelay,
 * swap which page is active, then tween the new page in along with title, foreground, career and
 * music side effects. OnButtonClick turns button names into page switches, scene loads through the
 * "Loading" scene (the target goes in StaticVariables._SceneToLoad), or calls on MyAdsManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[System.Serializable]
public class UIHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this handler only after this object has awoken; a
    /// second instance would overwrite it.
    /// </summary>
    public static UIHandler Instance;

    /// <summary>
    /// EnablePage reads PageAnimHandler.PageID from the active page and uses it as an index into
    /// this array, so each page's PageID must equal its position here.
    /// </summary>
    public GameObject[] UI_Pages;
    /// <summary>
    /// Holds the id of the page found active during the last EnablePage scan; if no page is active
    /// it keeps its earlier value.
    /// </summary>
    public static int PrevPage_Id;
    /// <summary>
    /// EnableBackPage passes this as the page being tweened out, so it must name the visible page
    /// whenever back is pressed.
    /// </summary>
    public static int CurrPage_Id;
    /// <summary>
    /// Seconds between starting a tween-out and swapping the active pages; one fifth of it then
    /// passes before the new page tweens in.
    /// </summary>
    public float TweenoutDelay;
    public bool Backpressed;
    /// <summary>
    /// History used by the back button: back removes the last entry and goes to the entry that is
    /// then last. In this class only TweenAfterTitle pushes entries.
    /// </summary>
    public List<int> UIPage_List = new List<int>();

    // BUTTONS PRICE
    [Header("IN APP PRICE")]
    public Text mtext_pack1;
    /// <summary>
    /// Pack labels 1 to 5 map to product indices 3 to 7, both in SetInAppPrices and in the p1 to p5
    /// button cases.
    /// </summary>
    public Text mtext_pack2;
    public Text mtext_pack3;
    public Text mtext_pack4;
    public Text mtext_pack5;
    public Text mtext_unlockAllLevels;
    public Text mtext_unlockAllWrestlers;
    public Text mtext_unlockAll;
    public Text mtext_discount;
    public Text mtext_actualPrice;
    public Text mtext_discountPrice;
    public Text mtext_signIn;

    [Header("DAILY BONUS")]
    public Image mImage_btRate;
    /// <summary>
    /// Each of these arrays must hold at least two buttons, because CheckEarnCoinsHandler disables
    /// elements 0 and 1.
    /// </summary>
    public GameObject[] mg_fbLikeCoin;
    public GameObject[] mg_InstaFollowCoin;
    public GameObject[] mg_youtubeSubCoin;
    public GameObject[] mg_twtFollowCoin;

    [Header("OPTION")]
    public Image _soundBtn;
    /// <summary>
    /// SetSoundImgBasedOnState picks one of these from the saved sound status.
    /// </summary>
    public Sprite _SoundOn;
    public Sprite _SoundOff;

    public GameObject Go_DiscountPage;
    public GameObject Go_WelcomePopUp;

    void Awake()
    {
        Instance = this;
        // Stops the device from dimming or sleeping while this scene is running.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start()
    {
        // Must run first: on a first run the sound status key does not exist yet, and GetInt would
        // return 0. SetSoundImgBasedOnState would then show the off sprite and set volume 0.
        // Seeding writes 1 first.
        SetPlayerPrefs();
        TweenAfterTitle();
        SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.Menu);
        SetSoundImgBasedOnState();

        // Hides the rate button once "RatedAlready" holds "Done". The "rated" button does not
        // write this key here.
        if (PlayerPrefs.GetString("RatedAlready") == "Done")
        {
            mImage_btRate.gameObject.SetActive(false);
        }

        SetInAppPrices();

        // The ad managers may be missing from the scene; Unity's object truth test skips these
        // calls when they are.
        if(AdsManager.Instance)
        {
            mtext_discount.text = AdsManager.Instance.discountmsg;
        }
        if(MyAdsManager.myScript)
        {
            // Passes the saved current level, which is 0 if it was never stored.
            MyAdsManager.myScript.MenuAd(PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentLevel));
        }

        CheckEarnCoinsHandler();

        CheckSignIn(true);
    }

    public void TweenAfterTitle()
    {
        // Win and pause seed the history with pages 0 and 5, while fail seeds only page 0. Each
        // then opens page 6 (quick) or 7 (career). Any other saved mode string falls back to the
        // title page.
        if (StaticVariables.inGameUIstate == eInGameUIState.LevelWin || StaticVariables.inGameUIstate == eInGameUIState.Pause)
        {
            // Marks that the menu was entered from gameplay; each fallback branch sets it back to
            // false.
            StaticVariables.sv_bisFromIngame = true;
            Debug.Log("INSIDE LWWWW");

            if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick")
            {
                UIPage_List.Add(0);
                UIPage_List.Add(5);
                EnablePage(6);
                // The quick-mode foreground enters after 3 seconds here, against 2 seconds when
                // opened from the quick button.
                StartCoroutine(ForeGroundUIHandler.Instance.QuickModeForeGround_In(3f));
                // Resetting the state to None means a later menu load without new gameplay goes to
                // the title branch.
                StaticVariables.inGameUIstate = eInGameUIState.None;
                Debug.Log("INSIDE LLLLCCCCCC");
            }
            else if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "carrer")
            {
                UIPage_List.Add(0);
                UIPage_List.Add(5);
                EnablePage(7);
                StaticVariables.inGameUIstate = eInGameUIState.None;
                Debug.Log("INSIDE LLLLCCCCCC CARR");
            }
            else
            {
                StaticVariables.sv_bisFromIngame = false;
                Instance.EnablePage(0);

                StartCoroutine(TitleAnimationHandler.Instance.CallInTitle(0.95f));
                Debug.Log("INSIDE ELSEEEEEEEEEE From Menu Scene Default");
            }
        }
        else if (StaticVariables.inGameUIstate == eInGameUIState.LevelFail)
        {
            StaticVariables.sv_bisFromIngame = true;

            if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick")
            {
                UIPage_List.Add(0);
                EnablePage(6);
                StartCoroutine(ForeGroundUIHandler.Instance.QuickModeForeGround_In(3f));
                StaticVariables.inGameUIstate = eInGameUIState.None;
                Debug.Log("INSIDE LLLLFFFFFFF");
            }
            else if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "carrer")
            {
                UIPage_List.Add(0);
                EnablePage(7);
                StaticVariables.inGameUIstate = eInGameUIState.None;
                Debug.Log("INSIDE LLLLFFFFFFF CARR");
            }
            else
            {
                StaticVariables.sv_bisFromIngame = false;
                Instance.EnablePage(0);

                StartCoroutine(TitleAnimationHandler.Instance.CallInTitle(0.95f));
                Debug.Log("INSIDE ELSEEEEEEEEEE From Menu Scene Default");
            }
        }
        else
        {
            StaticVariables.sv_bisFromIngame = false;
            Instance.EnablePage(0);

            StartCoroutine(TitleAnimationHandler.Instance.CallInTitle(0.95f));
            Debug.Log("INSIDE ELSEEEEEEEEEE From Menu Scene Default");
        }
    }

#region UI_BUTTON_EVENTS

    public void OnButtonClick(string _btnName)
    {
        // Every button event is dropped unless the static menu state is Menu.
        if (StaticVariables.inMenuUIstate != eMenuUIState.Menu)
        {
            return;
        }
        
        // Names are lower-cased before matching, so button strings are case-insensitive; an
        // unknown name does nothing.
        switch (_btnName.ToLower())
        {
            case "play":
                // The tutorial counts as unfinished while the stored progress is 12 or less. A new
                // player has no key, so GetInt returns 0 and the Tutorial scene loads.
                if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) <= 12)
                {
                    StaticVariables._SceneToLoad = "Tutorial";
                    SceneManager.LoadScene("Loading");
                }
                else
                {
                    EnablePage(5);
                    TitleAnimationHandler.Instance.ResetOutTitle();
                }
                break;

            case "quick":
                EnablePage(6);
                // The stored mode string is what TweenAfterTitle and the "upgrade" case compare
                // against, so the spellings must match exactly.
                PlayerPrefs.SetString(StaticVariables.Gamemodestring, "quick");
                StartCoroutine(ForeGroundUIHandler.Instance.QuickModeForeGround_In(2f));
                break;

            case "carrer":
                PlayerPrefs.SetString(StaticVariables.Gamemodestring, "carrer");
                // The first career entry goes to page 9. After "upgrade" stores the Playerselected
                // marker, career opens page 7 directly.
                if (PlayerPrefs.GetString(StaticVariables.CareerPlayerstring) == "Playerselected")
                {
                    EnablePage(7);
                }
                else
                {
                    EnablePage(9);
                }
                break;

            case "upgrade":
                if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick")
                {
                    // In quick mode the game scene loads only while the play button is active in
                    // the hierarchy and not scaled to zero on x.
                    if (GetComponent<CharacterBuyHandler>().mg_playBtn.activeInHierarchy)
                    {
                        if (GetComponent<CharacterBuyHandler>().mg_playBtn.transform.localScale.x != 0)
                        {
                            StaticVariables._SceneToLoad = "INGame";
                            SceneManager.LoadScene("Loading");
                        }

                    }
                }
                else
                {
                    // Any mode other than quick lands here, but only career stores the marker that
                    // lets later career entries skip page 9.
                    EnablePage(7);
                    if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "carrer")
                    {
                        PlayerPrefs.SetString(StaticVariables.CareerPlayerstring, "Playerselected");
                    }
                }
                break;

            case "store":
                EnablePage(2);
                break;

            case "rate":
                EnablePage(11);
                break;

            case "ratenow":
                EnablePage(12);
                break;
            case "rated":
                EnablePage(0);
                // The rate button is hidden only when MyAdsManager exists to handle the rating.
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.RateGame();
                    mImage_btRate.gameObject.SetActive(false);
                }
                break;

            case "notrated":
                EnablePage(0);
                break;

            case "credits":
                EnablePage(10);
                break;

            case "settings":
                EnablePage(1);
                break;

            case "sound":
                if (SoundsHandler.Instance)
                {
                    SoundsHandler.Instance.ChangeSoundState();
                }
                break;

            case "more":
                Debug.Log("MORE PRESSED");
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Check_MoreGamesLink();
                }
                break;

            case "coins":
                EnablePage(3);
                break;

            case "freecoins":
                EnablePage(4);
                break;

            case "home":
                EnablePage(0);
                break;

            case "ls":
                // Sends the player straight back into gameplay while the retry flag is set;
                // otherwise it opens the level page, and SoundsForEachUIPage switches to
                // level-selection music.
                if (StaticVariables.sv_bretryGame)
                {
                    // The retry is served once.
                    StaticVariables.sv_bretryGame = false;
                    StaticVariables._SceneToLoad = "INGame";
                    SceneManager.LoadScene("Loading");
                }
                else
                {
                    EnablePage(8);
                }               
                break;

            case "ingame":
                StaticVariables._SceneToLoad = "INGame";
                SceneManager.LoadScene("Loading");
                break;

            case "unlockallwrestlers":
                if (MyAdsManager.myScript)
                {
                    // Product indices: 0 is all levels, 1 all wrestlers, 2 unlock all, 3 to 7
                    // packs 1 to 5, and 8 the discount offer. SetInAppPrices uses the same
                    // mapping.
                    MyAdsManager.myScript.Call_PuchaseCheck(1);
                }
                Debug.Log("UNLOCK ALL WRESTLERS PRESSED");
                break;

            case "unlockall":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_PuchaseCheck(2);
                }
                Debug.Log("UNLOCK ALL PRESSED");
                break;

            case "unlockalllevels":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_PuchaseCheck(0);
                }
                Debug.Log("UNLOCK ALL LEVELS PRESSED");
                break;

            case "p1":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_PuchaseCheck(3);
                }
                Debug.Log("Pack_1");
                break;

            case "p2":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_PuchaseCheck(4);
                }
                Debug.Log("Pack_2");
                break;

            case "p3":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_PuchaseCheck(5);
                }
                Debug.Log("Pack_3");
                break;

            case "p4":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_PuchaseCheck(6);
                }
                Debug.Log("Pack_4");
                break;

            case "p5":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_PuchaseCheck(7);
                }
                Debug.Log("Pack_5");
                break;

            case "yesdiscount":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_PuchaseCheck(8);
                }
                // The discount popup closes whether or not MyAdsManager was present to start the
                // purchase.
                Go_DiscountPage.SetActive(false);
                break;

            case "nodiscount":
                Go_DiscountPage.SetActive(false);
                break;

            case "welcome":
                Go_WelcomePopUp.SetActive(false);
                break;

            case "watchvideo":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_RewardVideo(RewardType.Coins);
                }
                break;

            case "leaderboard":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_LbShow();
                }
                break;

            case "achievements":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_AchShow();
                }
                break;
            case "signin":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_Authenticate();
                }
                break;

            case "promo":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.ShowPromoPopup("Enter Promo Code and Get 5000 Coins for Free..!!");
                }
                break;

            case "back":
                Backpressed = true;
                // Precondition: the history needs at least two entries. With one entry, removing
                // it leaves an empty list, and reading index -1 throws
                // ArgumentOutOfRangeException.
                Debug.Log((UIPage_List.Count - 1) + " ID: " + UIPage_List[UIPage_List.Count - 1]);
                UIPage_List.RemoveAt(UIPage_List.Count - 1);
                // The new last entry is the destination; the page being left comes from
                // CurrPage_Id inside EnableBackPage.
                EnableBackPage(UIPage_List[UIPage_List.Count - 1]);
                break;
        }
    }
#endregion

#region TWEEN_IN/OUT_PAGES

    public void EnableBackPage(int _prevpage)
    {
        // The argument order is reversed from DisablePageTweenOut: here _previndex is the
        // destination and _currindex is the page being left.
        StartCoroutine(DisableBackPageTweenOut(_prevpage, CurrPage_Id));
    }

    public void EnablePage(int _pageindex)
    {
        // If several pages are active, the last one in array order wins.
        for (int i = 0; i < UI_Pages.Length; i++)
        {
            if (UI_Pages[i].activeInHierarchy)
            {
                PrevPage_Id = UI_Pages[i].GetComponent<PageAnimHandler>().PageID;
            }
        }

        // Returns at once; the visible swap happens TweenoutDelay seconds later inside the
        // coroutine.
        StartCoroutine(DisablePageTweenOut(PrevPage_Id, _pageindex));
        if (_pageindex != 0)
        {
            // Opening any non-title page sets sv_ifirstEntry to 1. That stops CallDiscountPopUp
            // from showing the discount offer on later title visits.
            StaticVariables.sv_ifirstEntry = 1;
        }
    }

    // UIPAGES DISABLE TWEENOUT
    IEnumerator DisablePageTweenOut(int _previndex, int _currindex)
    {
        // EVENT
        UI_Pages[_previndex].GetComponent<PageAnimHandler>().Call_TweenOut();

        // Leaving the title, quick-mode (6) or career (7) page first runs that page's own exit
        // animation alongside the page tween-out.
        if (_previndex == 0)
        {
            TitleAnimationHandler.Instance.ResetOutTitle();
        }
        else if (_previndex == 6)
        {
            StartCoroutine(ForeGroundUIHandler.Instance.QuickModeForeGround_Out(0f));
        }
        else if (_previndex == 7)
        {
            StartCoroutine(WrestlerCareerDetails.Instance.CareerSelectedPlayer(0f, false));
        }

        // With TweenoutDelay 0.5, the pages swap at 0.5 s and the new page tweens in at 0.6 s.
        yield return new WaitForSeconds(TweenoutDelay);
        UI_Pages[_previndex].SetActive(false);
        UI_Pages[_currindex].SetActive(true);

        yield return new WaitForSeconds(TweenoutDelay / 5f);

        if (_currindex == 7)
        {
            StartCoroutine(WrestlerCareerDetails.Instance.CareerSelectedPlayer(1.5f, true));
        }
        else if (_currindex == 0)
        {
            StartCoroutine(TitleAnimationHandler.Instance.CallInTitle(1f));
            // This is reached on every return to the title page.
            if (MyAdsManager.myScript && MyAdsManager.myScript.Check_DiscountPopUp())
            {
                // The discount offer is preferred when MyAdsManager reports one; otherwise the
                // welcome popup is tried. Either appears 2 seconds after the title tweens in.
                StartCoroutine(CallDiscountPopUp(2f));
            }
            else
            {
                StartCoroutine(CallWelcomePopUp(2f));
            }
        }

        // Music changes only after the swap, so the old page's music plays through its tween-out.
        SoundsForEachUIPage(_currindex);

        // EVENT
        UI_Pages[_currindex].GetComponent<PageAnimHandler>().Call_TweenIn();
    }

    // UIPAGES BACK_PRESSED TWEENOUT
    IEnumerator DisableBackPageTweenOut(int _previndex, int _currindex)
    {
        // EVENT
        UI_Pages[_currindex].GetComponent<PageAnimHandler>().Call_TweenOut();

        // Leaving the quick-mode page through back also clears the retry flag, so a later "ls"
        // press opens the level page instead of gameplay.
        if (_currindex == 6)
        {
            StartCoroutine(ForeGroundUIHandler.Instance.QuickModeForeGround_Out(0f));
            StaticVariables.sv_bretryGame = false;
        }
        if (_currindex == 0)
        {
            TitleAnimationHandler.Instance.ResetOutTitle();
        }
        yield return new WaitForSeconds(TweenoutDelay);
        UI_Pages[_currindex].SetActive(false);
        UI_Pages[_previndex].SetActive(true);

        yield return new WaitForSeconds(TweenoutDelay / 5f);

        // Unlike the forward path, back navigation shows no popups and changes no music; it only
        // replays the destination's entry animation.
        if (_previndex == 0)
        {
            StartCoroutine(TitleAnimationHandler.Instance.CallInTitle(1f));
        }
        else if (_previndex == 7)
        {
            StartCoroutine(WrestlerCareerDetails.Instance.CareerSelectedPlayer(1f, true));
        }
        else if (_previndex == 6)
        {
            StartCoroutine(ForeGroundUIHandler.Instance.QuickModeForeGround_In(1f));
        }
            
        // EVENT
        UI_Pages[_previndex].GetComponent<PageAnimHandler>().Call_TweenIn();
        Debug.Log("TWENN IN OF " + _previndex);
    }
#endregion
#region VARIOUS_CALLS

    /// <summary>
    /// Each default is written only when its key is missing, so existing progress is never
    /// overwritten on later launches.
    /// </summary>
    public void SetPlayerPrefs()
    {
        if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefCurrentHealth))
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefCurrentHealth, 100);
        }
        if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefCurrentStamina))
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefCurrentStamina, 60);
        }
        if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefCurrentPower))
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefCurrentPower, 20);
        }
        if (!PlayerPrefs.HasKey("FirstTime"))
        {
            // The 5000-coin starting bonus is guarded by the FirstTime key, so it is granted once
            // per installation's saved data.
            StoreManager.AddCoins(5000, true);
            PlayerPrefs.SetInt("FirstTime", 1);
        }
        if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefSoundStatus))
        {
            // Also sets the in-memory sound status so it matches the value just saved.
            StaticVariables.iSoundStatus = 1;
            PlayerPrefs.SetInt(StaticVariables.sv_iprefSoundStatus, StaticVariables.iSoundStatus);
        }
        if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefHealthBoostCount))
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefHealthBoostCount, 6);
        }
        if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefStaminaBoostCount))
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefStaminaBoostCount, 6);
        }
        if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefPowerBoostCount))
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefPowerBoostCount, 6);
        }
    }
   
    public void SetInAppPrices()
    {
        // Each label is filled only if it is assigned and MyAdsManager exists; otherwise it keeps
        // its scene text.
        if (mtext_pack1 && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_pack1, 3);
        }
        if (mtext_pack2 && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_pack2, 4);
        }
        if (mtext_pack3 && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_pack3, 5);
        }
        if (mtext_pack4 && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_pack4, 6);
        }
        if (mtext_pack5 && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_pack5, 7);
        }
        if (mtext_unlockAllLevels && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_unlockAllLevels, 0);
        }
        if (mtext_unlockAllWrestlers && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_unlockAllWrestlers, 1);
        }
        if (mtext_unlockAll && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_unlockAll, 2);
        }
        if (mtext_actualPrice && MyAdsManager.myScript)
        {
            // The actual-price label uses product 2, the same as unlock all, so the discount popup
            // shows that price beside the discount product 8.
            MyAdsManager.myScript.Set_InAppPrice(mtext_actualPrice, 2);
        }
        if (mtext_discountPrice && MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Set_InAppPrice(mtext_discountPrice, 8);
        }
    }
    /// <summary>
    /// SOUNDS ON DIFFERENT MENU SCREENS
    /// </summary>
    public void SoundsForEachUIPage(int _index)
    {
        // Only pages 0, 5 and 8 change the background music; every other page keeps whatever is
        // playing.
        switch (_index)
        {
            case 0:
                if (SoundsHandler.Instance)
                {
                    SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.Menu);
                }
                break;

            case 5:
                if (SoundsHandler.Instance)
                {
                    SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.CareerMode);
                }
                break;

            case 8:
                if (SoundsHandler.Instance)
                {
                    SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.LevelSelection);
                }
                break;
        }
    }
    /// <summary>
    /// CHANGE SPRITE IMG FOR SOUND BUTTON ON TITLE SCREEN
    /// </summary>
    public void SetSoundImgBasedOnState()
    {
        // Only a stored 1 counts as sound on; a missing key or any other value shows the off
        // sprite.
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefSoundStatus) == 1)
        {
            _soundBtn.sprite = _SoundOn;
        }
        else
        {
            _soundBtn.sprite = _SoundOff;
        }

        // The saved int sets the listener volume directly, so 1 gives full volume and 0 silence.
        AudioListener.volume = PlayerPrefs.GetInt(StaticVariables.sv_iprefSoundStatus);
    }

    public void CheckSignIn(bool _isSignedIn)
    {
        // The sign-in argument is not used; the label follows PlayGameServicesHandler.Instance,
        // which must exist when this runs.
        if (PlayGameServicesHandler.Instance.IsSignedIn())
        {
            mtext_signIn.text = "Sign Out";
        }
        if (!PlayGameServicesHandler.Instance.IsSignedIn())
        {
            mtext_signIn.text = "Sign In";
        }
    }

    public IEnumerator CallDiscountPopUp(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // Shows the offer only if no non-title page has been opened yet, and then sets the flag so
        // the offer appears at most once while it stays 1.
        if (StaticVariables.sv_ifirstEntry == 0)
        {
            StaticVariables.sv_ifirstEntry = 1;
            Go_DiscountPage.SetActive(true);
            StartCoroutine(Go_DiscountPage.GetComponent<InGamePopUpAnimation>().OnEntryAnimation(0.25f));
        }
    }

    public IEnumerator CallWelcomePopUp(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // The welcome popup appears only while the tutorial progress key has never been written.
        if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefTutorialDone))
        {
            Go_WelcomePopUp.SetActive(true);
            StartCoroutine(Go_WelcomePopUp.GetComponent<InGamePopUpAnimation>().OnEntryAnimation(0.25f));
        }
    }

    public void CheckEarnCoinsHandler()
    {
        // The key only has to exist, whatever its value, to disable both buttons for that reward.
        if (PlayerPrefs.HasKey(StaticVariables.sv_iprefFbLikeCoin))
        {
            mg_fbLikeCoin[0].GetComponent<Button>().interactable = false;
            mg_fbLikeCoin[1].GetComponent<Button>().interactable = false;
        }

        if (PlayerPrefs.HasKey(StaticVariables.sv_iprefInstaFollowCoin))
        {
            mg_InstaFollowCoin[0].GetComponent<Button>().interactable = false;
            mg_InstaFollowCoin[1].GetComponent<Button>().interactable = false;
        }

        if (PlayerPrefs.HasKey(StaticVariables.sv_iprefYoutubeSubCoin))
        {
            mg_youtubeSubCoin[0].GetComponent<Button>().interactable = false;
            mg_youtubeSubCoin[1].GetComponent<Button>().interactable = false;
        }
            
        if (PlayerPrefs.HasKey(StaticVariables.sv_iprefTwtFollowCoin))
        {
            mg_twtFollowCoin[0].GetComponent<Button>().interactable = false;
            mg_twtFollowCoin[1].GetComponent<Button>().interactable = false;
        }
    }

#endregion
}

/// <summary>
/// Values shared by every scene: the PlayerPrefs keys and the match, menu and camera states.
/// </summary>
public static class StaticVariables
{
    // PLAYERPREFS KEYS
    public static string sv_iprefCurrentHealth = "CurrentHealth";
    public static string sv_iprefCurrentStamina = "CurrentStamina";
    public static string sv_iprefCurrentPower = "CurrentPower";
    public static string sv_iprefCurrentLevel = "CurrentLevel";
    /// <summary>
    /// This is the highest level opened. InGameUIManager raises it on a career win, capped at 15,
    /// and InAppButtonChecksForRemoval treats 15 as all levels owned.
    /// </summary>
    public static string sv_iprefLevelUnlocked = "LevelUnlocked";
    public static string sv_iprefTutorialDone = "TutorialDone";
    public static string sv_iprefSoundStatus = "SoundStatus";
    public static string sv_iprefFinisherCount = "FinisherCount";
    // Booster stock (BoostCount) and lifetime uses (BoosterCount) are separate keys.
    public static string sv_iprefHealthBoostCount = "HealthBoostCount";
    public static string sv_iprefStaminaBoostCount = "StaminaBoostCount";
    public static string sv_iprefPowerBoostCount = "PowerBoostCount";
    public static string sv_iprefHealthBoosterCount = "HealthBoosterUsed";
    public static string sv_iprefStaminaBoosterCount = "StaminaBoosterUsed";
    public static string sv_iprefPowerBoosterCount = "PowerBoosterUsed";
    public static string sv_iprefFbLikeCoin = "FbLikeCoin";
    public static string sv_iprefInstaFollowCoin = "InstaFollowCoin";
    public static string sv_iprefYoutubeSubCoin = "YoutubeSubCoin";
    public static string sv_iprefTwtFollowCoin = "TwtFollowCoin";
    /// <summary>
    /// This is a string key, not an int. InAppButtonChecksForRemoval counts every wrestler as owned
    /// only when the stored string is exactly "1111111111".
    /// </summary>
    public static string sv_sprefUnlockedWrestlers = "UnlockedWrestlers";
    /// <summary>
    /// InGameUIManager compares this key's value with "carrer" to recognise a career match.
    /// </summary>
    public static string Gamemodestring = "GameMode";
    public static string CareerPlayerstring = "CareerPlayer";
    public static string Carrer_Player = "CarrerPlayerIndex";
    public static string Quick_Player = "QuickPlayer";
    public static string Quick_AI = "QuickAI";
    public static string Totalcash = "TotalCash";

    // SCENES AND UI
    public static string _SceneToLoad = "Menu";
    /// <summary>
    /// Static fields outlive scene loads, so these states carry over between scenes until a script
    /// resets them. InGameUIManager pauses only from Gameplay and freezes time only while the state
    /// is still Pause.
    /// </summary>
    public static eInGameUIState inGameUIstate = eInGameUIState.None;
    public static eMenuUIState inMenuUIstate = eMenuUIState.None;
    public static eCameraState cameraState = eCameraState.DefaultCamera;
    public static int iSoundStatus = 1;
    public static int sv_ifirstEntry;
    public static bool sv_bisFromIngame;
    public static bool sv_bretryGame;
    /// <summary>
    /// Raised when the resume-by-video offer is shown and cleared in InGameUIManager.Start, so it
    /// marks the offer as used for the current match.
    /// </summary>
    public static bool sv_bwatchVideoCall;

    // MATCH
    public static eCharacterActionState playerActionState = eCharacterActionState.Idle;
    /// <summary>
    /// OpponentController sets this to KnockOut when health reaches zero, which stops its stamina
    /// regeneration. It sets Idle when the opponent's pin fails or a match starts.
    /// </summary>
    public static eCharacterActionState opponentActionState = eCharacterActionState.Idle;
    public static int sv_iselectedWrestler;
    public static int sv_iselectedAIWrestler = 1;
    public static int sv_iwrestlerSpecial = 1;
    public static int sv_iwrestlerSpecial_AI = 1;
    public static int sv_ipowerMultiplier = 1;
    /// <summary>
    /// OpponentController regenerates from its own inspector rate, not from this value.
    /// </summary>
    public static float sv_fstaminaRegenerationValue = 2.0f;
    public static bool sv_bfinisherAvailable;
    public static bool sv_boppFinisherAvailable;
    public static bool sv_bisPlayerKnockedOut;
    /// <summary>
    /// Raised on the opponent's knockout and cleared in OpponentController.Start; while it is set,
    /// further damage is ignored.
    /// </summary>
    public static bool sv_bisAiKnockedOut;
    // True while the player's punch and kick are locked during the tutorial.
    public static bool sv_bisPunchKick;
}

public enum eCharacterActionState { None, Idle, Walk, Punch, Kick, Grapple, Counter, Signature, Finisher, CornerJump, Hurt, KnockOut, Pinned, Winner }

// User and Player are one value: the wrestler the user plays.
public enum eCharacterType { Player, User = Player, Opponent }

public enum eInGameUIState { None, Gameplay, Tutorial, Pause, LevelWin, LevelFail }

public enum eMenuUIState { None, Menu }

public enum eBGSoundSource { Menu, CareerMode, LevelSelection, GamePlay }

public enum eEffectSoundSource { Punch, Slam, CrowdCheer, CrowdSad, Death, PinCount }

public enum eCameraState { DefaultCamera, screenCamera, PlayerSpecialCamera, OpponentSpecialCamera, pinCam, CornerJumpCam, WinCamera }

public enum ScreenTouchRegion { None, PunchRegion, KickRegion, CounterSuccess, CounterFail }

public enum eSide { Left, Right }

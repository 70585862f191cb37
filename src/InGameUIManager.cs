/*
 * Drives the match's pages and routes their button clicks by name through OnButtonClick. It shares
 * state through StaticVariables: inGameUIstate gates pause and resume, sv_bwatchVideoCall records
 * that the resume-by-video offer was shown this match, and sv_bretryGame is raised on retry. Ads,
 * reward videos, rating and sharing all go through MyAdsManager.myScript and are skipped when it
 * is absent. The win and pause entry animations run as coroutines on this object, so they stop if
 * it is deactivated.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// The match's pages: level complete, level fail, resume by video, pause, rate and share, with
/// their buttons.
/// </summary>
public class InGameUIManager : MonoBehaviour
{
    public static InGameUIManager Instance;

    public GameObject mg_levelCompletePage;
    public GameObject mg_levelFailPage;
    public GameObject mg_resumeVideoPage;
    public GameObject mg_pausePage;
    public GameObject mg_ratePage;
    public GameObject mg_sharePage;

    public LevelWinAnimationHandler script_levelWinAnimation;
    public PauseAnimationHandler script_pauseAnimation;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Each match starts with the resume offer unused; ShowResumeVideoPage raises the flag.
        StaticVariables.sv_bwatchVideoCall = false;
        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.IngameAd(CurrentLevel());
        }
    }

    /// <summary>
    /// This reads PlayerPrefs on every call rather than caching, so each use sees the stored value
    /// at that moment.
    /// </summary>
    int CurrentLevel()
    {
        return PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentLevel);
    }

    public void ShowLevelCompletePage()
    {
        mg_levelCompletePage.SetActive(true);
        StartCoroutine(script_levelWinAnimation.OnEntryAnimation(0.5f));
        // A career win opens the next level.
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "carrer" && CurrentLevel() >= PlayerPrefs.GetInt(StaticVariables.sv_iprefLevelUnlocked))
        {
            // The unlock rises only when the current level has reached it, capped at 15. Winning
            // level 4 with 4 unlocked stores 5, winning level 15 stores 15, and replaying level 2
            // with 6 unlocked changes nothing. The mode value is compared exactly as spelled,
            // "carrer".
            PlayerPrefs.SetInt(StaticVariables.sv_iprefLevelUnlocked, Mathf.Min(CurrentLevel() + 1, 15));
        }
        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.LevelCompAd(CurrentLevel());
            MyAdsManager.myScript.CheckRate(CurrentLevel(), 2f);
            MyAdsManager.myScript.CheckShare(CurrentLevel(), 3f);
        }
    }

    public void ShowLevelFailPage()
    {
        mg_levelFailPage.SetActive(true);
        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.LevelFailAd(CurrentLevel());
        }
    }

    /// <summary>
    /// Offered once a match: a second loss goes straight to the level fail page.
    /// </summary>
    public void ShowResumeVideoPage()
    {
        StaticVariables.sv_bwatchVideoCall = true;
        mg_resumeVideoPage.SetActive(true);
    }

    public void ResumeVideoWatched()
    {
        mg_resumeVideoPage.SetActive(false);
    }

    public void On2XRewardsSuccess()
    {
        script_levelWinAnimation.On2XRewardsClick();
    }

    public void ShowRatePage()
    {
        mg_ratePage.SetActive(true);
    }

    public void ShowSharePage()
    {
        mg_sharePage.SetActive(true);
    }

    /// <summary>
    /// Time freezes only after the pause entry animation finishes and a further 0.25 s passes, so
    /// the animation plays at normal speed. The state check leaves time running if resume was
    /// pressed in the meantime.
    /// </summary>
    IEnumerator PauseAfterEntry()
    {
        yield return StartCoroutine(script_pauseAnimation.OnEntryAnimation(0f));
        yield return new WaitForSeconds(0.25f);
        if (StaticVariables.inGameUIstate == eInGameUIState.Pause)
        {
            Time.timeScale = 0;
        }
    }

    public void OnButtonClick(string _btnName)
    {
        // The name is lower-cased first, so matching ignores case; an unknown name does nothing.
        switch (_btnName.ToLower())
        {
            case "pause":
                // Pause works only from gameplay, so repeated taps, or taps on a result page, are
                // ignored.
                if (StaticVariables.inGameUIstate == eInGameUIState.Gameplay)
                {
                    StaticVariables.inGameUIstate = eInGameUIState.Pause;
                    mg_pausePage.SetActive(true);
                    StartCoroutine(PauseAfterEntry());
                }
                break;
            case "resume":
                if (StaticVariables.inGameUIstate == eInGameUIState.Pause)
                {
                    StaticVariables.inGameUIstate = eInGameUIState.Gameplay;
                    mg_pausePage.SetActive(false);
                    // Resuming restores time at once, even while PauseAfterEntry is still waiting.
                    Time.timeScale = 1;
                }
                break;
            case "home":
                // Time is restored before leaving, so a paused match doesn't carry timeScale 0
                // into the next scenes. The Loading scene is loaded with Menu recorded as the
                // target.
                Time.timeScale = 1;
                StaticVariables._SceneToLoad = "Menu";
                SceneManager.LoadScene("Loading");
                break;
            case "retry":
                // The menu's level button then starts the same match again.
                StaticVariables.sv_bretryGame = true;
                Time.timeScale = 1;
                GameManager.instance.RetryGame();
                break;
            case "2x":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_RewardVideo(RewardType.DoubleReward);
                }
                break;
            case "watchvideo":
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_RewardVideo(RewardType.WatchToResume);
                }
                break;
            case "novideo":
                // Declining the video hides the offer and hands the match back to GameManager.
                mg_resumeVideoPage.SetActive(false);
                GameManager.instance.WatchVideoClose();
                break;
            case "ratenow":
                mg_ratePage.SetActive(false);
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.RateGame();
                }
                break;
            case "share":
                mg_sharePage.SetActive(false);
                if (MyAdsManager.myScript)
                {
                    MyAdsManager.myScript.Call_FbShare();
                }
                break;
            case "close":
                // Hides both optional pages, whichever one is open.
                mg_ratePage.SetActive(false);
                mg_sharePage.SetActive(false);
                break;
        }
    }
}

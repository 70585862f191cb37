/*
 * Drives whole matches to their end through the MatchTest helpers and checks the pin, count-out,
 * win, loss, pause, retry and ad flows. Each test starts with StartMatch, then advances the game
 * with Run, Input and Tap; Output does the same but also returns the log. Run steps are strings
 * such as "wait 2", which moves game time on, or "press Class.Method arg", which clicks a button.
 * Asserts read the shared StaticVariables, the manager's UI fields, the UI managers' pages and
 * PlayerPrefs. The waits add up, so changing one shifts every later assert in the same test.
 */
using UnityEngine;
using Xunit;

public class MatchEndTests : MatchTest
{
    [Fact]
    public void PinningTheOpponentCountsEachHitAndAMissLetsItGetUp()
    {
        StartMatch();
        PinDownedOpponent();
        // ActionState -3 on the player's animator and GetPinned on the opponent's mark the pin;
        // the camera also switches to pinCam and the pin bar opens.
        Assert.Equal(-3, PlayerAnimator.GetInteger("ActionState"));
        Assert.True(OpponentAnimator.GetBool("GetPinned"));
        Assert.Equal(eCameraState.pinCam, StaticVariables.cameraState);
        Assert.True(Manager.m_gPinBarPanel.activeSelf);
        // The pointer moves by itself, so its x after half a second of game time has to differ
        // from the value read here.
        float before = Manager.mImg_pinPointer.rectTransform.anchoredPosition.x;
        Run("wait 0.5");
        Assert.NotEqual(before, Manager.mImg_pinPointer.rectTransform.anchoredPosition.x);
        Tap();
        Assert.Equal(1, Manager.mi_pinCount);
        // A tap exactly on the region's edge hits; just outside it misses.
        var region = Manager.mImg_tapRegion.rectTransform;
        // Left edge: the region's centre x minus half its width; for example, a centre of 0 and a
        // width of 40 give -20, which still counts as a hit.
        Manager.mImg_pinPointer.rectTransform.anchoredPosition = new Vector2(region.anchoredPosition.x - region.sizeDelta.x / 2, 0);
        Input("tap");
        Assert.Equal(2, Manager.mi_pinCount);
        // Half a unit past the right edge is a miss, and one miss ends the pin: the bar closes and
        // the opponent's GetPinned is cleared.
        Manager.mImg_pinPointer.rectTransform.anchoredPosition = new Vector2(region.anchoredPosition.x + region.sizeDelta.x / 2 + 0.5f, 0);
        Input("tap");
        Assert.False(Manager.m_gPinBarPanel.activeSelf);
        Assert.False(OpponentAnimator.GetBool("GetPinned"));
        // With the bar closed, the tap button is no longer live, so pressing it only logs that
        // there is no active button.
        Assert.Contains("no active button", Output("press PlayerController.OnButtonInput tap"));
        Run("wait 1.1");
        Assert.Equal((eCharacterActionState.Idle, eCharacterActionState.Idle), (StaticVariables.playerActionState, StaticVariables.opponentActionState));
        // The last count leaves the screen.
        Assert.Equal(Vector3.zero, Manager.mText_pinCountDown.transform.localScale);
    }

    [Fact]
    public void APinSoonAfterASpecialKeepsItsHoldAndWins()
    {
        StartMatch();
        Input("grapple");
        Run("event Player ActivateCounterOrChallenge");
        Run("press SpecialMovesHandler.OnButtonInput " + Direction);
        Run("event Player OpponentSignatureTake", "event Player ShakeCameraCall", "event Player OpponentGetUp", "wait 3.1");
        PinDownedOpponent();
        // Hits placed 2 s apart carry the pin past the get-up's 6 s.
        var pointer = Manager.mImg_pinPointer.rectTransform;
        // Three hits land 2, 4 and 4.1 s after the pin starts; before each hit the opponent must
        // still be Pinned, and the pointer is put on the region's centre so that every tap hits.
        foreach (string wait in new[] { "wait 2", "wait 2", "wait 0.1" })
        {
            Run(wait);
            Assert.Equal(eCharacterActionState.Pinned, StaticVariables.opponentActionState);
            pointer.anchoredPosition = Manager.mImg_tapRegion.rectTransform.anchoredPosition;
            Input("tap");
        }
        Run("wait 2.1");
        Assert.Equal(eCharacterActionState.Winner, StaticVariables.playerActionState);
    }

    [Fact]
    public void AKnockedOutOpponentIsCountedOutAndTheWinPaysTheReward()
    {
        StartMatch();
        // A pin kicked out first: the count starts again from 0.
        PinDownedOpponent();
        // Tap(false) misses, so this first pin is kicked out before the knock-out is set up.
        Tap(false);
        Run("state Opponent -", "wait 1.1");
        // A Damage message of -100 is enough to put the opponent into KnockOut and fire its Dead
        // trigger.
        Opponent.SendMessage("Damage", -100f);
        Assert.Equal(eCharacterActionState.KnockOut, StaticVariables.opponentActionState);
        Assert.Contains("Dead", OpponentAnimator.triggers);
        PinDownedOpponent();
        // A knocked-out opponent gets no pin bar: the count runs by itself, showing 1 after 1.1 s
        // and 3 after 5.4 s more, when the player wins.
        Assert.False(Manager.m_gPinBarPanel.activeSelf);
        Run("wait 1.1");
        Assert.Equal("1", Manager.mText_pinCountDown.text);
        Run("wait 5.4");
        Assert.Equal("3", Manager.mText_pinCountDown.text);
        Assert.Equal(eCharacterActionState.Winner, StaticVariables.playerActionState);
        Assert.Equal("YOU WIN", Find<TXtController>().mtext_result.text);
        Assert.Equal(eCameraState.WinCamera, StaticVariables.cameraState);

        // The 2x button pops in with the others once the reward is known, and pays it once more.
        string log = Output("wait 5.2", "press InGameUIManager.OnButtonClick 2x", "wait 2");
        Assert.True(InGameUIManager.Instance.mg_levelCompletePage.activeSelf);
        Assert.Contains("no active button for InGameUIManager.OnButtonClick 2x", log);
        // The score posted is the coin total after the reward: 5000 + 500 = 5500.
        Assert.Contains("[play games] score 5500", log);
        Assert.Equal("500", InGameUIManager.Instance.script_levelWinAnimation.txt_RewardsVal.text);
        // Pressed twice, the 2x button pays only once: 5500 + 500 = 6000 coins, and the shown
        // reward doubles to 1000.
        Run("press InGameUIManager.OnButtonClick 2x", "press InGameUIManager.OnButtonClick 2x");
        Assert.Equal(6000, StoreManager.GetCoins());
        Assert.Equal("1000", InGameUIManager.Instance.script_levelWinAnimation.txt_RewardsVal.text);
    }

    [Fact]
    public void ThreeHitsWinACareerLevelAndUnlockTheNext()
    {
        // Level 3 has to be unlocked before the career start; winning it pays 750 on top of the
        // 5000 and raises LevelUnlocked to 4.
        PlayerPrefs.SetInt("LevelUnlocked", 3);
        StartMatch("carrer", 3);
        WinByPin();
        Assert.Equal(eCharacterActionState.Winner, StaticVariables.playerActionState);
        Run("wait 7");
        Assert.Equal(5000 + 750, StoreManager.GetCoins());
        Assert.Equal(4, PlayerPrefs.GetInt("LevelUnlocked"));
    }

    [Fact]
    public void BeingPinnedTapsEscapeAndMissesOrTimeoutsCountToALoss()
    {
        StartMatch();
        Run("state Player LayOnFloor", "wait 1.1");
        Assert.Equal(eCharacterActionState.Pinned, StaticVariables.playerActionState);
        Assert.True(PlayerAnimator.GetBool("GetPinned"));
        // The missed tap makes the count 1; 3.1 s with no tap then raises it to 2, and three hits
        // afterwards escape the pin.
        Tap(false);
        Assert.Equal(1, Manager.mi_pinCount);
        Run("wait 3.1");
        Assert.Equal(2, Manager.mi_pinCount);
        Tap();
        Tap();
        Tap();
        Run("state Player -");
        Assert.False(Manager.m_gPinBarPanel.activeSelf);
        Run("wait 1.1");
        Assert.Equal(eCharacterActionState.Idle, StaticVariables.playerActionState);

        StartMatch();
        // With no taps at all, 1.1 + 9.1 s brings the count to 3, and the resume-video page only
        // opens after 3 s more.
        Run("state Player LayOnFloor", "wait 1.1", "wait 9.1");
        Assert.Equal(3, Manager.mi_pinCount);
        Assert.False(InGameUIManager.Instance.mg_resumeVideoPage.activeSelf);
        Run("wait 3");
        Assert.True(InGameUIManager.Instance.mg_resumeVideoPage.activeSelf);
    }

    [Fact]
    public void LossOffersTheResumeVideoOnceThenTheLevelFailPage()
    {
        StartMatch();
        Player.SendMessage("Damage", -100f);
        // With health emptied, the count runs out and the resume-video page is open after 1.1 +
        // 7.5 s.
        Run("state Player LayOnFloor", "wait 1.1", "wait 7.5");
        Assert.True(InGameUIManager.Instance.mg_resumeVideoPage.activeSelf);
        // Watching the video revives the player: full health bar, knocked-out flag cleared and the
        // Revive trigger fired.
        Run("press InGameUIManager.OnButtonClick watchvideo");
        Assert.False(InGameUIManager.Instance.mg_resumeVideoPage.activeSelf);
        Assert.Equal(1f, Fill(Manager.mImg_PlayerHealthBar));
        Assert.False(StaticVariables.sv_bisPlayerKnockedOut);
        Assert.Contains("Revive", PlayerAnimator.triggers);
        Run("state Player -", "wait 1.1");
        Assert.Equal(eCharacterActionState.Idle, StaticVariables.opponentActionState);

        Player.SendMessage("Damage", -100f);
        // The second loss offers no video: the opponent wins at once, and 5.1 s later the
        // level-fail page and its ad follow.
        string log = Output("state Player LayOnFloor", "wait 1.1", "wait 7.5");
        Assert.False(InGameUIManager.Instance.mg_resumeVideoPage.activeSelf);
        Assert.Equal(eCharacterActionState.Winner, StaticVariables.opponentActionState);
        Assert.Equal("YOU LOSE", Find<TXtController>().mtext_result.text);
        log += Output("wait 5.1");
        Assert.Contains("[ads] LevelFail ad", log);
        Assert.True(InGameUIManager.Instance.mg_levelFailPage.activeSelf);
        Assert.Equal(eInGameUIState.LevelFail, StaticVariables.inGameUIstate);

        // Declining the video loses at once.
        StartMatch();
        Player.SendMessage("Damage", -100f);
        // Pressing novideo at 8.6 s leads to the level-fail page after 5.1 s more.
        Run("state Player LayOnFloor", "wait 8.6", "press InGameUIManager.OnButtonClick novideo", "wait 5.1");
        Assert.True(InGameUIManager.Instance.mg_levelFailPage.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAfterItsPageComesInAndHomeGoesToTheMenu()
    {
        StartMatch();
        // Time stops only once the pause page has had 1 s to come in; by then the second scaling
        // button has reached full size.
        Run("press InGameUIManager.OnButtonClick pause", "wait 1");
        Assert.True(InGameUIManager.Instance.mg_pausePage.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Vector3.one, InGameUIManager.Instance.script_pauseAnimation.obj_ScalingButtons[1].transform.localScale);
        Run("press InGameUIManager.OnButtonClick resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(InGameUIManager.Instance.mg_pausePage.activeSelf);
        Run("press InGameUIManager.OnButtonClick pause", "wait 1", "press InGameUIManager.OnButtonClick home", "wait 2.5");
        // Home from pause loads the Menu scene with only page 6 active.
        Assert.Equal("Menu", Engine.CurrentScene);
        Assert.Equal(new[] { 6 }, ActivePages());
    }

    [Fact]
    public void RetryReloadsTheMatchAndTheCareerLevelButtonServesItOnce()
    {
        StartMatch("carrer", 1);
        WinByPin();
        // Retry passes through the Loading scene first; 1.2 s later INGame is loaded again.
        Run("wait 7", "press InGameUIManager.OnButtonClick retry", "wait 0.1");
        Assert.Equal("Loading", Engine.CurrentScene);
        Run("wait 1.2");
        Assert.Equal("INGame", Engine.CurrentScene);
        WinByPin();
        Run("wait 7", "press InGameUIManager.OnButtonClick home", "wait 2.5");
        Assert.Equal(new[] { 7 }, ActivePages());
        // Home after a career win shows page 7, with pages 0, 5 and 7 in the list, and the ls
        // button then starts a match directly.
        Assert.Equal(new[] { 0, 5, 7 }, UIHandler.Instance.UIPage_List);
        Run("press UIHandler.OnButtonClick ls", "wait 1.2");
        Assert.Equal("INGame", Engine.CurrentScene);
        // On the second trip home, this time through pause, the ls button shows page 8 instead of
        // loading a match.
        Run("press InGameUIManager.OnButtonClick pause", "wait 1", "press InGameUIManager.OnButtonClick home", "wait 2.5", "press UIHandler.OnButtonClick ls", "wait 1");
        Assert.Equal(new[] { 8 }, ActivePages());
    }

    [Fact]
    public void MatchPagesReachTheAdStandIn()
    {
        // StartMatch returns the log of the start, which must already hold the in-game ad request
        // for level 2.
        Assert.Contains("[ads] InGame ad, level 2", StartMatch("carrer", 2));
        WinByPin();
        string log = Output("wait 9");
        // 9 s after the win, the level-complete ad has been requested with a 1 s delay and the
        // rate page is open; rating now stores Done under RatedAlready.
        Assert.Contains("[ads] LevelComplete ad after 1 s, level 2", log);
        Assert.True(InGameUIManager.Instance.mg_ratePage.activeSelf);
        Run("press InGameUIManager.OnButtonClick ratenow");
        Assert.Equal("Done", PlayerPrefs.GetString("RatedAlready"));
    }
}

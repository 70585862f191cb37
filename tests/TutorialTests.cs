/*
 * Plays the tutorial match through scripted inputs, injected animation events and state overrides,
 * and checks the stage that is stored under TutorialDone. The helpers build on each other.
 * StartTutorial opens the tutorial from the menu, and ToStage5 passes the punch and kick prompts
 * and three lessons. ToStage7 adds the grapple and counter lessons and ends with the player
 * pinned. Dismiss closes the current lesson by calling ShowTutorial with -1. Resume tests seed
 * TutorialDone beforehand to start part-way through, and stage 100 marks a finished tutorial.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : MatchTest
{
    TutorialManager Lessons => TutorialManager.Instance;
    /// <summary>
    /// Reads the saved value directly, so each assertion sees the stage that a later launch resumes
    /// from.
    /// </summary>
    int Stage => PlayerPrefs.GetInt("TutorialDone");

    void StartTutorial()
    {
        ToMenu();
        // The 1.2 wait lets the Tutorial scene load before the first input.
        Run("press UIHandler.OnButtonClick play", "wait 1.2");
    }

    void Dismiss() => Run("press TutorialManager.ShowTutorial -1");

    void ToStage5()
    {
        StartTutorial();
        // Punch must come first, because a kick at stage 0 is ignored.
        Input("punch");
        Run("wait 1.1");
        Input("kick");
        Run("wait 1.1");
        // Each dismissal advances the stage by one, taking it from 2 to 5.
        Dismiss();
        Dismiss();
        Dismiss();
    }

    /// <summary>The opponent's counter lessons, then its signature on the player, until the player is pinned.</summary>
    void ToStage7()
    {
        ToStage5();
        // The stage moves from 5 to 6 only after the wait that follows this dismissal; the next
        // dismissal closes the grapple lesson, and time runs again.
        Dismiss();
        Run("wait 2.1");
        Dismiss();
        // These events stand in for the opponent's animation callbacks: the first counter round is
        // answered, and the second runs on into the signature move.
        Run("event Opponent ActivateCounterOrChallenge", "wait 2.1");
        Input("counter");
        Run("event Player Idle", "wait 3.1", "event Opponent ActivateCounterOrChallenge", "wait 2.2");
        // The signature, the camera shake and the forced LayOnFloor state put the player down,
        // which opens the pin lesson at stage 7.
        Run("event Opponent OpponentSignatureTake", "event Opponent ShakeCameraCall", "state Player LayOnFloor", "wait 1.1");
    }

    [Fact]
    public void PunchThenKickPromptsLeadToTheBoosterLesson()
    {
        StartTutorial();
        Assert.Equal("Tutorial", Engine.CurrentScene);
        Assert.Equal(ScreenTouchRegion.PunchRegion, Lessons._touchRegion);
        Run("wait 0.5");
        // The hint is mid-fade half a second in, so only a range of alpha values is asserted.
        Assert.InRange(Lessons.mcanvasgrp_rightPunch.alpha, 0.1f, 0.5f);
        Input("kick");
        Run("wait 1.1");
        // A kick at the punch prompt leaves the stage at 0.
        Assert.Equal(0, Stage);
        Input("punch");
        Run("wait 1.1");
        Assert.Equal((1, ScreenTouchRegion.KickRegion), (Stage, Lessons._touchRegion));
        Input("kick");
        Run("wait 1.1");
        Assert.Equal(2, Stage);
        Assert.Contains("POWER", Lessons.mtext_tutorial.text);
    }

    [Fact]
    public void BoosterAndStaminaLessonsMoveOnWhenDismissedThenTheOpponentGrapples()
    {
        ToStage5();
        Assert.Equal(5, Stage);
        // At stage 5 only the stamina bar has an iTween animation; the health button has none.
        Assert.NotNull(Lessons.mg_staminaBar.GetComponent<iTween>());
        Assert.Null(Lessons.mg_HealthBtn.GetComponent<iTween>());
        Dismiss();
        // Dismissal alone does not advance the stage; after the 2.1 wait it reaches 6, and the
        // game is paused on the opponent's grapple.
        Assert.Equal(5, Stage);
        Run("wait 2.1");
        Assert.Equal(6, Stage);
        Assert.Equal(eCharacterActionState.Grapple, StaticVariables.opponentActionState);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void CounterLessonGivesASuccessRoundThenAFailRound()
    {
        ToStage5();
        Dismiss();
        // The extra wait 5 shows that the game stays paused while the grapple lesson is open.
        Run("wait 2.1", "wait 5");
        Assert.Equal(0, Time.timeScale);
        Dismiss();
        Assert.Equal(1, Time.timeScale);
        Run("event Opponent ActivateCounterOrChallenge", "wait 2.1");
        Assert.True(Manager.mImg_Counter.gameObject.activeSelf);
        // The counter image is still shown after a long wait, so this round waits for the player's
        // input instead of timing out.
        Run("wait 10");
        Assert.True(Manager.mImg_Counter.gameObject.activeSelf);
        Input("counter");
        // The counter input switches the region to CounterFail, so the next round is the fail
        // round.
        Assert.Equal(ScreenTouchRegion.CounterFail, Lessons._touchRegion);
        Run("event Player Idle", "wait 3.1");
        Assert.Equal(eCharacterActionState.Grapple, StaticVariables.opponentActionState);
        Run("event Opponent ActivateCounterOrChallenge", "wait 2.2");
        // In the fail round no counter image appears, and the opponent goes on to its signature.
        Assert.False(Manager.mImg_Counter.gameObject.activeSelf);
        Assert.Equal(eCharacterActionState.Signature, StaticVariables.opponentActionState);
    }

    [Fact]
    public void PinnedLessonEscapesWithOneHitThenSwipeJumpAndPinLessonsWin()
    {
        ToStage7();
        Assert.Equal(7, Stage);
        Assert.True(Manager.m_gPinBarPanel.activeSelf);
        Dismiss();
        // After the lesson closes, one tap ends the pin and leaves punch-kick mode off.
        Tap();
        Assert.False(Manager.m_gPinBarPanel.activeSelf);
        Assert.False(StaticVariables.sv_bisPunchKick);
        // Clearing the player's state override before the wait lets the match go on to the grapple
        // lesson.
        Run("state Player -", "wait 4.2");

        Input("grapple");
        Run("event Player ActivateCounterOrChallenge");
        Assert.Equal(8, Stage);
        Dismiss();
        // Sending the swipe direction as a button input completes the grapple's special move.
        Run("press SpecialMovesHandler.OnButtonInput " + Direction);
        Run("event Player OpponentSignatureTake", "event Player ShakeCameraCall", "state Opponent LayOnFloor");
        Input("pin");
        Tap();
        Tap();
        Tap();
        // Three taps on the downed opponent finish lesson 8 and move the stage to 9.
        Assert.Equal(9, Stage);
        Dismiss();
        // The opponent gets up after this pin, so the stage 9 pin does not win the match.
        Run("wait 2.1", "wait 1.1", "event Player OpponentGetUp", "state Opponent -");
        Assert.NotEqual(eCharacterActionState.Winner, StaticVariables.playerActionState);

        // Putting the opponent on the floor shows the corner jump button that lesson 10 uses.
        Run("state Opponent LayOnFloor");
        Assert.True(Manager.mImg_btnCornerJump.gameObject.activeSelf);
        Input("cornerjump");
        Run("event Player ShakeCameraCall", "event Player Idle");
        Input("pin");
        Assert.Equal(10, Stage);
        Dismiss();
        // Dismissing lesson 10 moves the stage to 11 and unlocks the achievement with id 1.
        Assert.Equal(11, Stage);
        Assert.Contains(1, PlayGameServicesHandler.Instance.unlockedAchievements);
        // The stage-8 pin's timer is over and holds no time against this one.
        Run("wait 3");
        Tap();
        Tap();
        Tap();
        Run("wait 2.1");
        Assert.Equal(eCharacterActionState.Winner, StaticVariables.playerActionState);
        Run("wait 7", "press InGameUIManager.OnButtonClick home", "wait 2.5");
        // After the win and the return home, the stored stage becomes 100, and pressing play again
        // leaves only page 5 active.
        Assert.Equal(100, Stage);
        Run("wait 4", "press UIHandler.OnButtonClick play", "wait 1");
        Assert.Equal(new[] { 5 }, ActivePages());
    }

    [Fact]
    public void LosingThePinnedLessonShowsTheFailPage()
    {
        ToStage7();
        Dismiss();
        // Three Tap(false) calls do not escape the pin, so the AI wins, and the fail page follows
        // after a further wait.
        for (int i = 0; i < 3; i++) Tap(false);
        Assert.Contains("AI WON", Output("wait 6.1"));
        Run("wait 5.1");
        Assert.True(InGameUIManager.Instance.mg_levelFailPage.activeSelf);
    }

    [Fact]
    public void ATutorialResumedBelowStage7IsAFightThatCanBeWon()
    {
        PlayerPrefs.SetInt("TutorialDone", 5);
        StartTutorial();
        // Resuming at stage 5 shows no lesson panel, and the opponent attacks on its own within
        // the 3.2 wait.
        Assert.False(Lessons.mImg_TutorialPanel.gameObject.activeSelf);
        Assert.Contains("AI ATTACK", Output("wait 3.2"));
        // An attack that was a grapple opened its lesson; the host ends the move.
        if (Lessons.mImg_TutorialPanel.gameObject.activeSelf) Dismiss();
        Run("event Opponent Idle");
        WinByPin();
        Assert.Equal(eCharacterActionState.Winner, StaticVariables.playerActionState);
        Run("wait 7", "press InGameUIManager.OnButtonClick home", "wait 8", "press UIHandler.OnButtonClick play", "wait 1");
        // Winning the resumed fight completes the tutorial just as the full run does.
        Assert.Equal(100, Stage);
        Assert.Equal(new[] { 5 }, ActivePages());
    }

    [Fact]
    public void ATutorialResumedAtStage8ShowsLesson9AfterItsPin()
    {
        PlayerPrefs.SetInt("TutorialDone", 8);
        StartTutorial();
        // Starting at stage 8 repeats the grapple, swipe and signature steps of the full run
        // without the earlier lessons.
        Input("grapple");
        Run("event Player ActivateCounterOrChallenge");
        Run("press SpecialMovesHandler.OnButtonInput " + Direction);
        Run("event Player OpponentSignatureTake", "event Player ShakeCameraCall");
        WinByPin();
        // This pin moves the stage to 9 and shows the HIGHFLY lesson instead of ending the match.
        Assert.Equal(9, Stage);
        Assert.Contains("HIGHFLY", Lessons.mtext_tutorial.text);
        Assert.NotEqual(eCharacterActionState.Winner, StaticVariables.playerActionState);
    }
}

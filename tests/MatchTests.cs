/*
 * Drives whole matches through the shared MatchTest helpers. StartMatch spawns both wrestlers.
 * Input and Run then feed button presses, animation events, forced states and waits. The asserts
 * read back animator values, bar fills, camera state and PlayerPrefs. Each test starts its own
 * match, and some call StartMatch again partway through so that earlier bars, boosters or states
 * are not carried over. Order matters: an attack only lands once its animation event is run after
 * the input, and timed effects are checked by waiting just past their length.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : MatchTest
{
    [Fact]
    public void QuickMatchSpawnsTheChosenWrestlerAndAnotherWithTheStoredStats()
    {
        // Marks the first five wrestlers unlocked and stores power 40. The last assert shows the
        // stored power, stamina and health become the spawned player's maxima: 40, 60 and 100.
        PlayerPrefs.SetInt("CurrentPower", 40);
        PlayerPrefs.SetString("UnlockedWrestlers", "1111100000");
        StartMatch();
        Assert.Equal("Player Storm(Clone)", Player.name);
        Assert.NotEqual(4, StaticVariables.sv_iselectedAIWrestler);
        Assert.Equal("8", Manager.mText_levelNumberDisplay.text);
        // Each wrestler's AnimationCalls holds the other's animator. This lets events raised on
        // one side set triggers on the other, as the punch test reads back with PunchHurt.
        Assert.Equal(OpponentAnimator, Player.GetComponent<AnimationCalls>().anim_Opponent);
        Assert.Equal(PlayerAnimator, Opponent.GetComponent<AnimationCalls>().anim_Opponent);
        var player = Player.GetComponent<PlayerController>();
        Assert.Equal((40f, 60f, 100f), (player.PlayerMaxPowerValue(), player.PlayerMaxStaminavalue(), player.PlayerMaxHealthvalue()));
    }

    [Fact]
    public void CareerLevelPicksItsOpponentDifficultyAndSpecial()
    {
        // Career index 3 is Hammer. Level 4 then fixes the opponent (Storm), the AI difficulty
        // 0.55, the AI special 1 and the level label.
        PlayerPrefs.SetInt("CarrerPlayerIndex", 3);
        StartMatch("carrer", 4);
        Assert.Equal("Player Hammer(Clone)", Player.name);
        Assert.Equal("Opponent Storm(Clone)", Opponent.name);
        Assert.Equal(0.55f, Opponent.GetComponent<OpponentBehaviour>().AI_Difficulty);
        Assert.Equal(1, StaticVariables.sv_iwrestlerSpecial_AI);
        Assert.Equal("4", Manager.mText_levelNumberDisplay.text);
    }

    [Fact]
    public void StrikesMoveTheBarsByTheFormulasAndThePowerBoosterDoublesThem()
    {
        StartMatch();
        // The punch sets ActionState 2 at once. Damage and finisher gain only come with the
        // animation events run next.
        Input("punch");
        Assert.Equal(2, PlayerAnimator.GetInteger("ActionState"));
        Run("event Player OpponentPunchHurt", "event Player PunchActivate");
        // One punch takes 0.03 off the opponent's health bar and adds the same 0.03 to the
        // player's finisher bar.
        Assert.Equal(0.97f, Fill(Manager.mImg_OpponentHealthBar), 3);
        Assert.Equal(0.03f, Fill(Manager.mImg_PlayerFinisherBar), 3);
        Assert.Contains("PunchHurt", OpponentAnimator.triggers);
        Assert.True(Player.GetComponent<TrailRenderController>().trail_punch.enabled);
        // The punch trail switches itself off within 0.6 seconds.
        Run("wait 0.6");
        Assert.False(Player.GetComponent<TrailRenderController>().trail_punch.enabled);

        // With the player forced into AttackState, a kick is refused and ActionState stays 0.
        // Clearing the state with "-" lets the next kick through.
        Run("press BoostersHandler.OnButtonInput powerbooster", "event Player Idle", "state Player AttackState");
        Input("kick");
        Assert.Equal(0, PlayerAnimator.GetInteger("ActionState"));
        Run("state Player -");
        Input("kick");
        Run("event Player OpponenentKickHurt");
        // Trace: health goes from 0.97 to 0.85 and finisher from 0.03 to 0.15. So the boosted kick
        // moves each bar by 0.12, twice the 0.06 the test name implies for a plain kick.
        Assert.Equal(0.85f, Fill(Manager.mImg_OpponentHealthBar), 3);
        Assert.Equal(0.15f, Fill(Manager.mImg_PlayerFinisherBar), 3);
    }

    [Fact]
    public void TheOpponentAttacksOnItsOwnMoreOftenWhenHarderUntilStopped()
    {
        // Runs a fresh match for 600 frames at the given difficulty and counts the frames on which
        // the opponent has left Idle.
        int Attacks(float difficulty)
        {
            StartMatch();
            var ai = Opponent.GetComponent<OpponentBehaviour>();
            ai.AI_Difficulty = difficulty;
            int count = 0;
            for (int i = 0; i < 600; i++)
            {
                Engine.Step(Host.FrameTime);
                if (StaticVariables.opponentActionState != eCharacterActionState.Idle) count++;
                // Both states are put back to Idle every frame. This stops one attack being
                // counted on later frames and leaves the AI free to start another.
                StaticVariables.opponentActionState = StaticVariables.playerActionState = eCharacterActionState.Idle;
            }
            return count;
        }
        // Easy runs first and hard second, each with its own StartMatch. The hard count must
        // exceed the easy one, and the message shows both counts on failure.
        int easy = Attacks(0), hard = Attacks(1);
        Assert.True(easy > 0 && hard > easy, easy + " vs " + hard);
        // This acts on the last match started, the hard one. Once stopped, the AI must stay idle
        // through five seconds.
        Opponent.GetComponent<OpponentBehaviour>().StopAiAttacks();
        Run("wait 5");
        Assert.Equal(eCharacterActionState.Idle, StaticVariables.opponentActionState);
    }

    [Fact]
    public void StaminaRegeneratesAndTooLittleShowsTheLowStaminaIndicator()
    {
        StartMatch();
        Input("kick");
        Run("event Player OpponenentKickHurt");
        // The stamina left after the kick's cost is the baseline for the regeneration check.
        float spent = Fill(Manager.mImg_PlayerStaminaBar);
        Run("wait 1");
        // One second of regeneration adds 2/60 of the bar, which is 2 of the 60 stamina points,
        // compared to two decimals.
        Assert.Equal(spent + 2f / 60, Fill(Manager.mImg_PlayerStaminaBar), 2);

        // A reduction of -60 drains all 60 stamina.
        Player.SendMessage("StaminaReduction", -60f);
        Input("punch");
        Assert.True(Manager.mtext_staminaLowIndicator.gameObject.activeSelf);
        // With too little stamina the punch plays ActionState 3 instead of 2 and shows the
        // low-stamina label. The label hides again within two seconds.
        Assert.Equal(3, PlayerAnimator.GetInteger("ActionState"));
        Run("wait 2");
        Assert.False(Manager.mtext_staminaLowIndicator.gameObject.activeSelf);
    }

    [Fact]
    public void BoostersSpendStockAndLastTheirTime()
    {
        StartMatch();
        var boosters = Find<BoostersHandler>();
        Run("press BoostersHandler.OnButtonInput powerbooster");
        // One power booster doubles the multiplier and drops the stock shown from 6 to 5.
        Assert.Equal((2, "5"), (StaticVariables.sv_ipowerMultiplier, boosters.mtext_powerBoosterCount.text));
        Run("wait 5");
        // The timer is at half after 5 seconds, which means a 10-second boost. At 10.2 seconds the
        // multiplier is back to 1.
        Assert.Equal(0.5f, Fill(boosters.mImg_powerTimerDisplay), 1);
        Run("wait 5.2");
        Assert.Equal(1, StaticVariables.sv_ipowerMultiplier);

        // Full bars keep the stamina and health boosters.
        Run("press BoostersHandler.OnButtonInput staminabooster", "press BoostersHandler.OnButtonInput healthbooster");
        Assert.Equal((6, 6), (PlayerPrefs.GetInt("StaminaBoostCount"), PlayerPrefs.GetInt("HealthBoostCount")));
        // Drains 30 stamina and 50 health so that both boosters have something to restore.
        Player.SendMessage("StaminaReduction", -30f);
        Player.SendMessage("Damage", -50f);
        Run("press BoostersHandler.OnButtonInput staminabooster", "press BoostersHandler.OnButtonInput healthbooster");
        // The stamina booster doubles regeneration from 2 to 4 per second. The health booster
        // refills the bar at once. Each booster costs one stock.
        Assert.Equal(4f, StaticVariables.sv_fstaminaRegenerationValue);
        Assert.Equal(1f, Fill(Manager.mImg_PlayerHealthBar));
        Assert.Equal((5, 5), (PlayerPrefs.GetInt("StaminaBoostCount"), PlayerPrefs.GetInt("HealthBoostCount")));

        // No stock: nothing happens; the tenth use and on fire the achievement.
        PlayerPrefs.SetInt("PowerBoostCount", 0);
        Run("wait 11", "press BoostersHandler.OnButtonInput powerbooster");
        Assert.Equal(1, StaticVariables.sv_ipowerMultiplier);
        PlayerPrefs.SetInt("PowerBoostCount", 3);
        // The used counter stands at 9, so this press is the tenth use and must unlock achievement
        // 8.
        PlayerPrefs.SetInt("PowerBoosterUsed", 9);
        Run("press BoostersHandler.OnButtonInput powerbooster");
        Assert.Contains(8, PlayGameServicesHandler.Instance.unlockedAchievements);
    }

    /// <summary>
    /// A grapple followed by the ActivateCounterOrChallenge event puts the player into the combo
    /// state (ActionState -1), where a swipe picks the special. Both special-move tests start from
    /// here.
    /// </summary>
    void GrappleToCombo()
    {
        Input("grapple");
        Run("event Player ActivateCounterOrChallenge");
    }

    [Fact]
    public void RightSwipeDoesASignatureThatLandsAndBothGetUp()
    {
        StartMatch();
        GrappleToCombo();
        Assert.Equal(-1, PlayerAnimator.GetInteger("ActionState"));
        // Direction is the swipe this match expects. The signature comes out as move 1 or 7, which
        // are named THUNDER BOMB or BACKBREAKER further down.
        Run("press SpecialMovesHandler.OnButtonInput " + Direction);
        int move = PlayerAnimator.GetInteger("ActionState");
        Assert.Contains(move, new[] { 1, 7 });
        Assert.Equal(eCharacterActionState.Signature, StaticVariables.playerActionState);
        var blink = Find<CameraHandler>().mImg_blink;
        // The take event switches to the player's special camera and fades the blink image in past
        // half alpha.
        Run("event Player OpponentSignatureTake");
        Assert.Equal(eCameraState.PlayerSpecialCamera, StaticVariables.cameraState);
        Assert.True(blink.color.a > 0.5f);
        Assert.True(OpponentAnimator.GetBool("TakeSpecial"));
        // The camera shake applies the hit, taking 0.14 of the opponent's health. After 0.7
        // seconds the blink is clear again.
        Run("event Player ShakeCameraCall", "wait 0.7");
        Assert.Equal(0.86f, Fill(Manager.mImg_OpponentHealthBar), 3);
        Assert.Equal(0, blink.color.a);
        // GoToSceen shows the move name on the screen camera. The default camera returns within
        // 2.1 seconds.
        Run("event Player GoToSceen");
        Assert.Equal(move == 1 ? "THUNDER BOMB" : "BACKBREAKER", Find<TXtController>().mtext_moveName.text);
        Assert.Equal(eCameraState.screenCamera, StaticVariables.cameraState);
        Run("wait 2.1");
        Assert.Equal(eCameraState.DefaultCamera, StaticVariables.cameraState);
        Run("event Player OpponentGetUp");
        Assert.Equal((eCharacterActionState.Idle, eCharacterActionState.Idle), (StaticVariables.playerActionState, StaticVariables.opponentActionState));
        // After the get-up the grapple button stays hidden for up to 3.1 seconds. The AI's next
        // attack, seen in the output, comes within 6 seconds more.
        Assert.False(Manager.mImg_btnGrapple.gameObject.activeSelf);
        Run("wait 3.1");
        Assert.True(Manager.mImg_btnGrapple.gameObject.activeSelf);
        Assert.Contains("AI ATTACK", Output("wait 6"));
    }

    [Fact]
    public void FullFinisherBarTurnsTheSwipeIntoAFinisherAndAWrongOrLateSwipeCancels()
    {
        StartMatch();
        // This call leaves the finisher bar full, so the same swipe plays the finisher
        // (ActionState 4). It also empties the bar, counts one finisher and unlocks achievement 3.
        Manager.SetPlayerFinisherBar(-1);
        GrappleToCombo();
        Run("press SpecialMovesHandler.OnButtonInput " + Direction);
        Assert.Equal(4, PlayerAnimator.GetInteger("ActionState"));
        Assert.Equal(0, Fill(Manager.mImg_PlayerFinisherBar));
        Assert.Equal(1, PlayerPrefs.GetInt("FinisherCount"));
        Assert.Contains(3, PlayGameServicesHandler.Instance.unlockedAchievements);

        // A fresh match starts with an empty finisher bar, so the swipes that follow exercise the
        // failures of the signature path.
        StartMatch();
        GrappleToCombo();
        // Any direction other than the expected one cancels the combo at once and returns the
        // player to Idle.
        string wrong = new[] { "up", "down", "left", "right" }.First(d => d != Direction);
        Run("press SpecialMovesHandler.OnButtonInput " + wrong);
        Assert.False(PlayerAnimator.GetBool("Special"));
        Assert.Equal(eCharacterActionState.Idle, StaticVariables.playerActionState);
        GrappleToCombo();
        // Giving no swipe for 2.1 seconds also closes the swipe panel and returns the player to
        // Idle.
        Run("wait 2.1");
        Assert.False(Find<SpecialMovesHandler>().mg_swipePanel.activeSelf);
        Assert.Equal(eCharacterActionState.Idle, StaticVariables.playerActionState);
    }

    [Fact]
    public void MadeCounterStopsTheOpponentAndAMissedOneLetsItsSpecialLand()
    {
        StartMatch();
        var ai = Opponent.GetComponent<OpponentBehaviour>();
        // Grapple starts an opponent attack without waiting for the AI's own timing. The counter
        // marker appears some time after the event, hence WaitUntil.
        ai.Grapple();
        Run("event Opponent ActivateCounterOrChallenge");
        WaitUntil(() => Manager.mImg_Counter.gameObject.activeSelf);
        var region = Manager.mrect_counterRegion.GetComponent<BoxCollider2D>().bounds;
        var at = Manager.mImg_Counter.transform.position;
        // Before pressing, the test confirms the marker lies inside the counter region's collider
        // on x.
        Assert.InRange(at.x, region.min.x, region.max.x);
        Input("counter");
        Assert.Equal(eCharacterActionState.Counter, StaticVariables.playerActionState);
        Assert.Contains("Counter", OpponentAnimator.triggers);
        Run("wait 2");
        // Two seconds after the counter, the opponent has still not reached its signature.
        Assert.NotEqual(eCharacterActionState.Signature, StaticVariables.opponentActionState);
        // The counter's end: both back to idle, and the opponent attacks again.
        Assert.Contains("AI ATTACK", Output("event Player Idle", "event Opponent Idle", "wait 15"));

        // The player's state is set back to Idle before the second grapple, which this time goes
        // uncountered.
        StaticVariables.playerActionState = eCharacterActionState.Idle;
        ai.Grapple();
        // Letting 3.5 seconds pass without a counter hides the marker and lets the opponent's
        // signature go ahead.
        Run("event Opponent ActivateCounterOrChallenge", "wait 3.5");
        Assert.False(Manager.mImg_Counter.gameObject.activeSelf);
        Assert.Equal(eCharacterActionState.Signature, StaticVariables.opponentActionState);
        Run("event Opponent OpponentSignatureTake");
        Assert.Equal(eCameraState.OpponentSpecialCamera, StaticVariables.cameraState);
        Run("event Opponent ShakeCameraCall");
        // The opponent's signature costs the player the same 0.14 of health as the player's own
        // signature costs the opponent.
        Assert.Equal(0.86f, Fill(Manager.mImg_PlayerHealthBar), 3);
        // Six seconds after the get-up the opponent attacks again; the player's punch goes on.
        Run("event Opponent OpponentGetUp", "wait 5.8");
        Input("punch");
        // 5.8 plus 0.3 seconds crosses the six-second mark at which the opponent attacks, yet the
        // player's punch state holds.
        Run("wait 0.3");
        Assert.Equal(eCharacterActionState.Punch, StaticVariables.playerActionState);
    }

    [Fact]
    public void CornerJumpIsOfferedOverADownedOpponentAndLandsOnImpact()
    {
        StartMatch();
        // Forcing the opponent to lie on the floor brings up both the pin button and the
        // corner-jump button.
        Run("state Opponent LayOnFloor");
        Assert.True(Manager.m_gBtnPin.activeSelf);
        Assert.True(Manager.mImg_btnCornerJump.gameObject.activeSelf);
        Input("cornerjump");
        Assert.Equal(eCharacterActionState.CornerJump, StaticVariables.playerActionState);
        Assert.Equal(eCameraState.CornerJumpCam, StaticVariables.cameraState);
        // The jump costs 15 of the 60 stamina, leaving 45/60.
        Assert.Equal(45f / 60, Fill(Manager.mImg_PlayerStaminaBar), 2);
        Run("event Player MoveOpponentToJumpCornerReceive", "event Player ShakeCameraCall");
        // The impact takes 0.14 of the opponent's health, the same as a signature.
        Assert.Equal(0.86f, Fill(Manager.mImg_OpponentHealthBar), 3);

        // Below half stamina the jump is not offered.
        StartMatch();
        // Draining 40 leaves 20 of 60 stamina, below the half that the jump needs.
        Player.SendMessage("StaminaReduction", -40f);
        Run("state Opponent LayOnFloor");
        Assert.False(Manager.mImg_btnCornerJump.gameObject.activeSelf);
    }

    [Fact]
    public void ShowPrintsTheArenaTextureTheTrailsAndThePlaces()
    {
        StartMatch();
        // Before any texture change, the show output lists the arena only as on.
        Assert.Contains("  Arena [on]\n", Output("show"));
        Input("punch");
        // The L key gives the arena one of three ring textures, so the pattern below accepts any
        // of them.
        string shown = Output("event Player PunchActivate", "key L", "show");
        Assert.Matches("  Arena \\[on texture Ring(Night|Day|Cage)\\]\n", shown);
        // After the punch activates, Titan at (-1, 0, 0) shows its right-hand trail on and its
        // left-foot trail off.
        Assert.Matches("Player Titan\\(Clone\\) world \\(-1, 0, 0\\).*\n    RightHandTrail \\[on\\]\n    LeftFootTrail \\[off\\]", shown);
        Assert.Contains("    Main Camera world (", shown);
        Assert.Contains("    Blink alpha 0.00", shown);
    }
}

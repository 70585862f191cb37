/*
 * Walks the wrestler pages of the menu: page 6 for quick play, 9 for the career choice, 7 for
 * career details and 8 for level selection. Quick reads the selection handler on page 6, and Buy
 * reads the unlock handler on the UIHandler. Each wrestler has one character in the
 * UnlockedWrestlers string, '1' at its index once unlocked, which the tests read after buying,
 * watching videos or sharing. The player and opponent cycles skip the index the other side holds,
 * and the step counts below are traced with that skip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests : GameTest
{
    CharSelectionHandler Quick => Page(6).GetComponentInChildren<CharSelectionHandler>();
    CharacterBuyHandler Buy => UIHandler.Instance.GetComponent<CharacterBuyHandler>();

    void ToQuickPage()
    {
        // TutorialDone at 100 makes play open the mode page rather than the tutorial, and quick
        // then opens page 6.
        PlayerPrefs.SetInt("TutorialDone", 100);
        ToMenu();
        Run("press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick quick", "wait 1");
    }

    /// <summary>
    /// Collects the active spawned clones by the first word of their names, in scene order, joined
    /// with commas. It is empty when no wrestler is shown.
    /// </summary>
    static string ShownWrestlers() => string.Join(",", Engine.SceneObjects().Where(g => g.name.EndsWith("(Clone)") && g.activeSelf).Select(g => g.name.Split(' ')[0]));

    [Fact]
    public void QuickChoiceStepsBothWrestlersWithoutMirroringAndSavesThePicks()
    {
        ToQuickPage();
        Assert.Equal(new[] { 6 }, ActivePages());
        // The player starts on 0 (Titan) and the opponent on 1 (Blaze). Neither Prev button shows
        // at the first index.
        Assert.Equal("Wrestler0,Wrestler1", ShownWrestlers());
        Assert.Equal(("Titan", "Blaze"), (Quick.mtPlayerName.text, Quick.mtOpponentName.text));
        Assert.False(Quick.Player_PrevBtn.activeSelf);
        Assert.False(Quick.AI_PrevBtn.activeSelf);

        Run("press CharSelectionHandler.PlayerSelectionNext");
        // The player's Next from 0 skips 1, held by the opponent, and lands on 2. The opponent's
        // Next from 1 then skips 2 and lands on 3.
        Assert.Equal(2, Quick.Player_Index);
        Run("press CharSelectionHandler.AI_SelectionNext");
        Assert.Equal((2, 3), (StaticVariables.sv_iselectedWrestler, StaticVariables.sv_iselectedAIWrestler));
        // Both picks are saved as QuickPlayer and QuickAI. The specials for wrestlers 2 and 3 are
        // 3 and 1.
        Assert.Equal((2, 3), (PlayerPrefs.GetInt("QuickPlayer"), PlayerPrefs.GetInt("QuickAI")));
        Assert.Equal((3, 1), (StaticVariables.sv_iwrestlerSpecial, StaticVariables.sv_iwrestlerSpecial_AI));

        // Next and Prev are pressed only while shown; with the opponent on the last wrestler the
        // player's Next hides one before it.
        while (Quick.AI_NxtBtn.activeSelf) Run("press CharSelectionHandler.AI_SelectionNext");
        // The opponent ends on 9, the last wrestler, so the player's Next stops at 8 (Brute).
        Assert.Equal(9, Quick.AI_Index);
        while (Quick.Player_NxtBtn.activeSelf) Run("press CharSelectionHandler.PlayerSelectionNext");
        Assert.Equal((8, "Brute"), (Quick.Player_Index, Quick.mtPlayerName.text));
        while (Quick.Player_PrevBtn.activeSelf) Run("press CharSelectionHandler.PlayerSelectionPrev");
        Assert.Equal(0, Quick.Player_Index);
    }

    [Fact]
    public void LockedWrestlerShowsItsWayToUnlockAndPlayStartsOnlyWhenUnlocked()
    {
        ToQuickPage();
        // Upgrade on an unlocked wrestler loads the match through the Loading scene.
        Run("press UIHandler.OnButtonClick upgrade", "wait 0.5");
        Assert.Equal("Loading", Engine.CurrentScene);

        Relaunch();
        Run("wait 6", "press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick quick", "wait 1");
        Run("press CharSelectionHandler.AI_SelectionNext", "press CharSelectionHandler.PlayerSelectionNext");
        // The opponent moves to 2 first, so the player's Next reaches 1, which unlocks only by
        // sharing.
        Assert.Equal(1, Quick.Player_Index);
        Assert.Equal((false, false, true), (Buy.mg_watchVideo.activeSelf, Buy.mg_buyCharacterBtn.activeSelf, Buy.mg_fbShareBtn.activeSelf));
        Run("press CharSelectionHandler.AI_SelectionNext", "press CharSelectionHandler.PlayerSelectionNext", "wait 0.5");
        // With the opponent on 3 and the player on 2, this wrestler unlocks by videos and needs
        // three. The play button is scaled to 0 and upgrade has no active button, so the scene
        // stays Menu.
        Assert.Equal(2, Quick.Player_Index);
        Assert.Equal((true, false, false), (Buy.mg_watchVideo.activeSelf, Buy.mg_buyCharacterBtn.activeSelf, Buy.mg_fbShareBtn.activeSelf));
        Assert.Equal("3", Buy.mtext_videoCount.text);
        Assert.Equal(0, Buy.mg_playBtn.transform.localScale.x);
        Assert.Contains("no active button", Output("press UIHandler.OnButtonClick upgrade", "wait 0.5"));
        Assert.Equal("Menu", Engine.CurrentScene);
        Run("press CharSelectionHandler.PlayerSelectionNext");
        // With the opponent on 3, the player's Next skips to 4, which is bought for 2500 coins.
        Assert.Equal(4, Quick.Player_Index);
        Assert.Equal((false, true, false), (Buy.mg_watchVideo.activeSelf, Buy.mg_buyCharacterBtn.activeSelf, Buy.mg_fbShareBtn.activeSelf));
        Assert.Equal("2500", Buy.mtext_charPrice.text);
    }

    [Fact]
    public void WrestlersUnlockByCoinsVideosOrShare()
    {
        ToQuickPage();
        // Two Nexts from 0 reach 3, skipping 1, which the opponent holds.
        Run("press CharSelectionHandler.PlayerSelectionNext", "press CharSelectionHandler.PlayerSelectionNext");
        Assert.Equal(3, Quick.Player_Index);
        Run("press CharSelectionHandler.onButtonClick buy_wrestler");
        // Buying wrestler 3 takes 1500 of the 5000 coins and sets the character at index 3. Half a
        // second later the play button is shown at full scale.
        Assert.Equal(3500, StoreManager.GetCoins());
        Assert.Equal("1001000000", PlayerPrefs.GetString("UnlockedWrestlers"));
        Run("wait 0.5");
        Assert.Equal(1, Buy.mg_playBtn.transform.localScale.x);

        // Not enough coins: the coins page opens and nothing is spent.
        for (int i = 0; i < 6; i++) Run("press CharSelectionHandler.PlayerSelectionNext");
        // Six more Nexts reach wrestler 9, whose purchase fails with 3500 coins left.
        Run("press CharSelectionHandler.onButtonClick buy_wrestler", "wait 1");
        Assert.Equal(3500, StoreManager.GetCoins());
        Assert.Equal(new[] { 3 }, ActivePages());

        // Back on the quick page, the saved choice is kept.
        Run("wait 4", "press UIHandler.OnButtonClick back", "wait 2");
        // The return to the quick page keeps the player on 9.
        Assert.Equal(9, Quick.Player_Index);
        while (Quick.Player_Index > 2) Run("press CharSelectionHandler.PlayerSelectionPrev");
        // Prev brings the player back to 2. Each video lowers the count shown from 3, and only the
        // third sets index 2 to '1'.
        Run("press CharSelectionHandler.onButtonClick video_wrestler", "press CharSelectionHandler.onButtonClick video_wrestler");
        Assert.Equal("1", Buy.mtext_videoCount.text);
        Assert.Equal('0', PlayerPrefs.GetString("UnlockedWrestlers")[2]);
        Run("press CharSelectionHandler.onButtonClick video_wrestler");
        Assert.Equal("1011000000", PlayerPrefs.GetString("UnlockedWrestlers"));
    }

    [Fact]
    public void ShareUnlocksTheShownQuickWrestlerAfterTheCareerChoiceWasOpened()
    {
        PlayerPrefs.SetInt("TutorialDone", 100);
        ToMenu();
        // Opens the quick page and goes back, then makes the career choice with upgrade and
        // returns home. It then reopens the quick page with the player moved to 1.
        Run("press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick quick", "wait 1", "press UIHandler.OnButtonClick back", "wait 1",
            "press UIHandler.OnButtonClick carrer", "wait 1", "press UIHandler.OnButtonClick upgrade", "wait 1",
            "press UIHandler.OnButtonClick home", "wait 6", "press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick quick", "wait 1",
            "press CharSelectionHandler.AI_SelectionNext", "press CharSelectionHandler.PlayerSelectionNext");
        // Sharing logs a facebook share line and unlocks wrestler 1, the quick page's current
        // player.
        Assert.Contains("[facebook] share", Output("press CharacterBuyHandler.UnlockShare", "wait 0.5"));
        Assert.Equal("1100000000", PlayerPrefs.GetString("UnlockedWrestlers"));
        Assert.Equal(1, Buy.mg_playBtn.transform.localScale.x);
    }

    [Fact]
    public void UnlockingTheSixthAndTenthWrestlerFireTheirAchievements()
    {
        PlayerPrefs.SetString("UnlockedWrestlers", "1111100000");
        ToQuickPage();
        // With five wrestlers unlocked, the player starts on 4.
        Assert.Equal(4, Quick.Player_Index);
        // Buying wrestler 5, the sixth, unlocks achievement 5.
        Run("press CharSelectionHandler.PlayerSelectionNext", "press CharSelectionHandler.onButtonClick buy_wrestler");
        Assert.Equal(new[] { 5 }, PlayGameServicesHandler.Instance.unlockedAchievements);
        // Nine wrestlers are marked unlocked and 20000 coins added, so four Nexts reach 9. Buying
        // it, the tenth, unlocks achievement 7.
        PlayerPrefs.SetString("UnlockedWrestlers", "1111111110");
        StoreManager.AddCoins(20000, true);
        for (int i = 0; i < 4; i++) Run("press CharSelectionHandler.PlayerSelectionNext");
        Run("press CharSelectionHandler.onButtonClick buy_wrestler");
        Assert.Equal(new[] { 5, 7 }, PlayGameServicesHandler.Instance.unlockedAchievements);
    }

    [Fact]
    public void CareerChoosesItsWrestlerOnceThenGoesStraightToTheCareerPage()
    {
        PlayerPrefs.SetInt("TutorialDone", 100);
        ToMenu();
        Run("press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick carrer", "wait 1");
        // The first career visit opens choice page 9, with Selection_Buttons[0] hidden and the
        // player's Next shown.
        Assert.Equal(new[] { 9 }, ActivePages());
        var choice = Page(9).GetComponentInChildren<CharSelectionHandler>();
        Assert.False(choice.Selection_Buttons[0].activeSelf);
        Assert.True(choice.Player_NxtBtn.activeSelf);
        // No opponent holds an index here, so two Nexts go 0, 1, 2 with no skip, saved as
        // CarrerPlayerIndex.
        Run("press CharSelectionHandler.PlayerSelectionNext", "press CharSelectionHandler.PlayerSelectionNext");
        Assert.Equal(2, PlayerPrefs.GetInt("CarrerPlayerIndex"));
        // Upgrade saves the choice as "Playerselected" and opens career page 7, which shows Viper
        // and its move names.
        Run("press UIHandler.OnButtonClick upgrade", "wait 2.5");
        Assert.Equal(new[] { 7 }, ActivePages());
        Assert.Equal("Playerselected", PlayerPrefs.GetString("CareerPlayer"));
        var career = WrestlerCareerDetails.Instance;
        Assert.Equal(("Viper", "Spinebuster", "Earthquake Drop"), (career.mtext_playerName.text, career.mtext_signatureName.text, career.mtext_finisherName.text));
        Assert.Equal("Wrestler2", ShownWrestlers());

        // Later visits skip the choice; after a restart and a quick pick the career wrestler's details and special stay.
        Relaunch();
        // A quick pick made after the relaunch must not change the career wrestler.
        Run("wait 6", "press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick quick", "wait 1", "press CharSelectionHandler.PlayerSelectionNext",
            "press CharSelectionHandler.PlayerSelectionNext", "press UIHandler.OnButtonClick back", "wait 1", "press UIHandler.OnButtonClick carrer", "wait 1");
        Assert.Equal(new[] { 7 }, ActivePages());
        career = WrestlerCareerDetails.Instance;
        Assert.Equal(("Viper", "Spinebuster", "Earthquake Drop"), (career.mtext_playerName.text, career.mtext_signatureName.text, career.mtext_finisherName.text));
        // Level 1 from the career page spawns Viper with index 2 and special 3, even though the
        // quick pick had changed the selection.
        Run("press UIHandler.OnButtonClick ls", "wait 1", "press LevelSelectionHandler.OnLevelButtonClick 1", "wait 1.2");
        Assert.Equal("Player Viper(Clone)", GameObject.FindGameObjectWithTag("Player").name);
        Assert.Equal((2, 3), (StaticVariables.sv_iselectedWrestler, StaticVariables.sv_iwrestlerSpecial));
    }

    [Fact]
    public void LevelSelectionOffersTheUnlockedLevelsAndStartsTheChosenOne()
    {
        PlayerPrefs.SetInt("TutorialDone", 100);
        PlayerPrefs.SetString("CareerPlayer", "Playerselected");
        // With three levels unlocked, exactly three buttons are interactable. Pressing level 4
        // does nothing, while level 3 starts the match and is stored as the current level.
        PlayerPrefs.SetInt("LevelUnlocked", 3);
        ToMenu();
        Run("press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick carrer", "wait 1", "press UIHandler.OnButtonClick ls", "wait 1");
        Assert.Equal(new[] { 8 }, ActivePages());
        var levels = Find<LevelSelectionHandler>();
        Assert.Equal(3, levels.mbtn_levels.Count(b => b.interactable));
        Run("press LevelSelectionHandler.OnLevelButtonClick 4", "wait 2");
        Assert.Equal("Menu", Engine.CurrentScene);
        Run("press LevelSelectionHandler.OnLevelButtonClick 3", "wait 2");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("INGame", Engine.CurrentScene);

        // UnlockAll_Levels leaves all 15 level buttons interactable after a relaunch.
        MyAdsManager.myScript.UnlockAll_Levels();
        Relaunch();
        // With retry set, opening level selection starts the game straight away.
        StaticVariables.sv_bretryGame = true;
        Run("wait 6", "press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick carrer", "wait 1", "press UIHandler.OnButtonClick ls", "wait 2");
        Assert.Equal("INGame", Engine.CurrentScene);
        Relaunch();
        Run("wait 6", "press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick carrer", "wait 1", "press UIHandler.OnButtonClick ls", "wait 1");
        Assert.Equal(15, Find<LevelSelectionHandler>().mbtn_levels.Count(b => b.interactable));
    }

    [Fact]
    public void ReturningFromAMatchLandsOnTheModePageAndBackClearsRetry()
    {
        PlayerPrefs.SetInt("TutorialDone", 100);
        PlayerPrefs.SetString("GameMode", "quick");
        // A win in quick mode with retry set brings the menu back on quick page 6, with the path
        // 0, 5, 6 rebuilt. The wrestlers spawn a second after the page shows.
        StaticVariables.inGameUIstate = eInGameUIState.LevelWin;
        StaticVariables.sv_bretryGame = true;
        Run("wait 2");
        Assert.Equal(new[] { 6 }, ActivePages());
        Assert.Equal("", ShownWrestlers());
        Run("wait 1");
        Assert.Equal("Wrestler0,Wrestler1", ShownWrestlers());
        Assert.Equal(new[] { 0, 5, 6 }, UIHandler.Instance.UIPage_List);
        // The menu state is set by hand so that back is taken at once. It returns to mode page 5
        // and clears retry.
        StaticVariables.inMenuUIstate = eMenuUIState.Menu;
        Run("press UIHandler.OnButtonClick back", "wait 1");
        Assert.Equal(new[] { 5 }, ActivePages());
        Assert.False(StaticVariables.sv_bretryGame);

        // A failed career match returns to career page 7 with the path 0, 7.
        StaticVariables.inGameUIstate = eInGameUIState.LevelFail;
        PlayerPrefs.SetString("GameMode", "carrer");
        Relaunch();
        StaticVariables.inGameUIstate = eInGameUIState.LevelFail;
        Run("wait 2");
        Assert.Equal(new[] { 7 }, ActivePages());
        Assert.Equal(new[] { 0, 7 }, UIHandler.Instance.UIPage_List);
    }
}

/*
 * Checks the menu scene from launch onward, using the GameTest helpers. Run feeds waits and button
 * presses, Relaunch restarts keeping PlayerPrefs, and ToMenu brings the game to the ready title
 * page. Pages are numbered: ActivePages lists the ones shown, and UIHandler.UIPage_List holds the
 * path back, which back presses pop. Buttons are only taken once the title intro has played, so
 * tests either wait it out or set the menu state by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LaunchWritesDefaultsOnceAndTakesButtonsOnlyAfterTheTitleIntro()
    {
        // A press 1.5 seconds in, during the intro, is ignored: the scene stays Menu and only page
        // 0 is shown.
        Run("wait 1.5", "press UIHandler.OnButtonClick store", "wait 1");
        Assert.Equal("Menu", Engine.CurrentScene);
        Assert.Equal(new[] { 0 }, ActivePages());
        // By about 6.5 seconds the intro is over, and the first launch has written the defaults
        // checked next.
        Run("wait 4");
        Assert.Equal(eMenuUIState.Menu, StaticVariables.inMenuUIstate);
        Assert.Equal(new[] { 5000, 100, 60, 20, 6, 6, 6, 1 }, new[] { "TotalCash", "CurrentHealth", "CurrentStamina", "CurrentPower",
            "HealthBoostCount", "StaminaBoostCount", "PowerBoostCount", "SoundStatus" }.Select(k => PlayerPrefs.GetInt(k)));

        // Changed values survive a relaunch, which shows the defaults are written only on the
        // first launch.
        PlayerPrefs.SetInt("TotalCash", 120);
        PlayerPrefs.SetInt("SoundStatus", 0);
        Relaunch();
        ToMenu();
        Assert.Equal(120, StoreManager.GetCoins());
        Assert.Equal(0, PlayerPrefs.GetInt("SoundStatus"));
    }

    [Fact]
    public void TheStartLoadsThePrefsFileAndSavesItOnQuit()
    {
        string file = System.IO.Path.GetTempFileName();
        // Each prefs line holds a type letter, a key and a value separated by tabs. Here that is
        // an integer cash of 777 and FirstTime set to 1.
        System.IO.File.WriteAllText(file, "i\tTotalCash\t777\ni\tFirstTime\t1\n");
        var input = System.Console.In;
        // The console script waits out the intro, toggles the sound and quits, at which point the
        // file is written back.
        System.Console.SetIn(new System.IO.StringReader("wait 6\npress UIHandler.OnButtonClick sound\nquit\n"));
        try { Program.Main(new[] { "--prefs", file }); }
        finally { System.Console.SetIn(input); }
        string saved = System.IO.File.ReadAllText(file);
        System.IO.File.Delete(file);
        // The loaded cash is saved back unchanged, and the sound toggle is saved as 0.
        Assert.Contains("i\tTotalCash\t777", saved);
        Assert.Contains("i\tSoundStatus\t0", saved);
    }

    [Fact]
    public void PagesOpenAndBackReturnsThroughThePageList()
    {
        ToMenu();
        // Settings is page 1 and credits is page 10. The path then reads 0, 1, 10, and each back
        // press returns one step.
        Run("press UIHandler.OnButtonClick settings", "wait 1", "press UIHandler.OnButtonClick credits", "wait 1");
        Assert.Equal(new[] { 10 }, ActivePages());
        Assert.Equal(new[] { 0, 1, 10 }, UIHandler.Instance.UIPage_List);
        Run("press UIHandler.OnButtonClick back", "wait 1");
        Assert.Equal(new[] { 1 }, ActivePages());
        Run("press UIHandler.OnButtonClick back", "wait 1");
        Assert.Equal(new[] { 0 }, ActivePages());
        Assert.Equal(new[] { 0 }, UIHandler.Instance.UIPage_List);

        // A page opened before the title's intro replays cancels the intro; the menu keeps answering.
        Run("press UIHandler.OnButtonClick store", "wait 3", "press UIHandler.OnButtonClick back", "wait 1");
        Assert.Equal(new[] { 0 }, ActivePages());
        Assert.Contains("no active button", Output("press UIHandler.OnButtonClick credits"));

        // Forward to the title with no ads manager in the scene: the title still tweens in.
        MyAdsManager.myScript = null;
        Run("press UIHandler.OnButtonClick rate", "wait 1", "press UIHandler.OnButtonClick notrated", "wait 1");
        Assert.Equal(new[] { 0 }, ActivePages());
        Assert.Equal(Vector3.one, Page(0).transform.localScale);
    }

    [Fact]
    public void WelcomePopupOnFirstLaunchThenDiscountPopupOnTheNext()
    {
        ToMenu();
        // On the first launch only the welcome popup shows. On the next launch the discount page
        // shows instead.
        Assert.True(UIHandler.Instance.Go_WelcomePopUp.activeSelf);
        Assert.False(UIHandler.Instance.Go_DiscountPage.activeSelf);

        Relaunch();
        ToMenu();
        Assert.True(UIHandler.Instance.Go_DiscountPage.activeSelf);
        Assert.False(UIHandler.Instance.Go_WelcomePopUp.activeSelf);

        // Leaving the title page before the popup's delay cancels it.
        Relaunch();
        Run("wait 3.5", "press UIHandler.OnButtonClick welcome", "wait 5");
        // Setting ISNEED_DISC to 1 makes the next launch due for the discount page.
        PlayerPrefs.SetInt("ISNEED_DISC", 1);
        Relaunch();
        Run("wait 2.8");
        // At 2.8 seconds the intro is not finished, so the menu state is set by hand. This lets
        // the store press through before the popup's delay ends.
        StaticVariables.inMenuUIstate = eMenuUIState.Menu;
        Run("press UIHandler.OnButtonClick store", "wait 3");
        Assert.False(UIHandler.Instance.Go_DiscountPage.activeSelf);
    }

    [Fact]
    public void SoundButtonTogglesSoundAndItsSprite()
    {
        ToMenu();
        Run("press UIHandler.OnButtonClick sound");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundStatus"));
        // Turning sound off sets the global listener volume to 0 and swaps the button sprite. A
        // second press restores both.
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("SoundOff", UIHandler.Instance._soundBtn.sprite.name);
        Run("press UIHandler.OnButtonClick sound");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("SoundOn", UIHandler.Instance._soundBtn.sprite.name);
    }

    [Fact]
    public void CoinLabelsFollowThePurse()
    {
        PlayerPrefs.SetInt("TutorialDone", 100);
        ToMenu();
        // Buying wrestler 3 costs 1500 (5000 down to 3500), and the free-coins video adds 500. The
        // label is read after returning to the title.
        Assert.Equal("5000", CoinsStatus.Instance.txt.text);
        Run("press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick quick", "wait 1");
        Run("press CharSelectionHandler.PlayerSelectionNext", "press CharSelectionHandler.PlayerSelectionNext", "press CharSelectionHandler.onButtonClick buy_wrestler");
        Run("press UIHandler.OnButtonClick back", "wait 1", "press UIHandler.OnButtonClick back", "wait 6");
        Assert.Equal("3500", CoinsStatus.Instance.txt.text);
        Run("press UIHandler.OnButtonClick freecoins", "wait 1", "press UIHandler.OnButtonClick watchvideo", "press UIHandler.OnButtonClick back", "wait 6");
        Assert.Equal("4000", CoinsStatus.Instance.txt.text);
        Run("press UIHandler.OnButtonClick coins", "wait 1");
        // The coins page's own counter shows the same 4000.
        Assert.Equal("4000", Find<UpdateCoinCount>()._CoinText.text);
    }

    [Fact]
    public void PlayOpensTheTutorialUntilItIsDoneThenTheModePage()
    {
        ToMenu();
        // Without a finished tutorial, play goes through the Loading scene to the Tutorial scene.
        // With TutorialDone at 100 it opens mode page 5 instead.
        Run("press UIHandler.OnButtonClick play", "wait 0.5");
        Assert.Equal("Loading", Engine.CurrentScene);
        Run("wait 1.5");
        Assert.Equal("Tutorial", Engine.CurrentScene);

        PlayerPrefs.SetInt("TutorialDone", 100);
        Relaunch();
        ToMenu();
        Run("press UIHandler.OnButtonClick play", "wait 1");
        Assert.Equal(new[] { 5 }, ActivePages());
    }

    [Fact]
    public void SmallScriptsRunWhenDroppedIn()
    {
        // Each added script runs on its own. The fruit classes print their constructor and chop
        // lines, Benchmark03 builds twelve "@" texts, and DisableParticle turns its own object
        // off.
        string log = Output("add FruitSalad", "add Benchmark03", "add DisableParticle", "wait 0.1");
        Assert.Contains("1st Apple Constructor Called\nHello, I am a fruit.\nThe fruit has been chopped.\nHello, I am an apple.\nThe apple has been chopped.", log);
        Assert.Equal(12, Engine.SceneObjects().Count(g => g.GetComponent<TMPro.TextMeshPro>()?.text == "@"));
        Assert.False(Engine.SceneObjects().First(g => g.name == "DisableParticle").activeSelf);
    }
}

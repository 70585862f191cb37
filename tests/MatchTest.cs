using UnityEngine;
using UnityEngine.UI;

/// <summary>A match started as the menu starts it: through Loading into INGame.</summary>
public abstract class MatchTest : GameTest
{
    protected GameManager Manager => GameManager.instance;
    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static GameObject Opponent => GameObject.FindGameObjectWithTag("Opponent");
    protected static Animator PlayerAnimator => Player.GetComponent<Animator>();
    protected static Animator OpponentAnimator => Opponent.GetComponent<Animator>();

    /// <summary>Through the menu's pages: the quick page's Play, or the career page's level button.</summary>
    protected string StartMatch(string mode = "quick", int level = 1)
    {
        PlayerPrefs.SetInt("TutorialDone", 100);
        if (Engine.CurrentScene != "Loading") Relaunch();
        ToMenu();
        if (mode == "quick")
            return Output("press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick quick", "wait 1", "press UIHandler.OnButtonClick upgrade", "wait 1.2");
        PlayerPrefs.SetString("CareerPlayer", "Playerselected");
        PlayerPrefs.SetInt("LevelUnlocked", System.Math.Max(level, PlayerPrefs.GetInt("LevelUnlocked")));
        return Output("press UIHandler.OnButtonClick play", "wait 1", "press UIHandler.OnButtonClick carrer", "wait 1", "press UIHandler.OnButtonClick ls", "wait 1", "press LevelSelectionHandler.OnLevelButtonClick " + level, "wait 1.2");
    }

    protected void Input(string button) => Run("press PlayerController.OnButtonInput " + button);

    /// <summary>Runs frames until the condition holds, at most 10 s.</summary>
    protected static void WaitUntil(System.Func<bool> condition)
    {
        for (int i = 0; i < 300 && !condition(); i++) Engine.Step(Host.FrameTime);
    }

    /// <summary>Waits for the pin pointer to be inside (or outside) the green region, then taps.</summary>
    protected void Tap(bool inRegion = true)
    {
        RectTransform region = Manager.mImg_tapRegion.rectTransform, pointer = Manager.mImg_pinPointer.rectTransform;
        WaitUntil(() => System.Math.Abs(pointer.anchoredPosition.x - region.anchoredPosition.x) <= region.sizeDelta.x / 2 == inRegion);
        Input("tap");
    }

    /// <summary>The direction the swipe prompt asks for.</summary>
    protected static string Direction => Find<SpecialMovesHandler>().mtext_swipeDirection.text.Split(' ')[1].ToLower();

    protected void PinDownedOpponent()
    {
        Run("state Opponent LayOnFloor");
        Input("pin");
    }

    protected void WinByPin()
    {
        PinDownedOpponent();
        Tap();
        Tap();
        Tap();
        Run("wait 2.1");
    }

    protected static float Fill(Image bar) => bar.fillAmount;
}

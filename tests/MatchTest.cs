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

    protected void StartMatch(string mode = "quick", int level = 1)
    {
        PlayerPrefs.SetInt("TutorialDone", 100);
        PlayerPrefs.SetString("GameMode", mode);
        PlayerPrefs.SetInt("CurrentLevel", level);
        if (Engine.CurrentScene != "Loading") Relaunch();
        ToMenu();
        Run("press UIHandler.OnButtonClick ingame", "wait 1.2");
    }

    protected void Input(string button) => Run("press PlayerController.OnButtonInput " + button);

    /// <summary>Waits for the pin pointer to be inside (or outside) the green region, then taps.</summary>
    protected void Tap(bool inRegion = true)
    {
        RectTransform region = Manager.mImg_tapRegion.rectTransform, pointer = Manager.mImg_pinPointer.rectTransform;
        for (int i = 0; i < 200; i++)
        {
            float x = pointer.anchoredPosition.x, half = region.sizeDelta.x / 2;
            if ((x >= region.anchoredPosition.x - half && x <= region.anchoredPosition.x + half) == inRegion) break;
            Engine.Step(Host.FrameTime);
        }
        Input("tap");
    }

    protected static float Fill(Image bar) => bar.fillAmount;
}

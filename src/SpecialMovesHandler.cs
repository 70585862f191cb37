using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// The swipe prompt of the player's grapple. A swipe in the shown direction within the time does
/// the finisher when the finisher bar is full, else a signature; a wrong or late swipe cancels.
/// </summary>
public class SpecialMovesHandler : MonoBehaviour
{
    public static SpecialMovesHandler instance;

    public GameObject mg_swipePanel;
    public Text mtext_swipeDirection;
    public Image mImg_swipeTimer;
    public float mf_swipeTime = 2f;

    static readonly string[] array_directions = { "up", "down", "left", "right" };

    AnimationController script_playerAnimController;
    string ms_direction;
    Coroutine _swipeCall;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        script_playerAnimController = GameObject.FindGameObjectWithTag("Player").GetComponent<AnimationController>();
        mg_swipePanel.SetActive(false);
    }

    public void StartCombo()
    {
        ms_direction = array_directions[Random.Range(0, array_directions.Length)];
        mtext_swipeDirection.text = "SWIPE " + ms_direction.ToUpper();
        mg_swipePanel.SetActive(true);
        // In the tutorial the swipe lesson is read first; the timer waits while time is stopped.
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) == 7)
        {
            TutorialManager.Instance.ShowTutorial(8);
        }
        _swipeCall = StartCoroutine(SwipeTimer(mf_swipeTime));
    }

    IEnumerator SwipeTimer(float _time)
    {
        for (float _left = _time; _left > 0; _left -= Time.deltaTime)
        {
            mImg_swipeTimer.fillAmount = _left / _time;
            yield return null;
        }
        _swipeCall = null;
        Cancel();
    }

    /// <summary>
    /// The player's swipe: up, down, left or right.
    /// </summary>
    public void OnButtonInput(string _input)
    {
        if (_swipeCall == null)
        {
            return;
        }
        StopCoroutine(_swipeCall);
        _swipeCall = null;
        if (_input.ToLower() != ms_direction)
        {
            Cancel();
            return;
        }
        mg_swipePanel.SetActive(false);
        if (StaticVariables.sv_bfinisherAvailable)
        {
            script_playerAnimController.Finisher();
        }
        else
        {
            script_playerAnimController.Signature();
        }
    }

    void Cancel()
    {
        mg_swipePanel.SetActive(false);
        script_playerAnimController.SpecialCancelled();
        StaticVariables.playerActionState = eCharacterActionState.Idle;
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) > 12)
        {
            GameObject.FindGameObjectWithTag("Opponent").SendMessage("StartAttackCoroutine");
        }
    }
}

/*
 * Runs the timed counter window while the opponent grapples. CounterTimer starts one ShowCounter
 * coroutine, which shows the counter button after a delay and hides it after a second delay. If
 * the player has not entered Counter by then, the opponent performs a finisher or signature move.
 * Tutorial step 6 replaces the random hide delay with fixed long or short windows and restarts the
 * AI grapple.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CounterTickerHandler : MonoBehaviour
{
    public static CounterTickerHandler instance;
    /// <summary>
    /// Non-null only while a ShowCounter run is pending, which blocks CounterTimer from starting a
    /// second one.
    /// </summary>
    private Coroutine _counterCall;

    private OpponentController script_opponentController;
    private PlayerController script_playerController;
    private OpponentBehaviour script_opponentBehaviour;

    private void OnEnable()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnDisable()
    {
        if (instance != null)
        {
            instance = null;
        }
    }

    void Start()
    {
        script_playerController = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<PlayerController>();
        script_opponentController = GameObject.FindGameObjectWithTag("Opponent").gameObject.GetComponent<OpponentController>();
        script_opponentBehaviour = GameObject.FindGameObjectWithTag("Opponent").gameObject.GetComponent<OpponentBehaviour>();
    }

    void Update()
    {

    }

    /// <summary>
    /// Random.Range(0, 3) is the integer overload, so the show delay is 0, 1 or 2 seconds. In
    /// tutorial step 6 a CounterSuccess region gives a 30 s window to tap, while CounterFail gives
    /// 0.05 s.
    /// </summary>
    public void CounterTimer()
    {
        if(_counterCall == null && StaticVariables.opponentActionState == eCharacterActionState.Grapple)
        {
            if(PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) == 6 && TutorialManager.Instance._touchRegion == ScreenTouchRegion.CounterSuccess)
            {
                Debug.Log("SUCCEED COUNTER");
                _counterCall = StartCoroutine(ShowCounter(Random.Range(0, 3), 30));
            }
            else if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) == 6 && TutorialManager.Instance._touchRegion == ScreenTouchRegion.CounterFail)
            {
                Debug.Log("FAIL COUNTER");
                _counterCall = StartCoroutine(ShowCounter(Random.Range(0, 3), 0.05f));
            }
            else
            {
                _counterCall = StartCoroutine(ShowCounter(Random.Range(0, 3), Random.Range(0.5f, 1.25f)));
            }
        }
    }

    /// <summary>
    /// _counterCall is cleared before the outcome check, so StopCounter called from here skips
    /// StopCoroutine.
    /// </summary>
    IEnumerator ShowCounter(float _showDelay, float _hideDelay)
    {
        yield return new WaitForSeconds(_showDelay);
        GameManager.instance.ActivateCounterBtn();
        yield return new WaitForSeconds(_hideDelay);
        GameManager.instance.DeactivateCounterBtn();
        _counterCall = null;

        Debug.Log("CounterFailed Check: playerActionState: " + StaticVariables.playerActionState);

        if (StaticVariables.playerActionState != eCharacterActionState.Counter)
        {
            Debug.Log("CounterFailed");

            // The opponent must still be grappling when the window closes; otherwise a missed
            // counter has no effect.
            if (StaticVariables.opponentActionState == eCharacterActionState.Grapple)
            {
                script_opponentBehaviour.StopAiAttacks();

                if (StaticVariables.sv_boppFinisherAvailable)
                {
                    script_opponentController.Finisher();
                }
                else
                {
                    script_opponentController.Signature();
                }

                if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) == 6 && TutorialManager.Instance._touchRegion == ScreenTouchRegion.CounterSuccess)
                {
                    StartCoroutine(TutorialManager.Instance.AIGrapplePlayer(1f));
                }
            }
        }
        else
        {
            Debug.Log("Stopped Counter");
            StopCounter();
        }
    }

    /// <summary>
    /// In tutorial step 6 this switches the touch region to CounterFail and starts another AI
    /// grapple after 3 s, so the next window is the short failing one.
    /// </summary>
    public void StopCounter()
    {
        if(_counterCall != null)
        {
            StopCoroutine(_counterCall);
            _counterCall = null;
        }

        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) == 6)
        {
            TutorialManager.Instance._touchRegion = ScreenTouchRegion.CounterFail;
            StartCoroutine(TutorialManager.Instance.AIGrapplePlayer(3f));
        }
    }
}

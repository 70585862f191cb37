using UnityEngine;
using System.Collections;

/// <summary>
/// The opponent's AI: attacks at random, more often and with more grapples as AI_Difficulty (0 to
/// 1) rises, and pins the player when the player is down.
/// </summary>
public class OpponentBehaviour : MonoBehaviour
{
    public float AI_Difficulty;
    public float mf_slowestAttackDelay = 3f;
    public float mf_fastestAttackDelay = 1f;
    public float mf_pinDelay = 1f;

    AnimationController script_animController;
    AnimationCalls script_animCalls;
    OpponentController script_opponentController;
    Coroutine _attackCall;
    bool mb_isPinning;

    void Start()
    {
        script_animController = GetComponent<AnimationController>();
        script_animCalls = GetComponent<AnimationCalls>();
        script_opponentController = GetComponent<OpponentController>();
        // A first tutorial holds the attacks by its Tutorial state (CanAttack); a resumed one fights.
        StartAttackCoroutine();
    }

    void Update()
    {
        if (!mb_isPinning && script_animCalls.IsOpponentDown() && IsFree() && StaticVariables.playerActionState != eCharacterActionState.Winner)
        {
            mb_isPinning = true;
            StartCoroutine(PinPlayer(mf_pinDelay));
        }
    }

    bool IsFree()
    {
        switch (StaticVariables.opponentActionState)
        {
            case eCharacterActionState.Idle:
            case eCharacterActionState.Walk:
            case eCharacterActionState.Punch:
            case eCharacterActionState.Kick:
            case eCharacterActionState.Hurt:
            case eCharacterActionState.Signature:
            case eCharacterActionState.Finisher:
            case eCharacterActionState.CornerJump:
                return true;
        }
        return false;
    }

    // Sent by AnimationCalls once a special move is over.
    public void StartAttackCoroutine()
    {
        if (_attackCall == null)
        {
            _attackCall = StartCoroutine(AttackLoop());
        }
    }

    public void StopAiAttacks()
    {
        if (_attackCall != null)
        {
            StopCoroutine(_attackCall);
            _attackCall = null;
        }
    }

    IEnumerator AttackLoop()
    {
        while (true)
        {
            float _fastest = Mathf.Lerp(mf_slowestAttackDelay, mf_fastestAttackDelay, AI_Difficulty);
            yield return new WaitForSeconds(Random.Range(_fastest, mf_slowestAttackDelay));
            if (!CanAttack())
            {
                continue;
            }
            float _pick = Random.Range(0f, 1f);
            if (_pick < 0.15f + 0.35f * AI_Difficulty && script_opponentController.StaminaValue() >= 15f)
            {
                Debug.Log("AI ATTACK: Grapple");
                Grapple();
            }
            else if (_pick < 0.6f && script_opponentController.StaminaValue() >= 2.5f)
            {
                Debug.Log("AI ATTACK: Punch");
                script_animController.Punch();
            }
            else if (script_opponentController.StaminaValue() >= 8f)
            {
                Debug.Log("AI ATTACK: Kick");
                script_animController.Kick();
            }
        }
    }

    bool CanAttack()
    {
        if (StaticVariables.inGameUIstate != eInGameUIState.Gameplay || !IsFree())
        {
            return false;
        }
        switch (StaticVariables.playerActionState)
        {
            case eCharacterActionState.Idle:
            case eCharacterActionState.Walk:
            case eCharacterActionState.Punch:
            case eCharacterActionState.Kick:
            case eCharacterActionState.Hurt:
                return true;
        }
        return false;
    }

    public void Grapple()
    {
        // The tutorial's counter lesson is read before the grapple goes on.
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) == 5)
        {
            TutorialManager.Instance.ShowTutorial(6);
        }
        script_animController.Grapple();
    }

    IEnumerator PinPlayer(float _delay)
    {
        StopAiAttacks();
        yield return new WaitForSeconds(_delay);
        if (!script_animCalls.IsOpponentDown() || !IsFree())
        {
            mb_isPinning = false;
            yield break;
        }
        // In the tutorial the lesson on being pinned comes first.
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) == 6)
        {
            TutorialManager.Instance.ShowTutorial(7);
        }
        // A pending get-up's DelayInAIAttack would set this wrestler back to Idle and restart its
        // attacks during the pin.
        script_animCalls.CancelInvoke("DelayInAIAttack");
        script_animController.PinAnimation();
        GameManager.instance.CallBackRef(PinChallengeResult);
        if (StaticVariables.playerActionState == eCharacterActionState.KnockOut || StaticVariables.sv_bisPlayerKnockedOut)
        {
            GameManager.instance.mi_pinCount = 0;
            StartCoroutine(GameManager.instance.CountDownToWin(1f));
        }
        else
        {
            StaticVariables.playerActionState = eCharacterActionState.Pinned;
            GameManager.instance.ActivatePinChallenge();
        }
    }

    /// <summary>
    /// Result of the opponent's pin, as the player sees it: true when the player escaped. A won pin
    /// ends the opponent's pinning for the match.
    /// </summary>
    public void PinChallengeResult(bool _isSuccess)
    {
        mb_isPinning = !_isSuccess;
        CameraHandler.Instance.ChangeCameraToDefault();
        if (_isSuccess)
        {
            StartCoroutine(GameManager.instance.RemovePinCountDelay(1f));
            script_animController.PinEventFail();
        }
        else
        {
            script_animController.PinEventSuccess();
        }
    }
}

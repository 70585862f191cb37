using UnityEngine;
using System.Collections;

/// <summary>
/// The user's wrestler: its stats and bars, the player's fight buttons, and the pins it makes. The
/// stored health, stamina and power are its maxima.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float mf_punchStamina = 2.5f;
    public float mf_kickStamina = 8f;
    public float mf_grappleStamina = 15f;
    public float mf_lowStaminaDisplayTime = 1.5f;
    // How long the corner jump stays offered once the opponent is down.
    public float mf_jumpWindow = 2f;

    WrestlerStats stats;
    AnimationController script_animController;
    AnimationCalls script_animCalls;
    OpponentBehaviour script_opponentBehaviour;

    bool mb_isPinning;
    bool mb_jumpOffered;
    ScreenTouchRegion _lastTutorialRegion;

    void Start()
    {
        script_animController = GetComponent<AnimationController>();
        script_animCalls = GetComponent<AnimationCalls>();
        script_animController.SetCharacterType(eCharacterType.Player);
        script_animCalls.CheckCharacterType(eCharacterType.Player);
        script_opponentBehaviour = GameObject.FindGameObjectWithTag("Opponent").GetComponent<OpponentBehaviour>();

        stats = new WrestlerStats(PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentPower), PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentStamina), PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentHealth));
        StaticVariables.playerActionState = eCharacterActionState.Idle;
        StaticVariables.sv_bisPlayerKnockedOut = false;
        StaticVariables.sv_bfinisherAvailable = false;
        StaticVariables.sv_ipowerMultiplier = 1;
        StaticVariables.sv_fstaminaRegenerationValue = 2.0f;
    }

    void Update()
    {
        if (StaticVariables.playerActionState != eCharacterActionState.KnockOut)
        {
            ChangeStamina(StaticVariables.sv_fstaminaRegenerationValue * Time.deltaTime);
        }
        CameraHandler.Instance.PlayerIsDown(script_animController.IsLayDownState());

        // While the opponent lies down the pin button shows, and the corner jump is offered once
        // for a short while when stamina is above half.
        bool _opponentDown = script_animCalls.IsOpponentDown();
        if (_opponentDown && !mb_isPinning && IsFree())
        {
            GameManager.instance.ActivatePinButton();
            if (!mb_jumpOffered && stats.CurrentStamina > stats.MaxStamina / 2f)
            {
                mb_jumpOffered = true;
                GameManager.instance.ActivateJumpButton();
                StartCoroutine(CloseJumpOffer(mf_jumpWindow));
            }
        }
        else
        {
            GameManager.instance.DeactivatePinButton();
            if (!_opponentDown)
            {
                mb_jumpOffered = false;
            }
        }
    }

    IEnumerator CloseJumpOffer(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        GameManager.instance.DeactivateJumpButton();
    }

    bool IsFree()
    {
        switch (StaticVariables.playerActionState)
        {
            case eCharacterActionState.Grapple:
            case eCharacterActionState.Counter:
            case eCharacterActionState.CornerJump:
            case eCharacterActionState.KnockOut:
            case eCharacterActionState.Pinned:
            case eCharacterActionState.Winner:
            case eCharacterActionState.None:
                return false;
        }
        return StaticVariables.opponentActionState != eCharacterActionState.Winner
            && StaticVariables.opponentActionState != eCharacterActionState.Grapple
            && (StaticVariables.inGameUIstate == eInGameUIState.Gameplay || StaticVariables.inGameUIstate == eInGameUIState.Tutorial);
    }

    /// <summary>
    /// The player's fight buttons: punch, kick, grapple, counter, pin, cornerjump, and tap for the
    /// pin bar.
    /// </summary>
    public void OnButtonInput(string _input)
    {
        switch (_input.ToLower())
        {
            case "punch":
                Attack(mf_punchStamina, ScreenTouchRegion.PunchRegion);
                break;
            case "kick":
                Attack(mf_kickStamina, ScreenTouchRegion.KickRegion);
                break;
            case "grapple":
                if (!IsFree())
                {
                    return;
                }
                if (stats.CurrentStamina < mf_grappleStamina)
                {
                    StartCoroutine(GameManager.instance.LowStaminaDisplay(mf_lowStaminaDisplayTime));
                    return;
                }
                script_opponentBehaviour.StopAiAttacks();
                script_animController.Grapple();
                break;
            case "counter":
                GameManager.instance.DeactivateCounterBtn();
                script_animController.Counter();
                CounterTickerHandler.instance.StopCounter();
                break;
            case "pin":
                PinOpponent();
                break;
            case "cornerjump":
                GameManager.instance.DeactivateJumpButton();
                script_animController.CornerJumpExecute();
                break;
            case "tap":
                // The pinned side's callback takes the result: the opponent's when the player is
                // pinned, this one when the player pins.
                if (StaticVariables.playerActionState == eCharacterActionState.Pinned)
                {
                    GameManager.instance.InputStopPin(script_opponentBehaviour.PinChallengeResult);
                }
                else
                {
                    GameManager.instance.InputStopPin(PinChallengeResult);
                }
                break;
        }
    }

    void Attack(float _staminaCost, ScreenTouchRegion _tutorialRegion)
    {
        if (!IsFree() || StaticVariables.sv_bisPunchKick)
        {
            return;
        }
        if (stats.CurrentStamina < _staminaCost)
        {
            StartCoroutine(GameManager.instance.LowStaminaDisplay(mf_lowStaminaDisplayTime));
            return;
        }
        if (_tutorialRegion == ScreenTouchRegion.PunchRegion)
        {
            script_animController.Punch();
        }
        else
        {
            script_animController.Kick();
        }

        // The tutorial's punch and kick prompts move on a second after the asked-for attack.
        if (TutorialManager.Instance && TutorialManager.Instance._touchRegion == _tutorialRegion && _lastTutorialRegion != _tutorialRegion
            && PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) < 2)
        {
            _lastTutorialRegion = _tutorialRegion;
            StartCoroutine(TutorialManager.Instance.DelayAfterKick(1f));
        }
    }

    void PinOpponent()
    {
        // In the tutorial the last lesson is shown when the player goes for the pin after the jump.
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) == 9)
        {
            TutorialManager.Instance.ShowTutorial(10);
        }
        mb_isPinning = true;
        // A pending get-up's DelayInAIAttack would set the pinned opponent back to Idle.
        script_animCalls.CancelInvoke("DelayInAIAttack");
        GameManager.instance.DeactivatePinButton();
        GameManager.instance.DeactivateJumpButton();
        script_opponentBehaviour.StopAiAttacks();
        script_animController.PinAnimation();
        GameManager.instance.CallBackRef(PinChallengeResult);
        if (StaticVariables.opponentActionState == eCharacterActionState.KnockOut || StaticVariables.sv_bisAiKnockedOut)
        {
            GameManager.instance.mi_pinCount = 0;
            StartCoroutine(GameManager.instance.CountDownToWin(1f));
        }
        else
        {
            StaticVariables.opponentActionState = eCharacterActionState.Pinned;
            GameManager.instance.ActivatePinChallenge();
        }
    }

    /// <summary>
    /// Result of the player's pin. The tutorial's scripted pin of stage 8 (stage 9 by now) is kicked
    /// out even when won, as is every lost one.
    /// </summary>
    public void PinChallengeResult(bool _isSuccess)
    {
        mb_isPinning = false;
        mb_jumpOffered = false;
        CameraHandler.Instance.ChangeCameraToDefault();
        if (_isSuccess && PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) != 9)
        {
            script_animController.PinEventSuccess();
        }
        else
        {
            StartCoroutine(GameManager.instance.RemovePinCountDelay(1f));
            script_animController.PinEventFail();
        }
    }

    void ChangeStamina(float _value)
    {
        GameManager.instance.SetPlayerStaminaBar(stats.ChangeStamina(_value));
    }

    // Sent by AnimationController and AnimationCalls.
    void StaminaReduction(float _value)
    {
        ChangeStamina(_value);
    }

    // Sent by the opponent's AnimationCalls when a hit lands.
    void Damage(float _damage)
    {
        if (StaticVariables.sv_bisPlayerKnockedOut)
        {
            return;
        }
        GameManager.instance.SetPlayerHealthBar(stats.ChangeHealth(_damage));
        if (stats.CurrentHealth <= 0)
        {
            StaticVariables.sv_bisPlayerKnockedOut = true;
            StaticVariables.playerActionState = eCharacterActionState.KnockOut;
            script_animController.Dead();
        }
    }

    public float PlayerMaxPowerValue() { return stats.MaxPower; }
    public float PlayerMaxStaminavalue() { return stats.MaxStamina; }
    public float PlayerMaxHealthvalue() { return stats.MaxHealth; }
    public float StaminaValue() { return stats.CurrentStamina; }
    public float HealthValue() { return stats.CurrentHealth; }

    public void HealthBoosterUsed()
    {
        stats.CurrentHealth = stats.MaxHealth;
        GameManager.instance.RevivePlayerHealthBar(1f);
    }

    /// <summary>
    /// After the resume video: the opponent's pin fails, and the player is back on full health.
    /// </summary>
    public void RevivePlayer()
    {
        script_opponentBehaviour.PinChallengeResult(true);
        StaticVariables.sv_bisPlayerKnockedOut = false;
        StaticVariables.playerActionState = eCharacterActionState.Idle;
        HealthBoosterUsed();
    }
}

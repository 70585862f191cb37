/*
 * Holds the opponent's power, stamina and health in a WrestlerStats built in Start from the
 * inspector maxima, and mirrors each change onto GameManager's opponent bars. Update regenerates
 * stamina every frame except during a knockout. Damage lowers health; once health reaches zero it
 * marks the knockout in StaticVariables, stops the AI's attacks and plays the death animation.
 * Start also resets the shared opponent flags for the new match.
 */
using UnityEngine;

/// <summary>
/// The opponent wrestler: its stats and bars. The inspector values are its maxima.
/// </summary>
public class OpponentController : MonoBehaviour
{
    public float mf_maxPower = 20f;
    public float mf_maxStamina = 60f;
    public float mf_maxHealth = 100f;
    public float mf_staminaRegeneration = 2.0f;

    WrestlerStats stats;
    AnimationController script_animController;

    void Start()
    {
        script_animController = GetComponent<AnimationController>();
        script_animController.SetCharacterType(eCharacterType.Opponent);
        GetComponent<AnimationCalls>().CheckCharacterType(eCharacterType.Opponent);
        stats = new WrestlerStats(mf_maxPower, mf_maxStamina, mf_maxHealth);
        StaticVariables.opponentActionState = eCharacterActionState.Idle;
        StaticVariables.sv_bisAiKnockedOut = false;
        StaticVariables.sv_boppFinisherAvailable = false;
    }

    void Update()
    {
        if (StaticVariables.opponentActionState != eCharacterActionState.KnockOut)
        {
            // The rate is per second: at 2.0 and 30 frames per second, each frame adds about
            // 0.067.
            ChangeStamina(mf_staminaRegeneration * Time.deltaTime);
        }
    }

    void ChangeStamina(float _value)
    {
        GameManager.instance.SetOpponentStaminaBar(stats.ChangeStamina(_value));
    }

    // Sent by AnimationController and AnimationCalls.
    void StaminaReduction(float _value)
    {
        ChangeStamina(_value);
    }

    // Sent by the player's AnimationCalls when a hit lands.
    void Damage(float _damage)
    {
        // Hits after the knockout are ignored, so the knockout sequence runs only once.
        if (StaticVariables.sv_bisAiKnockedOut)
        {
            return;
        }
        GameManager.instance.SetOpponentHealthBar(stats.ChangeHealth(_damage));
        if (stats.CurrentHealth <= 0)
        {
            StaticVariables.sv_bisAiKnockedOut = true;
            StaticVariables.opponentActionState = eCharacterActionState.KnockOut;
            GetComponent<OpponentBehaviour>().StopAiAttacks();
            script_animController.Dead();
        }
    }

    public float OpponentMaxPowervalue() { return stats.MaxPower; }
    public float StaminaValue() { return stats.CurrentStamina; }

    public void Finisher()
    {
        script_animController.Finisher();
    }

    public void Signature()
    {
        script_animController.Signature();
    }

    /// <summary>
    /// The opponent's pin on the knocked-out player failed and the player revived.
    /// </summary>
    public void PinChallengeFailed()
    {
        // Only the action state changes; health and stamina keep their values.
        StaticVariables.opponentActionState = eCharacterActionState.Idle;
    }
}

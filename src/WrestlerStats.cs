using UnityEngine;

/// <summary>
/// A wrestler's stats for one match, with the given values as maxima and every current value
/// starting full.
/// </summary>
public class WrestlerStats : CharacterStats
{
    public WrestlerStats(float _maxPower, float _maxStamina, float _maxHealth)
    {
        InitialStatsSetter(_maxPower, _maxStamina, _maxHealth);
    }

    /// <summary>
    /// Changes the stamina by _value, kept between 0 and the max; returns the change as a share of
    /// the max, the amount its bar moves.
    /// </summary>
    public float ChangeStamina(float _value)
    {
        float _before = CurrentStamina;
        CurrentStamina = Mathf.Clamp(_before + _value, 0, maxStamina);
        return (CurrentStamina - _before) / maxStamina;
    }

    public float ChangeHealth(float _value)
    {
        float _before = CurrentHealth;
        CurrentHealth = Mathf.Clamp(_before + _value, 0, maxHealth);
        return (CurrentHealth - _before) / maxHealth;
    }

    public float MaxPower { get { return maxPower; } }
    public float MaxStamina { get { return maxStamina; } }
    public float MaxHealth { get { return maxHealth; } }
}

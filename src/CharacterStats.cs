/*
 * Base stat holder for a fighter: subclasses call InitialStatsSetter once to record maxima and
 * fill each current value to its max. The public setters store any value with no clamping to the
 * maxima.
 */
using UnityEngine;

public class CharacterStats
{
    protected float maxPower;
    protected float maxStamina;
    protected float maxHealth;

    private float currentPower;
    private float currentStamina;
    private float currentHealth;

    public float CurrentHealth
    {
        get { return currentHealth; }
        set { currentHealth = value; }
    }

    public float CurrentStamina
    {
        get { return currentStamina; }
        set { currentStamina = value; }
    }

    public float CurrentPower
    {
        get { return currentPower; }
        set { currentPower = value; }
    }

    /// <summary>
    /// Sets the maxima first so the current values copy the new limits.
    /// </summary>
    protected void InitialStatsSetter(float _maxPower, float _maxStamina, float _maxHealth)
    {
        maxStamina = _maxStamina;
        maxPower = _maxPower;
        maxHealth = _maxHealth;
        CurrentHealth = maxHealth;
        CurrentPower = maxPower;
        CurrentStamina = maxStamina;
    }
}

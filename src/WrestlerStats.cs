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

    public float MaxPower { get { return maxPower; } }
    public float MaxStamina { get { return maxStamina; } }
    public float MaxHealth { get { return maxHealth; } }
}

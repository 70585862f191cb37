using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float PlayerMaxPowerValue() { return 0; }
    public float PlayerMaxStaminavalue() { return 0; }
    public float PlayerMaxHealthvalue() { return 0; }
    public float StaminaValue() { return 0; }
    public float HealthValue() { return 0; }
    public void HealthBoosterUsed() { }
    public void RevivePlayer() { }
}

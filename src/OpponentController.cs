using UnityEngine;

public class OpponentController : MonoBehaviour
{
    public float OpponentMaxPowervalue() { return 0; }
    public void Finisher() { }
    public void Signature() { }
    public void PinChallengeFailed() { }
}

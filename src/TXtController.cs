using UnityEngine;

public class TXtController : MonoBehaviour
{
    public static TXtController Instance;
    public void SpecialMoveTextDisplay(int _actionState) { }
    public void WinTextShow() { }
    public void loseTextShow() { }
}

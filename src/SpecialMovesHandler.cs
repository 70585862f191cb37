using UnityEngine;

public class SpecialMovesHandler : MonoBehaviour
{
    public static SpecialMovesHandler instance;
    public void StartCombo() { }
}

using UnityEngine;

public class OpponentBehaviour : MonoBehaviour
{
    public float AI_Difficulty;
    public void Grapple() { }
    public void StopAiAttacks() { }
}

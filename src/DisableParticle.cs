/*
 * Deactivates its object Delay seconds after each enable.
 */
using UnityEngine;

public class DisableParticle : MonoBehaviour
{
    public float Delay;



    private void OnEnable()
    {
        Invoke("Disable_Particle", Delay);
    }


    void Disable_Particle()
    {
        gameObject.SetActive(false);
    }
}

using UnityEngine;

public class NavmeshHandler : MonoBehaviour
{
    public void SetDefaultPosition() { }
    public void DisableNavmeshAgent() { }
}

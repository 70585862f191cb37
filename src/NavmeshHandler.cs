using UnityEngine;

/// <summary>
/// Keeps the wrestler's place in the ring. SetDefaultPosition puts it back where the match started
/// it; DisableNavmeshAgent stops the agent so a special move's tween can place it.
/// </summary>
public class NavmeshHandler : MonoBehaviour
{
    public bool mb_isAgentEnabled = true;

    Vector3 mv_defaultPosition;
    Quaternion mq_defaultRotation;

    void Start()
    {
        mv_defaultPosition = transform.position;
        mq_defaultRotation = transform.rotation;
    }

    public void SetDefaultPosition()
    {
        transform.position = mv_defaultPosition;
        transform.rotation = mq_defaultRotation;
        mb_isAgentEnabled = true;
    }

    public void DisableNavmeshAgent()
    {
        mb_isAgentEnabled = false;
    }
}

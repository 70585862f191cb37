using UnityEngine;
using System.Collections;

/// <summary>
/// Pops a popup in from zero scale. Callers run OnEntryAnimation with StartCoroutine.
/// </summary>
public class InGamePopUpAnimation : MonoBehaviour
{
    public IEnumerator OnEntryAnimation(float delaytime = 0.0f)
    {
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(delaytime);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.35f, "easetype", iTween.EaseType.easeOutElastic));
    }
}

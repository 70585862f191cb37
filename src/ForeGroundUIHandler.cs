/*
 * Fades and scales the character panel's CanvasGroup in or out as coroutines, which callers must
 * start with StartCoroutine. Each direction waits, stops any running tweens on both objects, then
 * drives Alpha through an iTween value tween on this object while scaling the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForeGroundUIHandler : MonoBehaviour
{
    public static ForeGroundUIHandler instance;
    /// <summary>
    /// Lazily found singleton, set on first access if it is still empty.
    /// </summary>
    public static ForeGroundUIHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ForeGroundUIHandler>();
            }
            return instance;
        }
    }

    public CanvasGroup mcanvasGroup_charPanel;

    void Start()
    {

    }

    /// <summary>
    /// The fade-in runs from 0 to 1 over 0.75 s, and the elastic ease makes the scale overshoot
    /// before settling at one.
    /// </summary>
    public IEnumerator QuickModeForeGround_In(float _delay)
    {
        Debug.Log("FOREGROUND UI IN");
        yield return new WaitForSeconds(_delay);
        if (gameObject.GetComponent<iTween>())
        {
            iTween.Stop(gameObject);
        }
        if (mcanvasGroup_charPanel.GetComponent<iTween>())
        {
            iTween.Stop(mcanvasGroup_charPanel.gameObject);
        }
        iTween.ValueTo(gameObject, iTween.Hash("From", 0, "To", 1, "Time", 0.75, "OnUpdate", "Alpha", "islocal", true));
        iTween.ScaleTo(mcanvasGroup_charPanel.gameObject, iTween.Hash("Scale", Vector3.one, "Time", 1, "Easetype", iTween.EaseType.easeOutElastic));
    }

    /// <summary>
    /// Fades out over 0.25 s; the scale still targets one, so only the alpha hides the panel.
    /// </summary>
    public IEnumerator QuickModeForeGround_Out(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        if (gameObject.GetComponent<iTween>())
        {
            iTween.Stop(gameObject);
        }
        if (mcanvasGroup_charPanel.GetComponent<iTween>())
        {
            iTween.Stop(mcanvasGroup_charPanel.gameObject);
        }
        iTween.ValueTo(gameObject, iTween.Hash("From", 1, "To", 0, "Time", 0.25, "OnUpdate", "Alpha", "islocal", true));
        iTween.ScaleTo(mcanvasGroup_charPanel.gameObject, iTween.Hash("Scale", Vector3.one, "Time", 0.25, "Easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Reached by iTween by name through OnUpdate, so it is called even though it is private.
    /// </summary>
    private void Alpha(float _value)
    {
        mcanvasGroup_charPanel.alpha = _value;
    }
}

using UnityEngine;

/// <summary>
/// Sits on each menu page. PageID is the page's index in UIHandler.UI_Pages.
/// </summary>
public class PageAnimHandler : MonoBehaviour
{
    public int PageID;
    public float mf_tweenTime = 0.3f;

    /// <summary>
    /// The page tweening in becomes UIHandler's current page, the one Back leaves. A page reached
    /// forward is pushed on the Back list; one reached by Back is not, since Back already removed
    /// the page it left.
    /// </summary>
    public void Call_TweenIn()
    {
        UIHandler.CurrPage_Id = PageID;
        if (UIHandler.Instance.Backpressed)
        {
            UIHandler.Instance.Backpressed = false;
        }
        else
        {
            UIHandler.Instance.UIPage_List.Add(PageID);
        }
        // A tween-out left from the last time the page was hidden is stopped first.
        if (gameObject.GetComponent<iTween>())
        {
            iTween.Stop(gameObject);
        }
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("Scale", Vector3.one, "Time", mf_tweenTime, "easetype", iTween.EaseType.easeOutExpo));
    }

    public void Call_TweenOut()
    {
        if (gameObject.GetComponent<iTween>())
        {
            iTween.Stop(gameObject);
        }
        iTween.ScaleTo(gameObject, iTween.Hash("Scale", Vector3.zero, "Time", mf_tweenTime, "easetype", iTween.EaseType.easeOutExpo));
    }
}

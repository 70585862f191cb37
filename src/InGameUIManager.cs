using UnityEngine;

public class InGameUIManager : MonoBehaviour
{
    public static InGameUIManager Instance;
    public void ShowLevelCompletePage() { }
    public void ShowLevelFailPage() { }
    public void ShowResumeVideoPage() { }
    public void ResumeVideoWatched() { }
    public void On2XRewardsSuccess() { }
    public void ShowRatePage() { }
    public void ShowSharePage() { }
}

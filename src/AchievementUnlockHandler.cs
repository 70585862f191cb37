/*
 * Forwards achievement unlocks to MyAdsManager. Each public method passes its fixed id to Submit,
 * which drops it when MyAdsManager.myScript is absent. Awake publishes the instance through
 * myScript, so callers reach whichever handler woke last.
 */
using UnityEngine;

/// <summary>
/// Each method submits its achievement; the number in the name is the achievement id.
/// </summary>
public class AchievementUnlockHandler : MonoBehaviour
{
    public static AchievementUnlockHandler myScript;

    void Awake()
    {
        myScript = this;
    }

    public void PassTheTutorial_One() { Submit(1); }
    public void PerformFirstFinisher_Three() { Submit(3); }
    public void PerformTenFinisher_Four() { Submit(4); }
    public void UnlockAnyFiveWrestlers_Five() { Submit(5); }
    public void UnlockAllWrestler_Seven() { Submit(7); }
    public void UsePowerBoosterTen_Eight() { Submit(8); }
    public void UseStaminaBoosterFifteen_Nine() { Submit(9); }
    public void UseHealthBoosterFifteen_Ten() { Submit(10); }

    void Submit(int _id)
    {
        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.AchievementSubmit(_id);
        }
    }
}

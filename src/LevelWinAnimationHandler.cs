/*
 * Runs the level-complete screen as a coroutine. It hides and resets the panels and buttons, then
 * slides the two headline panels in and pops the rewards panel. It counts the reward label up from
 * zero, adds the reward to the saved total cash and pushes that total through MyAdsManager, then
 * pops the buttons in turn. The reward amount is kept in rewardVal, and On2XRewardsClick reads it.
 * If the button is clicked before the coroutine sets the amount, it uses the initial 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelWinAnimationHandler : MonoBehaviour 
{
	public GameObject obj_WellDone;
	public GameObject obj_LevelWin;
	public GameObject obj_Rewards;
    public GameObject obj_2XReward;

    public Text txt_RewardsVal;
    /// <summary>
    /// Set by OnEntryAnimation and read by On2XRewardsClick to grant the same amount a second time.
    /// </summary>
    private int rewardVal =100 ;

	public GameObject[] obj_ScalingButtons;


    public IEnumerator OnEntryAnimation(float delaytime = 0.0f)
	{


        // Any stored value at or below 11, including an absent key that reads as 0, is raised to
        // 100.
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) <= 11)
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefTutorialDone, 100);
        }

		// Parks the panels off-screen at x -1000 and +1000 while keeping their y. The later MoveTo
		// calls slide them from the left and from the right to x 0.
		obj_WellDone.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, obj_WellDone.GetComponent<RectTransform>().anchoredPosition.y);
		obj_LevelWin.GetComponent<RectTransform>().anchoredPosition = new Vector3(1000, obj_LevelWin.GetComponent<RectTransform>().anchoredPosition.y);
        obj_Rewards.transform.localScale = Vector3.zero;

        txt_RewardsVal.text = "0";
		
		foreach(GameObject obj in obj_ScalingButtons)
		{
			obj.transform.localScale = Vector3.zero;
		}

        // The reset above happens at once, so everything stays hidden during this delay.
        yield return new WaitForSeconds(delaytime);

        iTween.MoveTo(obj_WellDone, iTween.Hash("x", 0, "time", 0.5f,  "easetype", iTween.EaseType.easeOutExpo, "islocal", true));
		yield return new WaitForSeconds(0.25f);

		iTween.MoveTo(obj_LevelWin, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "islocal", true));
		yield return new WaitForSeconds(0.25f);

        if (obj_Rewards != null)
            iTween.ScaleTo(obj_Rewards, iTween.Hash("scale", Vector3.one, "time", 0.35f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true));
        yield return new WaitForSeconds(0.25f);

        // In "carrer" mode the reward grows with the level: level 4 gives 250 * 4 = 1000. Any
        // other mode gives 500.
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "carrer")
        {
            rewardVal = 250 * PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentLevel);
        }
        else
        {
            rewardVal = 500 ;
        }
        
    

        int totalCoint = rewardVal;
        // iTween calls ValueToRewards on this object each frame with values from 0 up to
        // rewardVal, so the label counts up.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", rewardVal, "time", 0.25f, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "ValueToRewards", "onupdatetarget", gameObject));
        yield return new WaitForSeconds(0.2f);
        // The reward is added to the stored total about 0.2 seconds after the count-up starts.
        totalCoint = totalCoint+ PlayerPrefs.GetInt(StaticVariables.Totalcash);
        PlayerPrefs.SetInt(StaticVariables.Totalcash, totalCoint);

        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Push_LB(totalCoint);
        }

        foreach (GameObject obj in obj_ScalingButtons)
        {
            iTween.ScaleTo(obj, iTween.Hash("scale", Vector3.one, "time", 0.25f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true));
            yield return new WaitForSeconds(0.15f);
        }

    }

    /// <summary>
    /// Update target for the ValueTo tween; it also shows the doubled value on a 2X click.
    /// </summary>
    public void ValueToRewards(int val)
    {

        txt_RewardsVal.text = string.Empty + val;
    }

    /// <summary>
    /// Hiding obj_2XReward stops a second click while it stays inactive. Only rewardVal is added
    /// because the first copy was already banked: with rewardVal 1000 and a total of 6000, the
    /// total becomes 7000 and the label shows 2000.
    /// </summary>
    public void On2XRewardsClick()
    {
        if (obj_2XReward != null)
        {
            obj_2XReward.SetActive(false);
            ValueToRewards(rewardVal*2);
            int val = PlayerPrefs.GetInt(StaticVariables.Totalcash);
            val += rewardVal;
            PlayerPrefs.SetInt(StaticVariables.Totalcash, val);
            if (MyAdsManager.myScript)
            {
                MyAdsManager.myScript.Push_LB(val);
            }
          
        }
    }
}

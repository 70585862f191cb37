/*
 * Plays the pause screen's entry as a coroutine. It parks the title off-screen to the left and
 * shrinks the buttons to zero, then after delaytime slides the title to x 0 and scales each button
 * up in order.
 */
using UnityEngine;
using System.Collections;

public class PauseAnimationHandler : MonoBehaviour 
{
	public GameObject obj_GamePaused;

	public GameObject[] obj_ScalingButtons;
	
	public IEnumerator OnEntryAnimation(float delaytime = 0.0f)
	{
		obj_GamePaused.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1000, obj_GamePaused.GetComponent<RectTransform>().anchoredPosition.y);
		
		foreach(GameObject obj in obj_ScalingButtons)
		{
			obj.transform.localScale = Vector3.zero;
		}
		
		yield return new WaitForSeconds(delaytime);
		
		iTween.MoveTo(obj_GamePaused, iTween.Hash("x", 0, "time", 0.5f,  "easetype", iTween.EaseType.easeOutExpo, "islocal", true));
		yield return new WaitForSeconds(0.25f);
		
		// Each button starts 0.15 seconds after the previous one, which staggers the pop-ins.
		foreach(GameObject obj in obj_ScalingButtons)
		{
			iTween.ScaleTo(obj, iTween.Hash("scale", Vector3.one, "time", 0.25f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true));
			yield return new WaitForSeconds(0.15f);
		}
		
	}
}

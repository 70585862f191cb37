/*
 * Slides popup boards in each time the object is enabled, and can slide them out. Target x
 * positions come from one of two per-index arrays chosen by mside. Two short shake effects jolt
 * the name board and the right board.
 */
using UnityEngine;
using System.Collections;

public class PlayerDetailsAnimation : MonoBehaviour 
{
	public GameObject[] PouUpobjects;
	public GameObject Nameboard;
	public GameObject RightBoard;
	public eSide mside;

	public float[] XRightValArray;
	public float[] XLeftValArray;


	void OnEnable()
	{
		DeactivateTime();
		// OnEnable runs on every activation, so the entry animation replays each time the object
		// is shown.
		StartCoroutine(OnEntryAnimation());
	}

	void DeactivateTime()
	{
	}
	
	public IEnumerator OnEntryAnimation()
	{
		yield return new WaitForSeconds(0.2f);

		// The array for the chosen side must hold at least as many entries as PouUpobjects. With
		// any other side value nothing moves, but the 0.05-second stagger still runs.
		for(int i =0; i < PouUpobjects.Length; i++)
		{
			if(mside == eSide.Right)
			{
				iTween.MoveTo(PouUpobjects[i], iTween.Hash("x", XRightValArray[i], "time", 0.65f, "easetype", iTween.EaseType.linear, "islocal", true));
				
			}
			else if(mside == eSide.Left)
			{
				iTween.MoveTo(PouUpobjects[i], iTween.Hash("x", XLeftValArray[i], "time", 0.65f, "easetype", iTween.EaseType.linear, "islocal", true));
				
			}
			yield return new WaitForSeconds(0.05f);
		}


	}
	
	public IEnumerator OnExitAnimation()
	{
		Debug.Log("Out Tween Called");
		// Moves the boards out in reverse order to x 350, faster than they came in.
		for(int i =PouUpobjects.Length - 1; i >= 0; i--)
		{
			iTween.MoveTo(PouUpobjects[i], iTween.Hash("x", 350, "time", 0.1f, "easetype", iTween.EaseType.linear, "islocal", true));
			yield return new WaitForSeconds(0.05f);
		}
	}

	public void GlitchingEffect()
	{
		// Shakes the board by up to 1 unit on x and y for 0.1 seconds, then asks this object to
		// run "Disable".
		iTween.ShakePosition(Nameboard, iTween.Hash("x", 1f, "y",1f, "time", 0.1f, "oncompletetarget",gameObject, "oncomplete", "Disable"));
	}

	public void GlitchingRightEffect()
	{
		iTween.ShakePosition(RightBoard, iTween.Hash("x", 1f, "y",1f, "time", 0.1f, "oncompletetarget",gameObject, "oncomplete", "Disable"));
	}


}

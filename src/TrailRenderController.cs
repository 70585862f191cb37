using UnityEngine;
using System.Collections;

public class TrailRenderController : MonoBehaviour
{
	public TrailRenderer trail_punch;
	public TrailRenderer trail_kick;

	public void PunchActivate()
	{
		// The trail lifetime is 0.45 s; disabling after 0.55 s leaves 0.1 s for the last segment
		// to fade.
		trail_punch.enabled = true;
			trail_punch.time = 0.45f;
		StartCoroutine ( PunchDeactivate ( 0.55f ));
	}

	IEnumerator PunchDeactivate ( float _delay)
	{
		yield return new WaitForSeconds ( _delay );
		trail_punch.enabled = false;
	}

	public void KickActivate ()
	{
		trail_kick.enabled = true;
			trail_kick.time = 0.45f;
		StartCoroutine ( KickDeactivate ( 0.55f ));
	}

	IEnumerator KickDeactivate (float _delay)
	{
		yield return new WaitForSeconds ( _delay );
		trail_kick.enabled = false;
	}
}

/*
 * Shows the punch and kick trails for a short window. Each activation sets the trail time to 0.45
 * s and schedules the trail to be disabled after 0.55 s.
 */
using UnityEngine;
using System.Collections;

public class TrailRenderController : MonoBehaviour
{
	public TrailRenderer trail_punch;
	public TrailRenderer trail_kick;
	/// <summary>
	/// These hold the pending disable coroutine for each limb, so a repeated activation can cancel
	/// it and restart the full 0.55 s window.
	/// </summary>
	Coroutine _punchDeactivate, _kickDeactivate;

	public void PunchActivate()
	{
		trail_punch.enabled = true;
			trail_punch.time = 0.45f;
		// A new punch restarts the countdown, so an earlier one does not cut its trail short.
		if ( _punchDeactivate != null )
		{
			StopCoroutine ( _punchDeactivate );
		}
		_punchDeactivate = StartCoroutine ( PunchDeactivate ( 0.55f ));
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
		// The kick side works the same way as the punch side, with its own separate coroutine
		// handle.
		if ( _kickDeactivate != null )
		{
			StopCoroutine ( _kickDeactivate );
		}
		_kickDeactivate = StartCoroutine ( KickDeactivate ( 0.55f ));
	}

	IEnumerator KickDeactivate (float _delay)
	{
		yield return new WaitForSeconds ( _delay );
		trail_kick.enabled = false;
	}
}

/*
 * Runs a step-by-step in-game tutorial whose progress is stored in PlayerPrefs under
 * sv_iprefTutorialDone. On the first run, Start sets that value to 0 and shows step 0. A saved
 * value below 12 instead shows the tutorial group with its panel hidden and sets the opponent's AI
 * difficulty to zero. ShowTutorial(n) saves n and sets up the panel text, a pulsing HUD element
 * and the time scale for that step. ShowTutorial(-1) closes the panel and uses the saved step to
 * move on. PunchKickTutorial steps _touchRegion through the punch and kick prompts and then hands
 * off to step 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager instance;

	/// <summary>
	/// Falls back to a scene search when the static field is still null.
	/// </summary>
	public static TutorialManager Instance
	{
	    get
	    {
	        if (instance == null)
	        {
	            instance = FindObjectOfType<TutorialManager>();
	        }
	        return instance;
	    }
	}

	public Image mImg_InitialControls;
	public Image mImg_TutorialPanel;
	public Image mImg_specialInstruction;
	public Image mImg_grappleBtn;

	public Text mtext_tutorial;

	public GameObject mg_tutorialGroup;

	public Sprite[] msprite_arrayInstructions;

	public GameObject mg_Player;
	public GameObject mg_Opponent;

	public OpponentBehaviour script_opponentBehaviour;

	public CanvasGroup mcanvasgrp_leftKick;
	public CanvasGroup mcanvasgrp_rightPunch;


	[Header("InGame HUD")]
	public GameObject mg_StaminBtn;
	public GameObject mg_PowerBtn;
	public GameObject mg_HealthBtn;
	public GameObject mg_staminaBar;

	/// <summary>
	/// Records which prompt is active. AlphaEffect reads it to decide which canvas group pulses,
	/// and PunchKickTutorial reads it to choose the next state.
	/// </summary>
	public ScreenTouchRegion _touchRegion;

	// Use this for initialization
	void Start ()
	{
		// The key is missing only on the first run, so only that run enters tutorial UI state and
		// starts the step sequence.
		if ( !PlayerPrefs.HasKey ( StaticVariables.sv_iprefTutorialDone ) )
		{
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , 0 );
			StaticVariables.inGameUIstate = eInGameUIState.Tutorial;
			mg_tutorialGroup.SetActive ( true);
			mImg_grappleBtn.enabled = false;

			ShowTutorial ( 0 );
		}
		else if ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ) <12 )
		{
			// A saved value from 0 to 11 means an earlier run left the tutorial unfinished. Here
			// the panel stays hidden, the grapple button is usable and the opponent's AI
			// difficulty is set to 0.
			mImg_TutorialPanel.gameObject.SetActive ( false);
			mg_tutorialGroup.SetActive ( true);
			mImg_grappleBtn.enabled = true;
			mg_Opponent.GetComponent<OpponentBehaviour>().AI_Difficulty = 0.0f;
		}
	}

	public void ShowTutorial ( int _index)
	{
		switch (_index)
		{
		case 0:
			// The punch prompt starts only while the saved step is still 0. The step is then
			// written back as 0, and PunchKickTutorial advances it later.
			if ( PlayerPrefs.GetInt( StaticVariables.sv_iprefTutorialDone ) == 0 )
			{
				PunchKickTutorial ();
			}
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mtext_tutorial.text = string.Empty;
			break;
		case 1:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mtext_tutorial.text = string.Empty;
			// Steps 6 to 10 pause the game with timeScale 0, so the steps that use normal gameplay
			// set it back to 1.
			Time.timeScale = 1;
			break;
		case 2:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mImg_TutorialPanel.enabled = true;
			mtext_tutorial.text = "This is the POWER  BOOSTER which will increase your damage for a while";
			// ScaleFrom with a ping-pong loop keeps the button pulsing from 0.7 scale. The next
			// step stops that tween and restores the button's scale to one.
			iTween.ScaleFrom (mg_PowerBtn , iTween.Hash ( "Scale" , new Vector3 ( 0.7f , 0.7f , 0.7f) , "time" , 0.25f , "easetype" , iTween.EaseType.easeOutElastic , "Looptype" , iTween.LoopType.pingPong));
			Time.timeScale = 1;
			break;
		case 3:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mImg_TutorialPanel.enabled = true;
			mtext_tutorial.text = "This is the STAMINA BOOSTER which will increase your stamina regeneration for a while";
			// Stops the power button's pulse before the stamina button starts its own.
			if ( mg_PowerBtn.GetComponent<iTween> () )
			{
				iTween.Stop ( mg_PowerBtn );
				mg_PowerBtn.transform.localScale = Vector3.one;
			}
			iTween.ScaleFrom (mg_StaminBtn , iTween.Hash ( "Scale" , new Vector3 ( 0.7f , 0.7f , 0.7f) , "time" , 0.25f , "easetype" , iTween.EaseType.easeOutElastic , "Looptype" , iTween.LoopType.pingPong));
			Time.timeScale = 1;
			break;
		case 4:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mImg_TutorialPanel.enabled = true;
			mtext_tutorial.text = "This is the HEALTH BOOSTER which will regain you full health";
			if ( mg_StaminBtn.GetComponent<iTween> () )
			{
				iTween.Stop ( mg_StaminBtn );
				mg_StaminBtn.transform.localScale = Vector3.one;
			}
			iTween.ScaleFrom (mg_HealthBtn , iTween.Hash ( "Scale" , new Vector3 ( 0.7f , 0.7f , 0.7f) , "time" , 0.25 , "easetype" , iTween.EaseType.easeOutElastic , "Looptype" , iTween.LoopType.pingPong));
			Time.timeScale = 1;
			break;
		case 5:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mImg_TutorialPanel.enabled = true;
			mtext_tutorial.text = "This is your stamina, keeep an eye on it. If its low you cannot attack or defend";
			if ( mg_HealthBtn.GetComponent<iTween> () )
			{
				iTween.Stop ( mg_HealthBtn );
				mg_HealthBtn.transform.localScale = Vector3.one;
			}
			iTween.ScaleFrom (mg_staminaBar , iTween.Hash ( "Scale" , new Vector3 ( 0.7f , 0.7f , 0.7f) , "time" , 0.25f , "easetype" , iTween.EaseType.easeOutElastic , "Looptype" , iTween.LoopType.pingPong));
			Time.timeScale = 1;
			break;
		case 6:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			// Moving off KickRegion means AlphaEffect no longer drives the kick prompt's alpha.
			if ( _touchRegion == ScreenTouchRegion.KickRegion )
			{
				_touchRegion = ScreenTouchRegion.CounterSuccess;
			}
			mImg_TutorialPanel.enabled = false;

			mImg_InitialControls.gameObject.SetActive ( false);
			// Steps 6 to 10 use sprites 0 to 4 in order, so the array needs at least five entries.
			mImg_specialInstruction.sprite = msprite_arrayInstructions[0];
			mImg_specialInstruction.gameObject.SetActive ( true);
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mtext_tutorial.text = " You are going to be GRAPPLED by the opponent be ready to tap on the counter button to escape from him.";
			// Gameplay is frozen while the instruction is shown. Closing the panel with
			// ShowTutorial(-1) sets timeScale back to 1.
			Time.timeScale = 0;
			break;
		case 7:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mImg_InitialControls.gameObject.SetActive ( false);
			mImg_specialInstruction.sprite = msprite_arrayInstructions[1];
			mImg_specialInstruction.gameObject.SetActive ( true);
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mtext_tutorial.text = " You are going to be pinned by the opponent, tap on the screen when the yellow pointer is in the green region. If you are successful 3 times you will escape the pin down.";
			Time.timeScale = 0;
			mImg_grappleBtn.enabled = true;
			StaticVariables.sv_bisPunchKick = true;
			break;
		case 8:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			StaticVariables.sv_bisPunchKick = true;
			mImg_InitialControls.gameObject.SetActive ( false);
			mImg_specialInstruction.sprite = msprite_arrayInstructions[2];
			mImg_specialInstruction.gameObject.SetActive ( true);
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mtext_tutorial.text = " You have GRAPPLED the opponent follow the swipe direction shown to execute a special move. If your special move bar in the lower bottom is full, you will execute a finisher otherwise a signature will be executed.";
			Time.timeScale = 0;
			break;
		case 9:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mImg_InitialControls.gameObject.SetActive ( false);
			mImg_specialInstruction.sprite = msprite_arrayInstructions[3];
			mImg_specialInstruction.gameObject.SetActive ( true);
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mtext_tutorial.text = " If your stamina is above 50 % of your max stamina you will have the opportunity to do the HIGHFLY Jump. But you will have to be quick";
			Time.timeScale = 0;
			break;
		case 10:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			mImg_InitialControls.gameObject.SetActive ( false);
			mImg_specialInstruction.sprite = msprite_arrayInstructions[4];
			mImg_specialInstruction.gameObject.SetActive ( true);
			mImg_TutorialPanel.gameObject.SetActive ( true);
			mtext_tutorial.text = " You are going to pin the opponent, tap on the screen when the yellow pointer is in the green region. If you are successful 3 times you WIN.";
			Time.timeScale = 0;
			break;
		case 11:
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , _index );
			// The achievement call is made only when the handler's static reference exists.
			if ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ) == 11 && AchievementUnlockHandler.myScript )
			{
				AchievementUnlockHandler.myScript.PassTheTutorial_One ();
			}
			break;
		case -1:
			// Index -1 is the close action. It hides all tutorial panels, resumes time and then
			// branches on the saved step.
			mImg_InitialControls.gameObject.SetActive ( false);
			mImg_specialInstruction.gameObject.SetActive ( false);
			mImg_TutorialPanel.gameObject.SetActive ( false);
			Time.timeScale = 1;
			// Closing at step 5 stops the stamina bar pulse and schedules the opponent's grapple.
			// Closing at steps 2, 3 or 4 saves the next step and shows it, so for example closing
			// step 2 shows step 3. Closing at step 10 moves on to step 11.
			if ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ) == 5 )
			{
				if (mg_staminaBar.GetComponent<iTween> () )
				{
					iTween.Stop ( mg_staminaBar );
					mg_staminaBar.transform.localScale = Vector3.one;
				}

				StaticVariables.sv_bisPunchKick = false;

				// WaitForSeconds uses scaled time, so the 2-second wait runs only because
				// timeScale was set to 1 above.
				StartCoroutine ( AIGrapplePlayer ( 2.0f ));
			}
			else if ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ) == 2 )
			{
				PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , 3 );
				ShowTutorial ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ));
			}
			else if ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ) == 3 )
			{
				PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , 4 );
				ShowTutorial ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ));
			}
			else if ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ) == 4 )
			{
				PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , 5 );
				ShowTutorial ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ));
			}
			else if ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ) == 10 )
			{
				PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , 11 );
				ShowTutorial ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ));
			}
			break;
		}
	}

	public void PunchKickTutorial ()
	{
		// The first call turns None into the punch prompt. The second call saves step 1 and
		// switches to the kick prompt. Any later call, including with CounterSuccess set, saves
		// step 2 and shows that step.
		if ( _touchRegion == ScreenTouchRegion.None )
		{
			_touchRegion = ScreenTouchRegion.PunchRegion;
			// The alpha runs from 0 to 0.5 over 1 s and back in a ping-pong loop, and each value
			// goes to AlphaEffect.
			iTween.ValueTo ( gameObject , iTween.Hash ( "from" , 0f , "To" , 0.5f , "Time" , 1 , "OnUpdate" , "AlphaEffect" , "Looptype" , iTween.LoopType.pingPong));
		}
		else if ( _touchRegion == ScreenTouchRegion.PunchRegion )
		{
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , 1 );
			// Stopping the tween leaves the alpha at whatever value it last had, so it is forced
			// to 0 to hide the finished prompt.
			if ( gameObject.GetComponent<iTween> () )
			{
				iTween.Stop ( gameObject );
				mcanvasgrp_rightPunch.alpha = 0;
			}
			_touchRegion = ScreenTouchRegion.KickRegion;
			iTween.ValueTo ( gameObject , iTween.Hash ( "from" , 0f , "To" , 0.5f , "Time" , 1 , "OnUpdate" , "AlphaEffect" , "Looptype" , iTween.LoopType.pingPong));
		}
		else
		{
			PlayerPrefs.SetInt ( StaticVariables.sv_iprefTutorialDone , 2 );
			if ( gameObject.GetComponent<iTween> () )
			{
				iTween.Stop ( gameObject );
				mcanvasgrp_leftKick.alpha = 0;
			}

			ShowTutorial ( PlayerPrefs.GetInt ( StaticVariables.sv_iprefTutorialDone ));
		}
	}

	public void AlphaEffect ( float _value)
	{
		switch (_touchRegion)
		{
		case ScreenTouchRegion.PunchRegion:
			mcanvasgrp_rightPunch.alpha = _value;
			break;
		case ScreenTouchRegion.KickRegion:
			mcanvasgrp_leftKick.alpha = _value;
			break;
		}
	}

	/// <summary>
	/// The wait counts scaled time, so it pauses whenever timeScale is 0.
	/// </summary>
	public IEnumerator AIGrapplePlayer ( float _delay )
	{
		yield return new WaitForSeconds ( _delay );
		script_opponentBehaviour.Grapple();
	}

	/// <summary>
	/// After the delay this advances the punch/kick prompt exactly as a direct call to
	/// PunchKickTutorial would.
	/// </summary>
	public IEnumerator DelayAfterKick ( float _delay)
	{
		yield return new WaitForSeconds ( _delay );
		PunchKickTutorial ();
	}
}

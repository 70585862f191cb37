/*
 * Bridges one fighter's Animator with its opponent's for animation events. CheckCharacterType must
 * run first: it records whether this side is the player or the opponent and looks up the other
 * fighter by the "Opponent" or "Player" tag. Hit methods damage the other fighter, scaled from a
 * max power value and StaticVariables.sv_ipowerMultiplier, and set animator triggers. Signature
 * and finisher methods copy this side's ActionState to the opponent, place it with iTween and hand
 * StaminaDeductionAfterSpecial to CameraHandler, so the large hit lands through that callback. Pin
 * and get-up methods clear animator flags, reset the shared StaticVariables action states and
 * restore control after delays.
 */
using UnityEngine;
using System.Collections;

public class AnimationCalls : MonoBehaviour {

	/*
	 * Essential for checking Animator State & Collisions For Specials   * 
	*/


	public Animator anim_This;
	public Animator anim_Opponent;
	/// <summary>
	/// Set only by CheckCharacterType; every branch below uses it to pick which controller's max
	/// power scales the damage and which finisher bar changes.
	/// </summary>
	private eCharacterType enum_charType;

	public NavmeshHandler script_navmeshHandler;
	private PlayerController script_playerController;
	public OpponentController script_opponentController;


	/// <summary>
	/// Scratch value reused by the three state-tag queries; it is overwritten on each call and
	/// holds nothing between them.
	/// </summary>
	private AnimatorStateInfo Anim_Info;
	


	// Use this for initialization
	void Start () 
	{

	}

	/// <summary>
	/// Resolves both controllers, both Animators and the opponent's NavmeshHandler. The Player
	/// branch finds the other side by the "Opponent" tag and the else branch by the "Player" tag,
	/// so exactly one object per tag must be active when this runs.
	/// </summary>
	public void CheckCharacterType(eCharacterType _charType)
	{
		enum_charType = _charType;

		if(enum_charType == eCharacterType.Player)
		{
			script_playerController = this.gameObject.GetComponent<PlayerController>();
			script_opponentController = GameObject.FindGameObjectWithTag("Opponent").GetComponent<OpponentController>();
			anim_This = this.gameObject.GetComponent<Animator>();
			anim_Opponent = GameObject.FindGameObjectWithTag("Opponent").GetComponent<Animator>();
			script_navmeshHandler = anim_Opponent.gameObject.GetComponent<NavmeshHandler>();
		}

		else
		{
			script_opponentController = this.gameObject.GetComponent<OpponentController>();
			script_playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
			anim_This = this.gameObject.GetComponent<Animator>();
			anim_Opponent = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
			script_navmeshHandler = anim_Opponent.gameObject.GetComponent<NavmeshHandler>();
		}
	}

	public void OpponentIdle()
	{
		anim_Opponent.gameObject.GetComponent<AnimationController>().Idle();
	}


	/// <summary>
	/// If either side is grappling, the method returns before the sound, damage, finisher bar or
	/// trigger. Worked example for the Player branch: max power 100 with multiplier 1 sends Damage
	/// -15 to the opponent, and an opponent max power of 100 moves the finisher bar by -0.15.
	/// </summary>
	public void OpponentPunchHurt()
	{
		// Standard Damage: -15

		if((StaticVariables.opponentActionState == eCharacterActionState.Grapple) || (StaticVariables.playerActionState == eCharacterActionState.Grapple))
			return;


		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Punch,0);
		}



		if(enum_charType == eCharacterType.Player)
		{
			anim_Opponent.gameObject.SendMessage("Damage",-(script_playerController.PlayerMaxPowerValue() / 100f * 15f * StaticVariables.sv_ipowerMultiplier));
			GameManager.instance.SetPlayerFinisherBar(-(script_opponentController.OpponentMaxPowervalue() / 100f * 15f  * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			StaticVariables.playerActionState = eCharacterActionState.Hurt;
		}

		else
		{
			anim_Opponent.gameObject.SendMessage("Damage",-(script_opponentController.OpponentMaxPowervalue() / 100f * 15f  * StaticVariables.sv_ipowerMultiplier));
			GameManager.instance.SetOpponentFinisherBar(-(script_playerController.PlayerMaxPowerValue() / 100f * 15f * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			StaticVariables.opponentActionState = eCharacterActionState.Hurt;
		}

		anim_Opponent.SetTrigger("PunchHurt");
		// Deduct Stamina Of Attacker
		anim_This.gameObject.SendMessage("StaminaReduction", -2.5f);
	}

	/// <summary>
	/// Uses the same grapple guard and formula as the punch with 30 in place of 15. For example,
	/// max power 100 with multiplier 1 sends Damage -30 and moves the finisher bar by -0.3.
	/// </summary>
	public void OpponenentKickHurt()
	{
		// Stanard Damage; -30

		if((StaticVariables.opponentActionState == eCharacterActionState.Grapple) || (StaticVariables.playerActionState == eCharacterActionState.Grapple))
			return;

		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Punch,0);
		}
		
		
		if(enum_charType == eCharacterType.Player)
		{
			anim_Opponent.gameObject.SendMessage("Damage",-(script_playerController.PlayerMaxPowerValue() / 100f * 30f  * StaticVariables.sv_ipowerMultiplier));
			GameManager.instance.SetPlayerFinisherBar(-(script_opponentController.OpponentMaxPowervalue() / 100f * 30f * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			StaticVariables.playerActionState = eCharacterActionState.Hurt;
		}

		else
		{
			GameManager.instance.SetOpponentFinisherBar(-(script_playerController.PlayerMaxPowerValue() / 100f * 30f  * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			anim_Opponent.gameObject.SendMessage("Damage",-(script_opponentController.OpponentMaxPowervalue() / 100f * 30f  * StaticVariables.sv_ipowerMultiplier));
			StaticVariables.opponentActionState = eCharacterActionState.Hurt;
		}

		anim_Opponent.SetTrigger("KickHurt");
		// Deduct Stamina Of Attacker
		anim_This.gameObject.SendMessage("StaminaReduction", -8);
	}

	public void OpponentAttackCountered()
	{
		anim_Opponent.SetTrigger("Counter");
	}

	/// <summary>
	/// This action runs before the damage: the special's damage is applied later, when
	/// CameraHandler invokes StaminaDeductionAfterSpecial.
	/// </summary>
	public void OpponentSignatureTake()
	{
		Debug.Log("Signature Recieve Called");
		GameManager.instance.DisableGrapple();
		// Set Camera Angle To Signature
		CameraHandler.Instance.ChangeCameraToSignature((anim_This.GetInteger("ActionState") != 7) ? anim_This.GetInteger("ActionState") : 4 , enum_charType);

		// Setting Bool As False So Character Doesn't Stand Up
		this.anim_This.SetBool("Special", false);

		anim_Opponent.SetBool("TakeSpecial",true);

		// Must come before the iTween placement below, because that placement reads the opponent's
		// ActionState back to choose its position.
		anim_Opponent.SetInteger("ActionState",anim_This.GetInteger("ActionState"));


		if(enum_charType == eCharacterType.Player)
		{
			// For Cheering Crowd
			StartCoroutine(DelayInAudienceCheer(1.0f));

			//Get Rid Of Opponent Action State, To Make Sure they don't call another special function
			StaticVariables.opponentActionState = eCharacterActionState.None;

			// Hands over the attacker's current action state. StaminaDeductionAfterSpecial later
			// switches on that state, so only Signature, Finisher or CornerJump deal damage.
			CameraHandler.Instance.SpecialMoveCallBack(StaminaDeductionAfterSpecial,StaticVariables.playerActionState);
			iTween.MoveTo(anim_Opponent.gameObject,iTween.Hash("position",TakeDownDictionary.instance.SignatureOpponent((anim_Opponent.GetInteger("ActionState") != 7) ? anim_Opponent.GetInteger("ActionState") : 4) ,"Time",0.0f,"delay",0,"easetype",iTween.EaseType.linear));
		}

		else 
		{
			// For Sad Crowd
			StartCoroutine(DelayInAudienceAww(1.0f));
			
			//Get Rid Of Opponent Action State, To Make Sure they don't call another special function
			StaticVariables.playerActionState = eCharacterActionState.None;

			CameraHandler.Instance.SpecialMoveCallBack(StaminaDeductionAfterSpecial,StaticVariables.opponentActionState);

			// The opponent-side branch turns ActionState 7 into index 4 plus a 0.65 x offset,
			// while the player-side branch above uses index 4 with no offset.
			if(anim_Opponent.GetInteger("ActionState") != 7)
				iTween.MoveTo(anim_Opponent.gameObject,iTween.Hash("position",TakeDownDictionary.instance.SignaturePlayer(anim_Opponent.GetInteger("ActionState")) ,"Time",0.0f,"delay",0,"easetype",iTween.EaseType.linear));

			else
			{
				Debug.Log("OFFSET ADDED:");
				iTween.MoveTo(anim_Opponent.gameObject,iTween.Hash("position",TakeDownDictionary.instance.SignaturePlayer(4) + new Vector3(0.65f,0,0) ,"Time",0.0f,"delay",0,"easetype",iTween.EaseType.linear));
			}

		}

		// OpponentGetUp later restores the opponent with SetDefaultPosition on this same
		// NavmeshHandler.
		script_navmeshHandler.DisableNavmeshAgent();

		// Deduct Stamina Per Specials
		anim_This.gameObject.SendMessage("StaminaReduction", -15);
	}

	/// <summary>
	/// Mirrors OpponentSignatureTake, except the camera and position lookups use ActionState minus
	/// 3. For example, an ActionState of 5 selects finisher index 2.
	/// </summary>
	public void OpponentFinisherTake()
	{
		Debug.Log("Finisher Recieve Called");
		GameManager.instance.DisableGrapple();
		// Set Camera Angle To Finisher
		CameraHandler.Instance.ChangeCameraToFinisher((anim_This.GetInteger("ActionState") - 3) , enum_charType);

		// Setting Bool As False So Character Doesn't Stand Up
		this.anim_This.SetBool("Special", false);

		anim_Opponent.SetBool("TakeSpecial",true);

		anim_Opponent.SetInteger("ActionState",anim_This.GetInteger("ActionState"));


		if(enum_charType == eCharacterType.Player)
		{
			// For Cheering Crowd
			StartCoroutine(DelayInAudienceCheer(1.0f));

			//Get Rid Of Opponent Action State, To Make Sure they don't call another special function
			StaticVariables.opponentActionState = eCharacterActionState.None;

			CameraHandler.Instance.SpecialMoveCallBack(StaminaDeductionAfterSpecial,StaticVariables.playerActionState);
			iTween.MoveTo(anim_Opponent.gameObject,iTween.Hash("position",TakeDownDictionary.instance.FinisherOpponent(anim_Opponent.GetInteger("ActionState") - 3) ,"Time",0.0f,"delay",0,"easetype",iTween.EaseType.linear));
		}
		
		else 
		{
			// For Sad Crowd
			StartCoroutine(DelayInAudienceAww(1.0f));
			
			//Get Rid Of Opponent Action State, To Make Sure they don't call another special function
			StaticVariables.playerActionState = eCharacterActionState.None;

			CameraHandler.Instance.SpecialMoveCallBack(StaminaDeductionAfterSpecial,StaticVariables.opponentActionState);
			iTween.MoveTo(anim_Opponent.gameObject,iTween.Hash("position",TakeDownDictionary.instance.FinisherPlayer(anim_Opponent.GetInteger("ActionState") - 3) ,"Time",0.0f,"delay",0,"easetype",iTween.EaseType.linear));
		}
		
		script_navmeshHandler.DisableNavmeshAgent();

		// Deduct Stamina Per Specials
		anim_This.gameObject.SendMessage("StaminaReduction", -20);
	}

	/// <summary>
	/// Invoked by name from OpponentCounteredPin, so renaming it breaks that call. Both shared
	/// states go to Idle at once. DelayInAIAttack follows after 6 seconds and grapple is re-enabled
	/// after 3 seconds.
	/// </summary>
	public void OpponentGetUp()
	{
		Debug.Log("OPPONENT GET UP: " + this.gameObject.name);
		anim_Opponent.SetBool("TakeSpecial", false);
		anim_Opponent.SetInteger("ActionState",0);

		//Enabling Control Back For The Player
		StaticVariables.playerActionState = eCharacterActionState.Idle;
		StaticVariables.opponentActionState = eCharacterActionState.Idle;

		Invoke("DelayInAIAttack",6.0f);
		// Fetches the same component that CheckCharacterType cached in script_navmeshHandler.
		anim_Opponent.gameObject.GetComponent<NavmeshHandler>().SetDefaultPosition();
		StartCoroutine(DelayInControlEnable(3.0f));
	}

	public void SelfGetUp()
	{
		anim_This.SetBool("TakeSpecial", false);
		anim_This.SetInteger("ActionState",0);
	}

	public void MoveOpponentToJumpCornerReceive()
	{
		anim_Opponent.SetTrigger("CornerJumpMove");
		anim_Opponent.transform.rotation = Quaternion.Euler(0,0,0);
		// Move The Opponent To Player To Get A Body Exchange
		iTween.MoveTo(anim_Opponent.gameObject,iTween.Hash("position",TakeDownDictionary.instance.CornerJumpReceiverPosition(),"Time",0.25f,"delay",0,"easetype",iTween.EaseType.linear));
	}

	public void ShakeCameraCall()
	{
		CameraHandler.Instance.ShakeCameraOnImpact();
	}

	/// <summary>
	/// Reads only base layer 0. During a transition, the current state's tag decides the result.
	/// </summary>
	public bool IsOpponentDown()
	{
	
		Anim_Info = anim_Opponent.GetCurrentAnimatorStateInfo(0);

		if(Anim_Info.IsTag("LayOnFloor"))
			return(true);

		return(false);

	}

	public bool ReturnOpponentSpecialState()
	{
		Anim_Info = anim_Opponent.GetCurrentAnimatorStateInfo(0);

		if(Anim_Info.IsTag("Special"))
			return(true);
		
		return(false);
	}

	public void ThisCharacterPinSuccess()
	{
		// Because He Won't Be Getting Up
	}

	/// <summary>
	/// OpponentCounteredPin clears GetPinned and schedules OpponentGetUp one second later. The
	/// Revive trigger fires only while the shared player state is KnockOut.
	/// </summary>
	public void ThisCharacterPinFailed()
	{
		anim_This.SetInteger("ActionState",0);
		// OPPONENT GETUPPP
		OpponentCounteredPin();

		if(StaticVariables.playerActionState == eCharacterActionState.KnockOut) 
		{
			anim_Opponent.SetTrigger("Revive");
			anim_Opponent.SetBool("TakeSpecial",false);
		}
	}

	/// <summary>
	/// Resets the opponent's position before the pinned animation flag is set.
	/// </summary>
	public void OpponentPinned()
	{
		script_navmeshHandler.SetDefaultPosition();
		anim_Opponent.SetBool("GetPinned",true);
	}

	public void OpponentCounteredPin()
	{
		anim_Opponent.SetBool("GetPinned",false);
		Invoke("OpponentGetUp",1.0f);
	}

	/// <summary>
	/// All three handled states apply the same 70 percent formula. For example, max power 200 with
	/// multiplier 1 sends Damage -140 and moves the finisher bar by -1.4. Any other state only
	/// logs, and a character type other than Player or Opponent does nothing.
	/// </summary>
	public void StaminaDeductionAfterSpecial(eCharacterActionState enum_actionState)
	{
		Debug.Log("Health Deducted: " + enum_actionState);
		switch(enum_actionState)
		{
			case eCharacterActionState.Signature:
			if(enum_charType == eCharacterType.Player)
			{
				anim_Opponent.gameObject.SendMessage("Damage",-(script_playerController.PlayerMaxPowerValue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier));
				GameManager.instance.SetPlayerFinisherBar(-(script_opponentController.OpponentMaxPowervalue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			}
			else if(enum_charType == eCharacterType.Opponent)
			{
				anim_Opponent.gameObject.SendMessage("Damage",-(script_opponentController.OpponentMaxPowervalue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier));
				GameManager.instance.SetOpponentFinisherBar(-(script_playerController.PlayerMaxPowerValue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			}

			break;
			
			case eCharacterActionState.Finisher:

			if(enum_charType == eCharacterType.Player)
			{
				anim_Opponent.gameObject.SendMessage("Damage",-(script_playerController.PlayerMaxPowerValue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier));
				GameManager.instance.SetPlayerFinisherBar(-(script_opponentController.OpponentMaxPowervalue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			}
			else if(enum_charType == eCharacterType.Opponent)
			{
				anim_Opponent.gameObject.SendMessage("Damage",-(script_opponentController.OpponentMaxPowervalue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier));
				GameManager.instance.SetOpponentFinisherBar(-(script_playerController.PlayerMaxPowerValue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			}

			break;
			
			case eCharacterActionState.CornerJump:


			if(enum_charType == eCharacterType.Player)
			{
				anim_Opponent.gameObject.SendMessage("Damage",-(script_playerController.PlayerMaxPowerValue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier));
				GameManager.instance.SetPlayerFinisherBar(-(script_opponentController.OpponentMaxPowervalue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			}
			else if(enum_charType == eCharacterType.Opponent)
			{
				anim_Opponent.gameObject.SendMessage("Damage",-(script_opponentController.OpponentMaxPowervalue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier));
				GameManager.instance.SetOpponentFinisherBar(-(script_playerController.PlayerMaxPowerValue() / 100f * 70f  * StaticVariables.sv_ipowerMultiplier) / 100.0f);
			}

			break;
			
			default:
				Debug.Log("NO STATE FOUND");
			break;
		}


	}

	/// <summary>
	/// Called through Invoke by name. PlayerPrefs.GetInt returns 0 for a missing key, so the attack
	/// is skipped until the stored tutorial value exceeds 12. Both branches message the object
	/// acting as the opponent: the other fighter when this side is the Player, and this object
	/// otherwise.
	/// </summary>
	void DelayInAIAttack()
	{
		// Call The Attack From AI

		if(PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) <= 12)
		{
			return;
		}

		if(enum_charType == eCharacterType.Player)
		{
			StaticVariables.opponentActionState = eCharacterActionState.Idle;
			anim_Opponent.gameObject.SendMessage("StartAttackCoroutine");
		}
		else
		{
			anim_This.gameObject.SendMessage("StartAttackCoroutine");
			StaticVariables.opponentActionState = eCharacterActionState.Idle;
		}
	}

	/// <summary>
	/// Started by OpponentGetUp, so grapple returns 3 seconds after the get-up while the AI attack
	/// waits 6.
	/// </summary>
	IEnumerator DelayInControlEnable(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		GameManager.instance.EnableGrapple();
	}

	/// <summary>
	/// Deactivating removes the opponent from GameObject.FindGameObjectWithTag results, so
	/// CheckCharacterType would fail to find it while it is inactive.
	/// </summary>
	public void DeactivateOpponent()
	{
		anim_Opponent.gameObject.SetActive(false);
	}

	public void ActivateOpponent() 
	{
		anim_Opponent.gameObject.SetActive(true);
	}

	public void Revive()
	{
		anim_Opponent.gameObject.GetComponent<OpponentController>().PinChallengeFailed();
	}

	/// <summary>
	/// The sound is skipped without error if no SoundsHandler instance exists when the delay ends.
	/// </summary>
	IEnumerator DelayInAudienceAww(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.CrowdSad,0);
		}
	}
	
	IEnumerator DelayInAudienceCheer(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.CrowdCheer,0);
		}
	}

	/// <summary>
	/// The tag comparison is case-sensitive and checks "pinned" on layer 0 only.
	/// </summary>
	public bool IsOpponentPinned()
	{
		Anim_Info = anim_Opponent.GetCurrentAnimatorStateInfo(0);
		if(Anim_Info.IsTag("pinned"))
			return(true);
		
		return(false);
	}
		

}

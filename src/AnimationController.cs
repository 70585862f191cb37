/*
 * Drives one wrestler's Animator from gameplay calls and animator events, and mirrors each action
 * into the shared StaticVariables slot for either the user or the opponent. SetCharacterType
 * decides which slot is used. Most actions write the integer "ActionState" parameter: 0 idle, -2
 * walk, -1 grapple, 2 punch, 3 kick, -3 pin, and values derived from the wrestler's special index
 * for signature and finisher moves. Special moves also tween the character to a position taken
 * from TakeDownDictionary. Opponent queries and several event callbacks are passed on to the
 * AnimationCalls component on the same object.
 */
using UnityEngine;

using System.Collections;

public class AnimationController : MonoBehaviour
{
    public Animator anim_character;

    public AnimationCalls script_animCalls;

    /// <summary>
    /// Every branch below tests whether this equals User, which selects the user or opponent state
    /// in StaticVariables; it keeps its default value until SetCharacterType is called.
    /// </summary>
    private eCharacterType enum_charType;

    public NavmeshHandler script_navmeshHandler;

    /// <summary>
    /// Shared by the state queries; each one refreshes it from layer 0 before reading a tag, so a
    /// stale value is never read.
    /// </summary>
    private AnimatorStateInfo Anim_Info;

    private void Awake()
    {
        // These replace any references assigned in the inspector with the components found on this
        // same GameObject.
        anim_character = GetComponent<Animator>();
        script_animCalls = GetComponent<AnimationCalls>();
        script_navmeshHandler = GetComponent<NavmeshHandler>();
    }

    void Start()
    {
        // Runs once, so that Finisher's read-and-increment of the lifetime finisher count starts
        // from a stored value.
        SetPlayerPrefs();
    }

    #region CALLED_FROM_ANIMATOR_PARAMETERS
    //called on state change in animator //override on player or CPU both will have values
    public void Idle()
    {
        // A knocked-out character stays KnockOut in StaticVariables even when the animator returns
        // to idle.
        if (enum_charType == eCharacterType.User && StaticVariables.playerActionState != eCharacterActionState.KnockOut)
        {
            StaticVariables.playerActionState = eCharacterActionState.Idle;
        }
        else if (enum_charType == eCharacterType.Opponent && StaticVariables.opponentActionState != eCharacterActionState.KnockOut)
        {
            StaticVariables.opponentActionState = eCharacterActionState.Idle;
        }
        // Both parameters are reset on every idle entry, and the navmesh handler then moves the
        // character back to its default position.
        anim_character.SetBool("GetPinned", false);
        anim_character.SetInteger("ActionState", 0);

        script_navmeshHandler.SetDefaultPosition();
    }

    public void Walk()
    {
        if (enum_charType == eCharacterType.User)
        {
            StaticVariables.playerActionState = eCharacterActionState.Walk;
        }
        else
        {
            StaticVariables.opponentActionState = eCharacterActionState.Walk;
        }

        anim_character.SetInteger("ActionState", -2);
    }

    public void Punch()
    {
        // While layer 0 plays a state tagged AttackState, new punch input is ignored, so attacks
        // do not restart or stack.
        Anim_Info = anim_character.GetCurrentAnimatorStateInfo(0);
        if (Anim_Info.IsTag("AttackState"))
            return;

        if (enum_charType == eCharacterType.User)
        {
            StaticVariables.playerActionState = eCharacterActionState.Punch;
        }
        else
        {
            StaticVariables.opponentActionState = eCharacterActionState.Punch;
        }
        // Random.Range with int arguments excludes the upper bound, so the animator receives a
        // variant from -1 to 5.
        anim_character.SetInteger("RandomAttack", Random.Range(-1, 6));
        anim_character.SetInteger("ActionState", 2);
    }

    public void Kick()
    {
        Anim_Info = anim_character.GetCurrentAnimatorStateInfo(0);
        if (Anim_Info.IsTag("AttackState"))
            return;

        if (enum_charType == eCharacterType.User)
        {
            if (StaticVariables.playerActionState == eCharacterActionState.Grapple)
            {
            }

            // Kick overwrites whatever state the user had before, Grapple included.
            StaticVariables.playerActionState = eCharacterActionState.Kick;
        }
        else
        {
            StaticVariables.opponentActionState = eCharacterActionState.Kick;
        }
        anim_character.SetInteger("RandomAttack", Random.Range(-1, 6));

        anim_character.SetInteger("ActionState", 3);
    }

    public void Grapple()
    {
        if (enum_charType == eCharacterType.User)
        {
            StaticVariables.playerActionState = eCharacterActionState.Grapple;
        }
        else
        {
            StaticVariables.opponentActionState = eCharacterActionState.Grapple;
        }
        anim_character.SetInteger("ActionState", -1);
    }

    /// <summary>
    /// For the user this starts the special-move combo, and for the opponent it starts the counter
    /// timer. No action state is written here.
    /// </summary>
    public void ActivateCounterOrChallenge()
    {
        if (enum_charType == eCharacterType.User)
        {
            SpecialMovesHandler.instance.StartCombo();
        } //only player is talking here about the special move
        else
        {
            CounterTickerHandler.instance.CounterTimer();
        }
    }

    public void Counter()
    {
        if (enum_charType == eCharacterType.User)
        {
            StaticVariables.playerActionState = eCharacterActionState.Counter;
        }
        else
        {
            StaticVariables.opponentActionState = eCharacterActionState.Counter;
        }
        anim_character.SetTrigger("Counter");

        // After the Counter trigger is set on this animator, AnimationCalls handles the attack
        // that was countered.
        script_animCalls.OpponentAttackCountered();
    }

    public void Signature()
    {
        // Grapple is disabled and the Special flag is raised before the move begins;
        // SpecialCancelled clears that flag again.
        GameManager.instance.DisableGrapple();         
        anim_character.SetBool("Special", true);
        if (enum_charType == eCharacterType.User)
        {
            StaticVariables.playerActionState = eCharacterActionState.Signature;           
            // A roll of 0 to 3 (4 of the 6 outcomes) keeps the wrestler's special index. A roll of
            // 4 or 5 cancels the index out and gives 7. For example, index 2 yields ActionState 2
            // or 7.
            anim_character.SetInteger("ActionState", StaticVariables.sv_iwrestlerSpecial +(Random.Range(0,6) <= 3 ? 0 : 7-StaticVariables.sv_iwrestlerSpecial));
        }
        else
        {
            StaticVariables.opponentActionState = eCharacterActionState.Signature;            
            anim_character.SetInteger("ActionState", StaticVariables.sv_iwrestlerSpecial_AI + (Random.Range(0, 6) <= 3 ? 0 : 7 - StaticVariables.sv_iwrestlerSpecial_AI));
        }

        ///for player
        if (enum_charType == eCharacterType.User)
        {
            // A player signature of 7 is placed at position index 4; any other value uses its own
            // index.
            iTween.MoveTo(this.gameObject, iTween.Hash("position", TakeDownDictionary.instance.SignaturePlayer( (anim_character.GetInteger("ActionState") != 7 ? anim_character.GetInteger("ActionState") : 4) ), "Time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
        }
        else //opponenet
        {
            if (anim_character.GetInteger("ActionState") != 7)
            {
                iTween.MoveTo(this.gameObject, iTween.Hash("position", TakeDownDictionary.instance.SignatureOpponent(anim_character.GetInteger("ActionState")), "Time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
            }
            else
            {
                // An opponent signature of 7 uses the position for index 4, shifted 0.65 units
                // along x.
                iTween.MoveTo(this.gameObject, iTween.Hash("position", TakeDownDictionary.instance.SignatureOpponent(4) + new Vector3(0.65f, 0, 0), "Time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
            }
        }
    }

    public void Finisher()
    {
        GameManager.instance.DisableGrapple(); 
        anim_character.SetBool("Special", true);
        if (enum_charType == eCharacterType.User)
        {
            // The lifetime finisher count persists in PlayerPrefs. Achievements fire only when the
            // new count equals exactly 1 or exactly 10.
            PlayerPrefs.SetInt(StaticVariables.sv_iprefFinisherCount, (PlayerPrefs.GetInt(StaticVariables.sv_iprefFinisherCount) + 1)); //checking once
            if (PlayerPrefs.GetInt(StaticVariables.sv_iprefFinisherCount) == 1)
            {
                if (AchievementUnlockHandler.myScript)
                {
                    AchievementUnlockHandler.myScript.PerformFirstFinisher_Three();
                }
            }else if (PlayerPrefs.GetInt(StaticVariables.sv_iprefFinisherCount) == 10)
            {
                if (AchievementUnlockHandler.myScript)
                {
                    AchievementUnlockHandler.myScript.PerformTenFinisher_Four();
                }
            }
            // Each side has its own availability flag and meter image; using a finisher clears
            // that side's flag and empties its bar.
            StaticVariables.sv_bfinisherAvailable = false;
            StaticVariables.playerActionState = eCharacterActionState.Finisher;
            // Finisher states are the special index plus 3. The tween below subtracts 3 to find
            // the position, so index 2 gives state 5 and FinisherPlayer(2).
            anim_character.SetInteger("ActionState", StaticVariables.sv_iwrestlerSpecial + 3);
            GameManager.instance.mImg_PlayerFinisherBar.fillAmount = 0;
        }
        else
        {
            StaticVariables.sv_boppFinisherAvailable = false;
            StaticVariables.opponentActionState = eCharacterActionState.Finisher;
            anim_character.SetInteger("ActionState", StaticVariables.sv_iwrestlerSpecial_AI + 3);
            GameManager.instance.mImg_OpponentFinisherBar.fillAmount = 0;
        }

        ///for player
        if (enum_charType == eCharacterType.User)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("position", TakeDownDictionary.instance.FinisherPlayer(anim_character.GetInteger("ActionState") - 3), "Time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
        }
        else //opponent
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("position", TakeDownDictionary.instance.FinisherOpponent(anim_character.GetInteger("ActionState") - 3), "Time", 0.25f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
        }
    }

    /// <summary>
    /// Returns 0 in every case.
    /// </summary>
    public int CornerJumpExecute()
    {
        TXtController.Instance.SpecialMoveTextDisplay(0);
        CameraHandler.Instance.ChangeCameraToCornerJump();
	    if (enum_charType == eCharacterType.User)
	    {
		    StaticVariables.playerActionState = eCharacterActionState.CornerJump;
		    anim_character.SetInteger("ActionState", 0);		//Just in Case to stop any loops
		    anim_character.SetTrigger("CornerJumpMove");
		    // The camera handler receives the stamina deduction as a callback, along with the
		    // state just set.
		    CameraHandler.Instance.SpecialMoveCallBack(script_animCalls.StaminaDeductionAfterSpecial,StaticVariables.playerActionState);

		    iTween.MoveTo(this.gameObject, iTween.Hash("position", TakeDownDictionary.instance.FinisherPlayer(4), "Time", 0.25f, "delay", 0.0f,
			    "easetype", iTween.EaseType.easeInOutCubic));
		    // Both branches give the character the same fixed rotation, whichever side it is on.
		    transform.rotation = Quaternion.Euler(0, 322, 0);
	    }
	    else
	    {
		    StaticVariables.opponentActionState = eCharacterActionState.CornerJump;
		    anim_character.SetInteger("ActionState", 0);		//Just in Case to stop any loops
		    anim_character.SetTrigger("CornerJumpMove");
		    CameraHandler.Instance.SpecialMoveCallBack(script_animCalls.StaminaDeductionAfterSpecial,StaticVariables.opponentActionState);

		    iTween.MoveTo(this.gameObject, iTween.Hash("position", TakeDownDictionary.instance.FinisherOpponent(4), "Time", 0.25f, "delay", 0.0f,
			    "easetype", iTween.EaseType.easeInOutCubic));
		    transform.rotation = Quaternion.Euler(0, 322, 0);
	    }

        // Reduces stamina by 15 through SendMessage, which reaches any component on this object
        // that has a StaminaReduction method.
        gameObject.SendMessage("StaminaReduction", -15);
	    return 0;
    }

    public void SpecialCancelled()
    {
        // Clears the flag that Signature and Finisher raise.
        anim_character.SetBool("Special", false);
    }

    public void SelfGetUpCall()
    {
        script_animCalls.SelfGetUp();
    }

    public void OpponentGetUp()
    {
        script_animCalls.OpponentGetUp();
    }

    public void OpponentIdle()
    {
        script_animCalls.OpponentIdle();
    }

    public void SetCharacterType(eCharacterType _charType)
    {
        enum_charType = _charType;
    }

    public void Dead()
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Death);
        }
        Debug.Log("DEAD: " + this.gameObject.name);
        // ActionState is zeroed before the Dead trigger, as in CornerJumpExecute, so no action
        // value is left set.
        anim_character.SetInteger("ActionState",0);
        anim_character.SetTrigger("Dead");
    }

    #region ONANIMATIONEND //other function calls comes from the animation stuffs called
    public void GoToSceen()
    {
        // The text shown depends on the current ActionState, so it follows the move that just
        // played. The camera returns to default two seconds later.
        TXtController.Instance.SpecialMoveTextDisplay(anim_character.GetInteger("ActionState"));
        CameraHandler.Instance.ChangeCameraToScreen();

        StartCoroutine(DelayToDefaultCamera(2f));
    }

    /// <summary>
    /// This coroutine runs on this MonoBehaviour, so disabling or destroying the object before the
    /// delay ends stops it, and the screen camera stays active.
    /// </summary>
    IEnumerator DelayToDefaultCamera(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        GoToDefaultCam();
    }

    public void GoToDefaultCam()
    {
        CameraHandler.Instance.ChangeCameraToDefault();
    }
    #endregion

    public void SetToDefaultPosition()
    {
        script_navmeshHandler.SetDefaultPosition();
    } //called from animator state

    #region BOOLEAN_METHODS
    #region FOR_CHARACTER
    /// <summary>
    /// This is the same AttackState test that Punch and Kick use to ignore new input.
    /// </summary>
    public bool GetStateInfo()
    {
        Anim_Info = anim_character.GetCurrentAnimatorStateInfo(0);
        if (Anim_Info.IsTag("AttackState"))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns true when the character is lying on the floor, in a special move or in a pin.
    /// </summary>
    public bool GetCurrentStateInfo()
	{
		Anim_Info = anim_character.GetCurrentAnimatorStateInfo(0);
		if (Anim_Info.IsTag("LayOnFloor") || Anim_Info.IsTag("Special") || Anim_Info.IsTag("Pin"))
			return true;
		else
			return false;
	}

    public bool IsLayDownState()
    {
        Anim_Info = anim_character.GetCurrentAnimatorStateInfo(0);
        if (Anim_Info.IsTag("LayOnFloor"))
            return true;
        else
            return false;
    }

    public bool GetOpponentSpecialState()
    {
        return script_animCalls.ReturnOpponentSpecialState();
    }
    #endregion

    #region FOR_OPPONENT
    public bool GetOpponentDownInfo()
    {
        return script_animCalls.IsOpponentDown();
    }
    #endregion
    #endregion

    #region Pin_Event
    public void PinAnimation()
    {
        // A running tween is stopped first; otherwise it would keep moving the character after it
        // is snapped to the pin transform below.
        if (this.gameObject.GetComponent<iTween>())
        {
            iTween.Stop(this.gameObject);
        }
        if (enum_charType == eCharacterType.User)
        {
            anim_character.SetInteger("ActionState", -3);
            CameraHandler.Instance.ChangeToPinCamera(enum_charType);
            // The pin spot is looked up by the selected wrestler index: the user uses
            // sv_iselectedWrestler with the player table, and the opponent uses
            // sv_iselectedAIWrestler with the opponent table.
            transform.position = TakeDownDictionary.instance.ReturnPlayerPinTransform(StaticVariables.sv_iselectedWrestler).position;
            transform.rotation = TakeDownDictionary.instance.ReturnPlayerPinTransform(StaticVariables.sv_iselectedWrestler).rotation;
            script_animCalls.OpponentPinned();
        }
        else {
            anim_character.SetInteger("ActionState", -3);
            CameraHandler.Instance.ChangeToPinCamera(enum_charType);
            transform.position = TakeDownDictionary.instance.ReturnOppPinTransform(StaticVariables.sv_iselectedAIWrestler).position;
            transform.rotation = TakeDownDictionary.instance.ReturnOppPinTransform(StaticVariables.sv_iselectedAIWrestler).rotation;
            script_animCalls.OpponentPinned();
        }
        
        TXtController.Instance.SpecialMoveTextDisplay(8);  
    }

    public void PinEventSuccess()
    {
        Debug.Log("PinEventSuccess");
        if (enum_charType == eCharacterType.User)
        {
            Debug.Log("PLAYER WON");
            TXtController.Instance.WinTextShow();
            // A user win starts the level-complete UI coroutine, plays the win animation,
            // deactivates the opponent and places the winner at a fixed position and rotation.
            StartCoroutine(GameManager.instance.LevelCompleteUI(5));
            StaticVariables.playerActionState = eCharacterActionState.Winner;
            anim_character.SetTrigger("Win");
            script_animCalls.DeactivateOpponent();
            CameraHandler.Instance.WinCamera();
            transform.position = new Vector3(-0.164f, 1.459f, -0.288f);
            transform.rotation = Quaternion.Euler(0, 331.13f, 0);
            if (SoundsHandler.Instance)
            {
                SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.CrowdCheer);
            }
        }
        else
        {
            Debug.Log("AI WON");
            // When the opponent wins, the resume-video page is offered only if tutorial progress
            // has reached 12 and sv_bwatchVideoCall is false; otherwise WatchVideoClose runs
            // directly.
            if (PlayerPrefs.GetInt(StaticVariables.sv_iprefTutorialDone) >= 12)
            {
                if (!StaticVariables.sv_bwatchVideoCall)
                {
                    InGameUIManager.Instance.ShowResumeVideoPage();
                }
                else
                {
                    GameManager.instance.WatchVideoClose();
                }
            }
            else
            {
                GameManager.instance.WatchVideoClose();
            }
            if (SoundsHandler.Instance)
            {
                SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.CrowdSad);
            }
        }
    }

    public void PinEventFail()
    {
        script_animCalls.ThisCharacterPinFailed();
    }
    #endregion

    public void Revive()
    {
        script_animCalls.Revive();
    }

    void SetPlayerPrefs()
    {
	    // Writes 0 only when the key is absent, so an existing lifetime count is never reset.
	    if (!PlayerPrefs.HasKey(StaticVariables.sv_iprefFinisherCount))
		    PlayerPrefs.SetInt(StaticVariables.sv_iprefFinisherCount, 0);
    }

    public bool GetOpponentPinInfo()
    {
        return script_animCalls.IsOpponentPinned();
    }
    #endregion
}

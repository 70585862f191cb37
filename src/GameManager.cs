/*
 * Runs one wrestling match scene: it spawns the player and opponent wrestlers, keeps the health,
 * stamina and finisher bars filled, shows the counter and jump buttons, and runs the timed pin
 * mini-game. A pin challenge starts with ActivatePinChallenge, which places a random green tap
 * region and sends a pointer back and forth across the bar with iTween. Each tap is judged by
 * InputStopPin, while the PinTimeDelay coroutine in _pinTimerCoroutine counts down when no tap
 * arrives; both feed PinCountDown and report the outcome through the stored PinCallBack. Tutorial
 * progress in PlayerPrefs (at most 12) selects slower pointers, wider regions, longer timers and
 * on-screen tap hints.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Signature of the pin result callback; true means the pin challenge went the caller's way,
	/// false that it was lost or abandoned.
	/// </summary>
	public delegate void CallBack( bool _isSuccess );
	/// <summary>
	/// Set by CallBackRef or InputStopPin and later invoked from PinTimeDelay, ResultOfPinDelay and
	/// CountDownToWin, so one of those two must be called before a pin outcome can be reported.
	/// </summary>
	private CallBack PinCallBack;
	/// <summary>
	/// Singleton reference: the first GameManager to be enabled claims it, and it is cleared only
	/// if this same object is disabled.
	/// </summary>
	public static GameManager instance;
	float Scaledval;
	#region PublicMethods
	public Image mImg_Counter;
	public Image mImg_PlayerFinisherBar, mImg_OpponentFinisherBar;
	public Image mImg_PlayerHealthBar;
	public Image mImg_OpponentHealthBar;
	public Image mImg_PlayerStaminaBar;
	public Image mImg_OpponentStaminaBar;

	[Header ("PinBar Objects")]
	public GameObject m_gPinBarPanel;
	[Header ("PinBar Objects")]
	public GameObject m_gBtnPin;
	public Image mImg_tapRegion, mImg_pinPointer;
	[Header ("In Game UI")]
	public Text mText_pinCountDown;
	[Header ("In Game UI")]
	public Text mText_levelNumberDisplay;
	public Text mtext_staminaLowIndicator;
	[Header ("Controls UI")]
	public Image mImg_btnGrapple;
	[Header ("Controls UI")]
	public Image mImg_btnCornerJump;

	/// <summary>
	/// Number of pin counts so far (0 to 3); the miss handlers set it to 4 once a result is fixed,
	/// which keeps InputStopPin's guard of 3 or more rejecting further taps.
	/// </summary>
	[HideInInspector]
	public int mi_pinCount;
    Animator OpponentAnimator;
    Animator lowStaminaAnimator;
	AnimationCalls script_animCalls;
	PlayerController script_playerController;
	void OnEnable () {	
		if (instance == null) {
			instance = this;
		}
	}
	void OnDisable () {
		if (instance == this) {
			instance = null;
		}
	}
	/// <summary>
	/// Once tutorial progress reaches 12 the wrestlers are spawned from prefabs; below that the
	/// scene's own wrestlers are used, which Start then finds by tag.
	/// </summary>
	void Awake() {
		if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) >= 12) {
			InstantiatePlayer ();
			InstantiateOpponent ();
		}		
	}
    public List<GameObject> pref_playerCharacters;
    public List<GameObject> pref_opponentCharacters;

   
    #endregion

    #region PrivateMethods

    /// <summary>
    /// Successful in-region taps still needed to end the pin; reset to 3 by ActivatePinChallenge
    /// and forced to 0 in the tutorial while the player is pinned.
    /// </summary>
    private int _itapAttempts = 3;
	/// <summary>
	/// While true and in the tutorial, Update colours the tap hint and may pause the pointer;
	/// SetTapRegionWidthAndPosition sets it and DeactivatePinChallenge clears it.
	/// </summary>
	bool _isCheckTapRegion;
	[Header ("Counter tap Rect Region")]
	public RectTransform mrect_counterRegion;
	/// <summary>
	/// World-space bounds of the counter region, cached once in Start and used by
	/// ActivateCounterBtn to place the counter button.
	/// </summary>
	Bounds box2D_bounds;

	#endregion
	/// <summary>
	/// Left and right anchored-x edges of the current green tap region, recomputed by every
	/// SetTapRegionWidthAndPosition call and compared with the pointer's anchored x.
	/// </summary>
	float xMinLimit;
	float xMaxLimit;
	/// <summary>
	/// Handle of the running PinTimeDelay; null means no pin timer is active, and every restart
	/// stops the old one first so only one timer runs at a time.
	/// </summary>
	Coroutine _pinTimerCoroutine = null;
	int _itapMisses;
	int _itapGot;
	public Text mtext_tapNow;

	// Use this for initialization
	void Start () {
		Debug.Log ("Wrestler: "+StaticVariables.sv_iselectedWrestler);
		Debug.Log ("Special: "+StaticVariables.sv_iwrestlerSpecial);
		_isCheckTapRegion = false;
		if (SoundsHandler.Instance) {
			SoundsHandler.Instance.OnChangeBGSound ( eBGSoundSource.GamePlay );
		}
		lowStaminaAnimator = mtext_staminaLowIndicator.gameObject.GetComponent<Animator> ();
		lowStaminaAnimator.enabled = false;
		// Start relies on scene objects tagged Opponent and Player existing, whether spawned in
		// Awake or placed in the scene.
		OpponentAnimator = GameObject.FindGameObjectWithTag ("Opponent").gameObject.GetComponent<Animator> ();
		// The tutorial places its wrestlers in the scene, so its opponent is the tagged one.
		_aiObj = OpponentAnimator.gameObject;
		script_animCalls = GameObject.FindGameObjectWithTag ("Opponent").gameObject.GetComponent<AnimationCalls> ();
		script_playerController = GameObject.FindGameObjectWithTag ("Player").gameObject.GetComponent<PlayerController> ();
		DeactivateCounterBtn ();
		// Sizing the collider to the rect's sizeDelta makes its bounds match the visible counter
		// region before those bounds are cached.
		mrect_counterRegion.GetComponent<BoxCollider2D> ().size = new Vector2 (mrect_counterRegion.sizeDelta.x, mrect_counterRegion.sizeDelta.y);
		box2D_bounds = mrect_counterRegion.GetComponent<BoxCollider2D> ().bounds;
		StaticVariables.inGameUIstate = eInGameUIState.Gameplay;
		// Career mode shows the saved level number; quick mode always shows 8 and turns the label
		// 90 degrees about z.
		if (PlayerPrefs.GetString (StaticVariables.Gamemodestring) == "carrer") {
			mText_levelNumberDisplay.text = PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel).ToString ();
		} else if (PlayerPrefs.GetString (StaticVariables.Gamemodestring) == "quick") {
			mText_levelNumberDisplay.text = (8).ToString ();
			mText_levelNumberDisplay.gameObject.transform.rotation = Quaternion.Euler (0, 0, 90);
		}
	}
	// Update is called once per frame
	void Update () {
		// Tutorial-only hint: green text while the pointer's x lies inside [xMinLimit, xMaxLimit],
		// red otherwise.
		if (_isCheckTapRegion && PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12) {
			if (mImg_pinPointer.rectTransform.anchoredPosition.x >= xMinLimit) {

				if (mImg_pinPointer.rectTransform.anchoredPosition.x <= xMaxLimit) {
					mtext_tapNow.color = new Color32 (0x7F, 0xCC, 0x29, 0xFF);
					mtext_tapNow.text = "Tap now within the green region";
					if (gameObject.GetComponent<iTween> ()) {
					// Once the pointer is at least 30 units past the region's left edge and still
					// inside it, the ping-pong tween is paused so the pointer waits in the green
					// area for the tap.
					if (mImg_pinPointer.rectTransform.anchoredPosition.x >= xMinLimit + 30) {
						if (mImg_pinPointer.rectTransform.anchoredPosition.x <= xMaxLimit) {
							iTween.Pause (gameObject);
						}
					}
					}
				} else {
					mtext_tapNow.color = Color.red;
					mtext_tapNow.text = "Do not Tap";
				}
			} else {
				mtext_tapNow.color = Color.red;
				mtext_tapNow.text = "Do not Tap";
			}
		}
	}
		
	#region Public Methods
	public void DeactivateCounterBtn()
	{
		mImg_Counter.gameObject.SetActive(false);
	}

	/// <summary>
	/// Receives each value iTween produces between -178 and 178 and moves only the pointer's x, and
	/// only while the pin panel is shown.
	/// </summary>
	void MovePinPointer(float _value)
	{
		if (m_gPinBarPanel.activeInHierarchy) {
			mImg_pinPointer.rectTransform.anchoredPosition = new Vector2 (_value, mImg_pinPointer.rectTransform.anchoredPosition.y);
		}
	}

	public void RevivePlayerHealthBar(float maxHealth)
	{
		mImg_PlayerHealthBar.fillAmount = maxHealth;
	}

	/// <summary>
	/// Subtracting the negated value adds _damageVal to the fill, and the stamina setters below
	/// work the same way; Image.fillAmount stays within 0 to 1.
	/// </summary>
	public void SetPlayerHealthBar(float _damageVal)
	{
		mImg_PlayerHealthBar.fillAmount -= - _damageVal ;
	}

	public void SetOpponentHealthBar(float _damageVal)
	{
		mImg_OpponentHealthBar.fillAmount -= - _damageVal ;
	}

	public void SetPlayerStaminaBar(float _staminaval)
	{
		mImg_PlayerStaminaBar.fillAmount -= - _staminaval ;
	}

	public void SetOpponentStaminaBar(float _staminaval)
	{
		mImg_OpponentStaminaBar.fillAmount -= - _staminaval ;
	}

	/// <summary>
	/// Subtracts _finisherval from the fill, so a negative argument fills the bar; when the fill
	/// reaches 1 the global finisher flag is raised, and nothing here lowers it again.
	/// </summary>
	public void SetPlayerFinisherBar(float _finisherval)
	{
		mImg_PlayerFinisherBar.fillAmount -= _finisherval ;
		if (mImg_PlayerFinisherBar.fillAmount >= 1) {
			StaticVariables.sv_bfinisherAvailable = true;
		}
	}

	public void SetOpponentFinisherBar(float _finisherval)
	{
		mImg_OpponentFinisherBar.fillAmount -= _finisherval ;
		if (mImg_OpponentFinisherBar.fillAmount >= 1) {
			StaticVariables.sv_boppFinisherAvailable = true;
		}
	}

	/// <summary>
	/// Picks a uniformly random world position inside the cached counter bounds, moves the counter
	/// image there, then shows it.
	/// </summary>
	public void ActivateCounterBtn()
	{
		Vector2 pos = new Vector2 (UnityEngine.Random.Range (box2D_bounds.min.x, box2D_bounds.max.x), UnityEngine.Random.Range (box2D_bounds.min.y, box2D_bounds.max.y));
		mImg_Counter.GetComponent<RectTransform> ().transform.position = pos;
		mImg_Counter.gameObject.SetActive(true);
	}

	public void ActivatePinButton ()
	{
		if (!m_gBtnPin.activeInHierarchy) {
			m_gBtnPin.gameObject.SetActive( true );
		}
	}

	public void DeactivatePinButton ()
	{
		if (m_gBtnPin.activeInHierarchy) {
			m_gBtnPin.gameObject.SetActive ( false );
		}
	}

	public void CallBackRef ( CallBack _ref )
	{
		PinCallBack = _ref;
	}

	/// <summary>
	/// Pin timeout: if no tap restarts it within _delay seconds, the pin counts one more when the
	/// player is pinned, or ends the challenge when they are not.
	/// </summary>
	IEnumerator PinTimeDelay ( float _delay )
	{
		yield return new WaitForSeconds ( _delay );
		// Only the player-pinned case keeps counting here; the _pinTimerCoroutine check skips the
		// tick if the timer has already been cleared.
		if ( StaticVariables.playerActionState == eCharacterActionState.Pinned ) {
			if (_pinTimerCoroutine != null) {
				StopCoroutine ( _pinTimerCoroutine );
				_pinTimerCoroutine = null;
				// Below 3 counts the timer rearms itself, 1000 seconds in the tutorial and 3
				// otherwise, and a new tap region is drawn; at 3 the player has lost the pin.
				if ( mi_pinCount < 3 ) {
					PinCountDown ();
					if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12) {
						_pinTimerCoroutine = StartCoroutine (PinTimeDelay (1000f));
					} else {
						_pinTimerCoroutine = StartCoroutine (PinTimeDelay (3f));
					}
					SetTapRegionWidthAndPosition ();
				} else {
					// Lost Pin
					PinCallBack ( false );
					_pinTimerCoroutine = null;
					DeactivatePinChallenge();
				}
			}
		} else {
			// The player is not pinned; a false result is reported only if the pin panel is still
			// open, and the challenge is then closed.
			if ( m_gPinBarPanel.activeInHierarchy ) {
				PinCallBack ( false );
			}
			_pinTimerCoroutine = null;
			DeactivatePinChallenge ();
		}
	}
		
	/// <summary>
	/// Starts a pin from a zero count; region placement, the attempt reset and the timer happen
	/// only if the panel was hidden, so a second call while it is open only zeroes the count.
	/// </summary>
	public void ActivatePinChallenge()
	{
		mi_pinCount = 0;
		if (!m_gPinBarPanel.activeInHierarchy) {
			m_gPinBarPanel.gameObject.SetActive(true);
			_itapAttempts = 3;
			SetTapRegionWidthAndPosition ();
			if ( _pinTimerCoroutine == null ) {
				if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12) {
					_pinTimerCoroutine = StartCoroutine (PinTimeDelay (1000f));
				} else {
					_pinTimerCoroutine = StartCoroutine (PinTimeDelay (3f));
				}
			}
		}
	}

	/// <summary>
	/// Stops the pointer tween and hides the panel; it does not stop _pinTimerCoroutine, so callers
	/// that need the timer gone stop it themselves.
	/// </summary>
	public void DeactivatePinChallenge()
	{
		_isCheckTapRegion = false;
		if (gameObject.GetComponent<iTween> ()) {
			iTween.Stop (gameObject);
		}
		m_gPinBarPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Judges one tap on the pin bar: it freezes the pointer, tests its x against the green region,
	/// and then advances, wins or loses the pin depending on which wrestler is pinned.
	/// </summary>
	public void InputStopPin ( CallBack _callBack )
	{
		if ( mi_pinCount >= 3 ) {
			return;
		}
		Debug.Log ("Stop Pin  pointer movement");
		PinCallBack = _callBack;
		if (gameObject.GetComponent<iTween> ()) {
			iTween.Stop (gameObject);
		}
		// Inside the region: one attempt is used. For example, with the opponent pinned, taps one
		// and two leave 2 and 1 attempts and count the pin to 1 and 2, and tap three reaches 0
		// attempts, counts 3 and reports success after 2 seconds.
		if (mImg_pinPointer.rectTransform.anchoredPosition.x >= xMinLimit) {

			if (mImg_pinPointer.rectTransform.anchoredPosition.x <= xMaxLimit) {
				_itapAttempts -= 1;
				// In the tutorial a single good tap frees a pinned player, and the punch-kick flag
				// is cleared.
				if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12 && StaticVariables.playerActionState == eCharacterActionState.Pinned) {
					_itapAttempts = 0;
					StaticVariables.sv_bisPunchKick = false;
				}
				if (_itapAttempts <= 0) {
					DeactivatePinChallenge ();
					if ( _pinTimerCoroutine != null ) {
						StopCoroutine ( _pinTimerCoroutine );
						_pinTimerCoroutine = null;
					}
					
					// With no attempts left a pinned player has escaped and success is reported at
					// once; a pinned opponent gets the final count first.
					if (StaticVariables.playerActionState == eCharacterActionState.Pinned) {
						StartCoroutine(ResultOfPinDelay ( 0, true ));
					} else if (StaticVariables.opponentActionState == eCharacterActionState.Pinned) {
						PinCountDown ();
						StartCoroutine(ResultOfPinDelay ( 2, true ));
						// Tutorial step 8 moves on to step 9 when the player wins this pin.
						if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) == 8) {
							PlayerPrefs.SetInt (StaticVariables.sv_iprefTutorialDone, 9);
							TutorialManager.Instance.ShowTutorial (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone));
						}
					}
				} else {
					// Attempts remain: the timer restarts (6 seconds in the tutorial, 3 otherwise)
					// and a fresh region is drawn; the timer restart and the extra count happen
					// only if a timer was running.
					if ( _pinTimerCoroutine != null ) {
						StopCoroutine ( _pinTimerCoroutine );
						_pinTimerCoroutine = null;
						if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12) {
							_pinTimerCoroutine = StartCoroutine (PinTimeDelay (6f));
						} else {
							_pinTimerCoroutine = StartCoroutine (PinTimeDelay (3f));
						}
						if (StaticVariables.opponentActionState == eCharacterActionState.Pinned) {
							PinCountDown ();
						}
					}
					SetTapRegionWidthAndPosition ();
				}
			} else {
				// Miss Pin
				if (StaticVariables.playerActionState == eCharacterActionState.Pinned) {
					// A miss while the player is pinned adds a count through PlayerPinnedMiss; a
					// miss while the opponent is pinned ends the pin at once as a failure.
					PlayerPinnedMiss ();
				} else if (StaticVariables.opponentActionState == eCharacterActionState.Pinned) {
					if ( _pinTimerCoroutine != null ) {
						StopCoroutine ( _pinTimerCoroutine );
						_pinTimerCoroutine = null;
					}
					OpponentPinnedMiss ();
				}
			}
		} else {
			if (StaticVariables.playerActionState == eCharacterActionState.Pinned) {
				PlayerPinnedMiss ();
			} else if (StaticVariables.opponentActionState == eCharacterActionState.Pinned) {
				if ( _pinTimerCoroutine != null ) {
					StopCoroutine ( _pinTimerCoroutine );
					_pinTimerCoroutine = null;
				}
				OpponentPinnedMiss ();
			}
		}
	}
	#endregion

	#region PrivateMethods
	/// <summary>
	/// Draws a new tap region and restarts the pointer sweep; the pointer needs 3 seconds per pass
	/// in the tutorial and 2 otherwise.
	/// </summary>
	void SetTapRegionWidthAndPosition()
	{
		if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12) {
			mg_pointMoveTime = 3f;
		} else {
			mg_pointMoveTime = 2f;
		}
		RectTransform _tapRect = mImg_tapRegion.rectTransform;
		

		if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12) {
			_isCheckTapRegion = true;
			// Int Random.Range excludes its upper bound, so widths are 60 to 79 in the tutorial
			// and 35 to 64 otherwise.
			_tapRect.sizeDelta = new Vector2 (UnityEngine.Random.Range (60, 80), _tapRect.sizeDelta.y);
		} else {
			_tapRect.sizeDelta = new Vector2 (UnityEngine.Random.Range (35, 65), _tapRect.sizeDelta.y);
		}

		float _tapRectWidth = _tapRect.sizeDelta.x;
		if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12) {
			// The centre is kept half a width inside the bar's edges; for example, width 60 in the
			// tutorial gives a centre between -95 and 148, and a centre of 20 gives limits 20 - 30
			// = -10 and 20 + 30 = 50.
			_tapRect.anchoredPosition = new Vector2 (UnityEngine.Random.Range ((-125 + (_tapRectWidth / 2f)), (178 - (_tapRectWidth / 2f))), _tapRect.anchoredPosition.y);
		} else {
			_tapRect.anchoredPosition = new Vector2 (UnityEngine.Random.Range ((-178 + (_tapRectWidth / 2f)), (178 - (_tapRectWidth / 2f))), _tapRect.anchoredPosition.y);
		}
		float _xPos = _tapRect.anchoredPosition.x;
		xMinLimit = _xPos - ( _tapRectWidth / 2f );
		xMaxLimit = _xPos + ( _tapRectWidth / 2f );

		// The pointer restarts at the left end, -178, matching the tween's "from" value so it does
		// not jump when the tween begins.
		mImg_pinPointer.rectTransform.anchoredPosition = new Vector3 ( -178f, mImg_pinPointer.rectTransform.anchoredPosition.y );

		// Linear ping-pong from -178 to 178 that calls MovePinPointer on this object every update
		// until DeactivatePinChallenge stops it.
		iTween.ValueTo(gameObject, iTween.Hash("Name", "PinPoiner", "from", -178, "to", 178, "Time", mg_pointMoveTime, "easetype", iTween.EaseType.linear, "delay", 0, "OnUpdate", "MovePinPointer", "LoopType", iTween.LoopType.pingPong));
	}

	public void DisableGrapple() {
        mImg_btnGrapple.gameObject.SetActive(false);
    }

	public void EnableGrapple(){
        mImg_btnGrapple.gameObject.SetActive(true);
    }

	float mg_pointMoveTime;
	/// <summary>
	/// Records the level-fail state at once unless the tutorial is showing, then opens the fail
	/// page after _delay seconds.
	/// </summary>
	public IEnumerator LevelFailUI ( float _delay )
	{
		if (StaticVariables.inGameUIstate != eInGameUIState.Tutorial) {
			StaticVariables.inGameUIstate = eInGameUIState.LevelFail;
		}
		yield return new WaitForSeconds ( _delay );
		InGameUIManager.Instance.ShowLevelFailPage ();
	}

	public IEnumerator LevelCompleteUI ( float _delay )
	{
		if (StaticVariables.inGameUIstate != eInGameUIState.Tutorial) {
			StaticVariables.inGameUIstate = eInGameUIState.LevelWin;
		}
		yield return new WaitForSeconds ( _delay );
		InGameUIManager.Instance.ShowLevelCompletePage ();
	}

	/// <summary>
	/// Cycles the selected wrestler 1, 2, 3 and back to 1, then reloads scene index 0.
	/// </summary>
	public void RetryGame() {
		StaticVariables.sv_iselectedWrestler += 1;
		if (StaticVariables.sv_iselectedWrestler > 3) {
			StaticVariables.sv_iselectedWrestler = 1;
		}
		SceneManager.LoadScene ( 0 );
	}

	/// <summary>
	/// The active state and the raycast flag are set together so the jump button is both visible
	/// and clickable, or neither.
	/// </summary>
	public void ActivateJumpButton ()
	{
		mImg_btnCornerJump.gameObject.SetActive ( true );
		mImg_btnCornerJump.raycastTarget = true;
	}

	public void DeactivateJumpButton ()
	{
		mImg_btnCornerJump.gameObject.SetActive ( false );
		mImg_btnCornerJump.raycastTarget = false;
	}
	#endregion

	/// <summary>
	/// Adds one pin count, closes the challenge at 3, plays the count sound for that number and
	/// pops the number label from zero to full scale over 1 second.
	/// </summary>
	void PinCountDown ()
	{
		mi_pinCount += 1;
		if ( mi_pinCount >= 3 ) {
			DeactivatePinChallenge ();
		}
		if (SoundsHandler.Instance) {
			SoundsHandler.Instance.OnPlayEffect ( eEffectSoundSource.PinCount , mi_pinCount );
		}
		mText_pinCountDown.transform.localScale = Vector3.zero;
		mText_pinCountDown.text = mi_pinCount.ToString ();
		iTween.ScaleTo ( mText_pinCountDown.gameObject , iTween.Hash ( "Scale" , Vector3.one , "Time" , 1f ) );
	}

	/// <summary>
	/// Auto pin count: each run counts once after _delay and reschedules itself 2 seconds later, so
	/// from a zero count with delay d the counts land at d, d+2 and d+4.
	/// </summary>
	public IEnumerator CountDownToWin ( float _delay )
	{
		yield return new WaitForSeconds ( _delay );
		PinCountDown ();
		if (mi_pinCount < 3) {
			StartCoroutine (CountDownToWin (2f));
		} else {
			// One second after the third count the label is hidden and the callback reports false
			// if the player is knocked out, true if the AI is, and nothing if neither.
			yield return new WaitForSeconds (1f);
			mText_pinCountDown.transform.localScale = Vector3.zero;
			if (StaticVariables.playerActionState == eCharacterActionState.KnockOut || StaticVariables.sv_bisPlayerKnockedOut) {
				Debug.Log ("Player Knocked out");
				PinCallBack (false);
			} else if (StaticVariables.opponentActionState == eCharacterActionState.KnockOut || StaticVariables.sv_bisAiKnockedOut) {
				Debug.Log ("AI Knocked out: ");
				PinCallBack (true);
			}
		}
	}

	public IEnumerator RemovePinCountDelay ( float _delay )
	{
		yield return new WaitForSeconds ( _delay );
		mText_pinCountDown.gameObject.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Delays reporting _pinResult through PinCallBack by _delay seconds.
	/// </summary>
	IEnumerator ResultOfPinDelay (float _delay, bool _pinResult)
	{
		yield return new WaitForSeconds ( _delay );
		PinCallBack ( _pinResult );
	}

	/// <summary>
	/// A miss by a pinned player: below 3 counts it adds a count and restarts the timer if one was
	/// running, then draws a new region; at 3 or more it closes the pin and reports a loss after 2
	/// seconds.
	/// </summary>
	void PlayerPinnedMiss ()
	{
		if (mi_pinCount < 3) {
			if ( _pinTimerCoroutine != null ) {
				StopCoroutine ( _pinTimerCoroutine );
				_pinTimerCoroutine = null;
				if (PlayerPrefs.GetInt (StaticVariables.sv_iprefTutorialDone) <= 12) {
					_pinTimerCoroutine = StartCoroutine (PinTimeDelay (6f));
				} else {
					_pinTimerCoroutine = StartCoroutine (PinTimeDelay (3f));
				}
				PinCountDown ();
			}
			SetTapRegionWidthAndPosition ();
		} else {
			Debug.Log ("PLAYER LOST PIN");
			DeactivatePinChallenge ();
			StartCoroutine( ResultOfPinDelay ( 2f, false ));
			// A count of 4 keeps InputStopPin rejecting taps until a new challenge resets the
			// count.
			mi_pinCount = 4;
		}
	}

	/// <summary>
	/// Any miss while the opponent is pinned ends the pin immediately as a failure.
	/// </summary>
	void OpponentPinnedMiss ()
	{
		DeactivatePinChallenge ();
		StartCoroutine(ResultOfPinDelay ( 0, false ));
		mi_pinCount = 4;
	}

	/// <summary>
	/// Fail path when the revive video is closed: the opponent is moved to its fixed spot and plays
	/// its win trigger, the win camera and lose text are shown, and the fail page follows 5 seconds
	/// later.
	/// </summary>
	public void WatchVideoClose()
	{
		AfterPlayerLostPosition ();
		StartCoroutine (instance.LevelFailUI (5f));
		StaticVariables.opponentActionState = eCharacterActionState.Winner;
		OpponentAnimator.SetTrigger ("Win");
		script_animCalls.DeactivateOpponent ();
		CameraHandler.Instance.WinCamera ();
		TXtController.Instance.loseTextShow ();
	}

	/// <summary>
	/// Success path of the revive video: the player is revived and the in-game UI is told the video
	/// was watched.
	/// </summary>
	public void ResumeVideoSuccess()
	{
		script_playerController.RevivePlayer ();
		InGameUIManager.Instance.ResumeVideoWatched ();
	}

	GameObject _playerObj;
	GameObject _aiObj;
	/// <summary>
	/// Quick mode spawns the prefab at sv_iselectedWrestler; career mode uses the saved career
	/// wrestler index, each at its prefab's own position.
	/// </summary>
	public void InstantiatePlayer(){

		if (PlayerPrefs.GetString (StaticVariables.Gamemodestring) == "quick") {
			_playerObj = Instantiate(pref_playerCharacters[StaticVariables.sv_iselectedWrestler], pref_playerCharacters[StaticVariables.sv_iselectedWrestler].transform.position, Quaternion.identity);
		} else {
			_playerObj = Instantiate(pref_playerCharacters[PlayerPrefs.GetInt(StaticVariables.Carrer_Player)], pref_playerCharacters[PlayerPrefs.GetInt(StaticVariables.Carrer_Player)].transform.position, Quaternion.identity);
			// The special's animation and the pin spot read the spawned wrestler's index and special.
			StaticVariables.sv_iselectedWrestler = PlayerPrefs.GetInt(StaticVariables.Carrer_Player);
			CharSelectionHandler.SetSpecialMove_Val_Player();
		}

	}
	public int enemy = 0;
	/// <summary>
	/// Draws a random index from 0 to 9 and redraws while it equals the selected wrestler, so enemy
	/// never matches the player's index.
	/// </summary>
	void CheckEnemy()
	{
		enemy = UnityEngine.Random.Range (0, 10);
		if(enemy == StaticVariables.sv_iselectedWrestler)
		{
			CheckEnemy ();
		}
	}

	/// <summary>
	/// Spawns the opponent for the current mode and, in career mode, sets its difficulty and
	/// special move from the saved level.
	/// </summary>
	public void InstantiateOpponent(){
		int rand_opponent = 0;
		Debug.Log ("GAMEMODE: " + PlayerPrefs.GetString (StaticVariables.Gamemodestring));
		Debug.Log ("Instantiate value: " + (PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) - 1 == PlayerPrefs.GetInt (StaticVariables.Carrer_Player) ? PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) : PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) - 1));
		Debug.Log ("(PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) - 1):" + (PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) - 1));
		Debug.Log ("PlayerPrefs.GetInt (StaticVariables.Carrer_Player):" + (PlayerPrefs.GetInt (StaticVariables.Carrer_Player)));
		if (PlayerPrefs.GetString (StaticVariables.Gamemodestring) == "quick") {
			print (StaticVariables.sv_iselectedWrestler);
			CheckEnemy();
			StaticVariables.sv_iselectedAIWrestler = enemy;
			_aiObj = Instantiate(pref_opponentCharacters[StaticVariables.sv_iselectedAIWrestler], pref_opponentCharacters[StaticVariables.sv_iselectedAIWrestler].transform.position, Quaternion.identity);
		} else if (PlayerPrefs.GetString (StaticVariables.Gamemodestring) == "carrer") {
			if (PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) <= 9) {
				// Levels 1 to 9 use prefab level-1, or level when that would match the player's
				// wrestler; for example, level 3 with career wrestler 2 spawns prefab 3 and with
				// wrestler 0 spawns prefab 2.
				_aiObj = Instantiate(pref_opponentCharacters[PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentLevel) - 1 == PlayerPrefs.GetInt(StaticVariables.Carrer_Player) ? PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) : PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentLevel)-1], pref_opponentCharacters[0].transform.position, Quaternion.identity);
			}
			// Difficulty rises from 0 at level 1 to 1 at level 5, falls to 0.65 at level 6 and
			// climbs again; levels 10 to 15 spawn their own opponent inside the switch.
			switch (PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel)) {
			case 1:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty = 0.0f;
				SetSpecialMove_Val_AI (0);
				break;
			case 2:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =0.05f;
				SetSpecialMove_Val_AI (1);
				break;
			case 3:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =0.05f;
				SetSpecialMove_Val_AI (2);
				break;
			case 4:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =0.55f;
				SetSpecialMove_Val_AI (3);
				break;
			case 5:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =1f;
				SetSpecialMove_Val_AI (4);
				break;
			case 6:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =0.65f;
				SetSpecialMove_Val_AI (5);
				break;
			case 7:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =0.7f;
				SetSpecialMove_Val_AI (6);
				break;
			case 8:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =0.75f;
				SetSpecialMove_Val_AI (7);
				break;
			case 9:
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =0.75f;
				SetSpecialMove_Val_AI (9);
				break;
			case 10:
				// Level 10 uses prefab 9, or prefab 0 when the player's wrestler is 9.
				_aiObj = Instantiate(pref_opponentCharacters[PlayerPrefs.GetInt(StaticVariables.sv_iprefCurrentLevel) - 1 == PlayerPrefs.GetInt(StaticVariables.Carrer_Player) ? 0 : PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) - 1], pref_opponentCharacters[PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) - 1 == PlayerPrefs.GetInt (StaticVariables.Carrer_Player) ? 0 : PlayerPrefs.GetInt (StaticVariables.sv_iprefCurrentLevel) - 1].transform.position, Quaternion.identity);
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =1f;
				SetSpecialMove_Val_AI (9);
				break;
			case 11:
				_aiObj = Instantiate(pref_opponentCharacters[6], pref_opponentCharacters[6].transform.position, Quaternion.identity);
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =1f;
				SetSpecialMove_Val_AI (6);
				break;
			case 12:
				// Levels 12 to 14 draw a random prefab from 0 to 8 and substitute a fixed index
				// when the draw equals the player's wrestler.
				rand_opponent = UnityEngine.Random.Range(0, 9);

				_aiObj = Instantiate(pref_opponentCharacters[rand_opponent == PlayerPrefs.GetInt(StaticVariables.Carrer_Player) ? 6 : rand_opponent],
					pref_opponentCharacters[rand_opponent == PlayerPrefs.GetInt(StaticVariables.Carrer_Player) ? 5 : rand_opponent].transform.position, Quaternion.identity);
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =1f;
				SetSpecialMove_Val_AI (2);
				break;
			case 13:
				rand_opponent = UnityEngine.Random.Range(0, 9);

				_aiObj = Instantiate(pref_opponentCharacters[rand_opponent == PlayerPrefs.GetInt(StaticVariables.Carrer_Player) ? 8 : rand_opponent],
					pref_opponentCharacters[rand_opponent == PlayerPrefs.GetInt(StaticVariables.Carrer_Player) ? 5 : rand_opponent].transform.position, Quaternion.identity);
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =1f;
				SetSpecialMove_Val_AI (7);
				break;
			case 14:
				rand_opponent = UnityEngine.Random.Range(0, 9);

				_aiObj = Instantiate(pref_opponentCharacters[rand_opponent == PlayerPrefs.GetInt(StaticVariables.Carrer_Player) ? 5 : rand_opponent],
					pref_opponentCharacters[rand_opponent == PlayerPrefs.GetInt(StaticVariables.Carrer_Player) ? 5 : rand_opponent].transform.position, Quaternion.identity);
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =1f;
				SetSpecialMove_Val_AI (4);
				break;
			case 15:
				rand_opponent = UnityEngine.Random.Range(0, 9);

				_aiObj = Instantiate(pref_opponentCharacters[PlayerPrefs.GetInt(StaticVariables.Carrer_Player)],
					pref_opponentCharacters[PlayerPrefs.GetInt(StaticVariables.Carrer_Player)].transform.position, Quaternion.identity);
				_aiObj.GetComponent<OpponentBehaviour>().AI_Difficulty =1f;
				SetSpecialMove_Val_AI (8);
				break;
			}
				
		}

	}

	/// <summary>
	/// Shows the low-stamina text with its animator for _delay seconds; if the text is already
	/// shown the call returns at once, so overlapping calls do not restart the timer.
	/// </summary>
	public IEnumerator LowStaminaDisplay(float _delay)
	{
		if (mtext_staminaLowIndicator.gameObject.activeInHierarchy){
			yield break;
		}
		lowStaminaAnimator.enabled = true;
		mtext_staminaLowIndicator.gameObject.SetActive (true);
		yield return new WaitForSeconds (_delay);
		lowStaminaAnimator.enabled = false;
		mtext_staminaLowIndicator.gameObject.SetActive (false);

	}
	/// <summary>
	/// Maps 0-3-6 to special 1, 1-4-7 to 2 and 2-5-8 to 3; 9 uses int Random.Range(1, 3), which
	/// yields 1 or 2.
	/// </summary>
	private void SetSpecialMove_Val_AI (int _aiValue) {
		switch (_aiValue + 1) {
		case 1:
		case 4:
		case 7:
			StaticVariables.sv_iwrestlerSpecial_AI = 1;
			break;
		case 2:
		case 5:
		case 8:
			StaticVariables.sv_iwrestlerSpecial_AI = 2;
			break;
		case 3:
		case 6:
		case 9:
			StaticVariables.sv_iwrestlerSpecial_AI = 3;
			break;
		case 10:
			StaticVariables.sv_iwrestlerSpecial_AI = UnityEngine.Random.Range (1, 3);
			break;
		}
	}
	/// <summary>
	/// Places the opponent at a fixed world position and facing for the end-of-match win scene.
	/// </summary>
	public void AfterPlayerLostPosition(){
		_aiObj.transform.position = new Vector3 (-0.164f, 1.459f, -0.288f);
		_aiObj.transform.rotation = Quaternion.Euler (0, 331.13f, 0f);
	}
}

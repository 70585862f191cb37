/*
 * Drives the match camera from a shared state value in StaticVariables.cameraState. The public
 * Change… methods set that state, snap the main camera to a preset Transform, and start an iTween
 * fade that calls Alpha to fade the blink image out. LateUpdate then reads the state each frame
 * and eases the camera pivot (this object's parent) and the camera rotation toward the fighters or
 * fixed points. Special-move presets come from four inspector lists, which Start copies into
 * dictionaries with 1-based keys. A one-shot callback registered by SpecialMoveCallBack is fired
 * and cleared by ShakeCameraOnImpact.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraHandler : MonoBehaviour
{
    /// <summary>
    /// Cached singleton; the getter below fills it lazily with FindObjectOfType when it is null.
    /// </summary>
    public static CameraHandler instance;
    public static CameraHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CameraHandler>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Clearing the cache lets a later Instance call find whichever CameraHandler is active at that
    /// time.
    /// </summary>
    private void OnDisable()
    {
        if (instance != null)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Callback signature used by SpecialMoveCallBack and ShakeCameraOnImpact; it receives the
    /// action state stored alongside it.
    /// </summary>
    public delegate void myDelegate(eCharacterActionState _actionState);       // your delegate
    private myDelegate _CallBack;

    /// <summary>
    /// Set through PlayerIsDown; it chooses the pin-camera rotation and raises the follow point by
    /// one unit in LateUpdate.
    /// </summary>
    [HideInInspector] public bool mb_isPlayerDown;
    [SerializeField] Transform mt_camDefaultPosi;
    [SerializeField] Transform mt_camScreenPosi;
    public Transform mt_playerPinCam;
    public Transform mt_oppPinCam;
    public Transform mt_cornerJumpCam;
    public Transform mt_winCamPosition;

    Camera mainCamera;
    public Image mImg_blink;

    /// <summary>
    /// Inspector lists of camera presets per special move; SetDictionaryValues maps element i to
    /// key i + 1.
    /// </summary>
    [SerializeField] List<Transform> list_playerFocusCamPosi_Signature = new List<Transform>();
    [SerializeField] List<Transform> list_opponentFocusCamPosi_Signature = new List<Transform>();

    [SerializeField] List<Transform> list_playerFocusCamPosi_Finisher = new List<Transform>();
    [SerializeField] List<Transform> list_opponentFocusCamPosi_Finisher = new List<Transform>();

    /// <summary>
    /// Lookup tables filled once in Start; ChangeCameraToSignature and ChangeCameraToFinisher read
    /// them by 1-based move number.
    /// </summary>
    Dictionary<int, Transform> dict_playerFocusCamSignature = new Dictionary<int, Transform>();
    Dictionary<int, Transform> dict_opponentFocusCamSignature = new Dictionary<int, Transform>();
    Dictionary<int, Transform> dict_playerFocusCamFinisher = new Dictionary<int, Transform>();
    Dictionary<int, Transform> dict_opponentFocusCamFinisher = new Dictionary<int, Transform>();

    Transform mt_playerCharacter, mt_aiCharacter;
    /// <summary>
    /// Parent of this object; LateUpdate moves it rather than the camera itself.
    /// </summary>
    Transform mt_cameraPivot;

    /// <summary>
    /// Target rotation kept between frames, so a state that does not recompute it reuses the last
    /// value.
    /// </summary>
    Quaternion _rot;
    eCharacterActionState eActionState;

    /// <summary>
    /// Looks up both fighters by the "PlayerHip" and "OpponentHip" tags, so those tagged objects
    /// must exist when the scene starts.
    /// </summary>
    void Start()
    {
        StaticVariables.cameraState = eCameraState.DefaultCamera;
        SetDictionaryValues();
        mainCamera = Camera.main;
        mt_aiCharacter = GameObject.FindGameObjectWithTag("OpponentHip").gameObject.transform;
        mt_playerCharacter = GameObject.FindGameObjectWithTag("PlayerHip").gameObject.transform;
        mt_cameraPivot = transform.parent;
    }

    /// <summary>
    /// Runs after every Update, so the fighters have already moved this frame when the camera
    /// follows them. Each Lerp by Time.deltaTime * 5 closes a fraction of the remaining gap: at 60
    /// fps that is about 5 / 60 ≈ 0.083, so roughly 8% of the distance per frame, which gives a
    /// smooth ease-in rather than a fixed speed.
    /// </summary>
    void LateUpdate()
    {
        if (StaticVariables.cameraState == eCameraState.pinCam)
        {
            // Both branches move the pivot to the same fixed point (0, 2.5, 0); only the rotation
            // target differs, following the pin-cam preset that matches who is down.
            if (mb_isPlayerDown)
            {
                mt_cameraPivot.transform.position = Vector3.Lerp(mt_cameraPivot.transform.position, new Vector3(0, 2.5f, 0), Time.deltaTime * 5);
                _rot = mt_playerPinCam.rotation;
                mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, _rot, Time.deltaTime * 10);
            }
            else
            {
                mt_cameraPivot.transform.position = Vector3.Lerp(mt_cameraPivot.transform.position, new Vector3(0, 2.5f, 0), Time.deltaTime * 5);
                _rot = mt_oppPinCam.rotation;
                mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, _rot, Time.deltaTime * 10);
            }
        }
        else if (StaticVariables.cameraState == eCameraState.WinCamera)
        {
            // The pivot eases toward whichever side has the Winner state; if neither has it,
            // nothing moves this frame.
            if (StaticVariables.playerActionState == eCharacterActionState.Winner)
            {
                _rot = Quaternion.LookRotation(mt_playerCharacter.position - mainCamera.transform.position);
                mt_cameraPivot.transform.position = Vector3.Lerp(mt_cameraPivot.transform.position, mt_playerCharacter.position, Time.deltaTime * 5);
            }
            else if (StaticVariables.opponentActionState == eCharacterActionState.Winner)
            {
                _rot = Quaternion.LookRotation(mt_aiCharacter.position - mainCamera.transform.position);
                mt_cameraPivot.transform.position = Vector3.Lerp(mt_cameraPivot.transform.position, mt_aiCharacter.position, Time.deltaTime * 5);
            }
        }
        else
        {
            // Only the corner-jump and special-move states turn the camera here; DefaultCamera
            // falls through with no rotation change and only the pivot-follow below.
            if (StaticVariables.cameraState == eCameraState.CornerJumpCam)
            {
                // If neither fighter is in CornerJump, _rot keeps its previous value and the Slerp
                // continues toward it.
                if (StaticVariables.playerActionState == eCharacterActionState.CornerJump)
                {
                    _rot = Quaternion.LookRotation(mt_playerCharacter.position - mainCamera.transform.position);
                }
                else if (StaticVariables.opponentActionState == eCharacterActionState.CornerJump)
                {
                    _rot = Quaternion.LookRotation(mt_aiCharacter.position - mainCamera.transform.position);
                }
                mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, _rot, Time.deltaTime * 5);
            }
            else if (StaticVariables.cameraState == eCameraState.PlayerSpecialCamera)
            {
                // During the player's special move the camera looks at the opponent, and the
                // reverse in the next branch.
                _rot = Quaternion.LookRotation(mt_aiCharacter.position - mainCamera.transform.position);
                mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, _rot, Time.deltaTime * 10);
            }
            else if (StaticVariables.cameraState == eCameraState.OpponentSpecialCamera)
            {
                _rot = Quaternion.LookRotation(mt_playerCharacter.position - mainCamera.transform.position);
                mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, _rot, Time.deltaTime * 10);
            }

            // Every non-screen state in this branch makes the pivot follow the player;
            // screenCamera instead eases the pivot to the fixed point (0, 5, 0).
            if (StaticVariables.cameraState != eCameraState.screenCamera)
            {
                if (mb_isPlayerDown)
                {
                    mt_cameraPivot.transform.position = Vector3.Lerp(mt_cameraPivot.transform.position, mt_playerCharacter.position + new Vector3(0, 1, 0), Time.deltaTime * 5);
                }
                else
                {
                    mt_cameraPivot.transform.position = Vector3.Lerp(mt_cameraPivot.transform.position, mt_playerCharacter.position, Time.deltaTime * 5);
                }
            }
            else
            {
                mt_cameraPivot.transform.position = Vector3.Lerp(mt_cameraPivot.transform.position, new Vector3(0, 5, 0), Time.deltaTime * 5);
            }
        }
    }

    /// <summary>
    /// Called once from Start. Dictionary.Add throws on a duplicate key, so a second call on the
    /// same instance would fail. Example: a list of three presets becomes keys 1, 2 and 3.
    /// </summary>
    void SetDictionaryValues()
    {
        for (int i = 0; i < list_playerFocusCamPosi_Signature.Count; i++)
        {
            dict_playerFocusCamSignature.Add(i + 1, list_playerFocusCamPosi_Signature[i]);
        }

        for (int i = 0; i < list_opponentFocusCamPosi_Signature.Count; i++)
        {
            dict_opponentFocusCamSignature.Add(i + 1, list_opponentFocusCamPosi_Signature[i]);
        }

        for (int i = 0; i < list_playerFocusCamPosi_Finisher.Count; i++)
        {
            dict_playerFocusCamFinisher.Add(i + 1, list_playerFocusCamPosi_Finisher[i]);
        }

        for (int i = 0; i < list_opponentFocusCamPosi_Finisher.Count; i++)
        {
            dict_opponentFocusCamFinisher.Add(i + 1, list_opponentFocusCamPosi_Finisher[i]);
        }
    }

    #region SPECIAL MOVE POSITIONS
    /// <summary>
    /// _value is the 1-based move number. A key with no entry leaves cameraPivot null, so the
    /// position copy below needs a matching preset. The fade ignores time scale, so it still plays
    /// if the game is slowed or paused.
    /// </summary>
    public void ChangeCameraToSignature(int _value, eCharacterType enum_characterType)
    {
        Transform cameraPivot;

        if (enum_characterType == eCharacterType.Player)
        {
            StaticVariables.cameraState = eCameraState.PlayerSpecialCamera;
            dict_playerFocusCamSignature.TryGetValue(_value, out cameraPivot);
        }
        else
        {
            StaticVariables.cameraState = eCameraState.OpponentSpecialCamera;
            dict_opponentFocusCamSignature.TryGetValue(_value, out cameraPivot);
        }

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", 0.65f, "OnUpdate", "Alpha", "IgnoreTimeScale", true));
        mainCamera.transform.position = cameraPivot.position;
        mainCamera.transform.rotation = cameraPivot.rotation;
    }

    /// <summary>
    /// Same as ChangeCameraToSignature but reads the finisher tables; both set the same
    /// special-camera state, so LateUpdate treats them alike.
    /// </summary>
    public void ChangeCameraToFinisher(int _value, eCharacterType enum_characterType)
    {
        Transform cameraPivot;

        if (enum_characterType == eCharacterType.Player)
        {
            StaticVariables.cameraState = eCameraState.PlayerSpecialCamera;
            dict_playerFocusCamFinisher.TryGetValue(_value, out cameraPivot);
        }
        else
        {
            StaticVariables.cameraState = eCameraState.OpponentSpecialCamera;
            dict_opponentFocusCamFinisher.TryGetValue(_value, out cameraPivot);
        }

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", 0.65f, "OnUpdate", "Alpha", "IgnoreTimeScale", true));
        mainCamera.transform.position = cameraPivot.position;
        mainCamera.transform.rotation = cameraPivot.rotation;
    }
    #endregion

    #region OTHERS
    /// <summary>
    /// Stops any fade still running on this object so it cannot keep calling Alpha. The image is
    /// then forced fully opaque and fades out over 0.75 s after a 0.35 s delay. This tween omits
    /// IgnoreTimeScale, so it follows the game's time scale.
    /// </summary>
    public void ChangeCameraToCornerJump()
    {
        StaticVariables.cameraState = eCameraState.CornerJumpCam;
        if (gameObject.GetComponent<iTween>())
        {
            iTween.Stop(gameObject);
        }
        Alpha(1);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0f, "time", 0.75f, "OnUpdate", "Alpha", "delay", 0.35f));
        mainCamera.transform.position = mt_cornerJumpCam.position;
        mainCamera.transform.rotation = mt_cornerJumpCam.rotation;
    }

    /// <summary>
    /// Both sides set the same pinCam state; mb_isPlayerDown then decides which preset LateUpdate
    /// keeps rotating toward.
    /// </summary>
    public void ChangeToPinCamera(eCharacterType enum_characterType)
    {
        if (enum_characterType == eCharacterType.Player)
        {
            StaticVariables.cameraState = eCameraState.pinCam;
            mainCamera.transform.position = mt_playerPinCam.position;
            mainCamera.transform.rotation = mt_playerPinCam.rotation;
        }
        else
        {
            StaticVariables.cameraState = eCameraState.pinCam;
            mainCamera.transform.position = mt_oppPinCam.position;
            mainCamera.transform.rotation = mt_oppPinCam.rotation;
        }
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", 0.65f, "OnUpdate", "Alpha", "IgnoreTimeScale", true));
    }

    /// <summary>
    /// In screenCamera LateUpdate keeps easing the pivot to (0, 5, 0) and leaves the rotation
    /// alone.
    /// </summary>
    public void ChangeCameraToScreen()
    {
        StaticVariables.cameraState = eCameraState.screenCamera;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", 1, "OnUpdate", "Alpha", "IgnoreTimeScale", true));
        mainCamera.transform.position = mt_camScreenPosi.position;
        mainCamera.transform.rotation = mt_camScreenPosi.rotation;
    }

    public void ChangeCameraToDefault()
    {
        StaticVariables.cameraState = eCameraState.DefaultCamera;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", 1, "OnUpdate", "Alpha", "IgnoreTimeScale", true));
        mainCamera.transform.position = mt_camDefaultPosi.position;
        mainCamera.transform.rotation = mt_camDefaultPosi.rotation;
    }

    /// <summary>
    /// The camera snaps to the win preset; LateUpdate then moves the pivot toward the winner.
    /// </summary>
    public void WinCamera()
    {
        StaticVariables.cameraState = eCameraState.WinCamera;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", 1, "OnUpdate", "Alpha", "IgnoreTimeScale", true));
        mainCamera.transform.position = mt_winCamPosition.position;
        mainCamera.transform.rotation = mt_winCamPosition.rotation;
    }

    /// <summary>
    /// OnUpdate target for the iTween value fades; changes only the alpha of the blink image and
    /// keeps its colour.
    /// </summary>
    public void Alpha(float _alpha)
    {
        mImg_blink.color = new Color(mImg_blink.color.r, mImg_blink.color.g, mImg_blink.color.b, _alpha);
    }

    /// <summary>
    /// Expects SpecialMoveCallBack to have registered a callback first. The callback gets the
    /// stored action state and is then cleared, so each registration fires only once.
    /// </summary>
    public void ShakeCameraOnImpact()
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Slam, 0);
        }

        // camera shake on impact during special moves
        iTween.ShakePosition(mainCamera.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.25f));
        _CallBack(eActionState); //here is your callback
        _CallBack = null;
    }

    #endregion

    /// <summary>
    /// Stores the callback and state until the next ShakeCameraOnImpact; a second call before then
    /// replaces the first.
    /// </summary>
    public void SpecialMoveCallBack(myDelegate _callBack, eCharacterActionState enum_actionState)
    {
        eActionState = enum_actionState;
        _CallBack = _callBack;
    }

    public void PlayerIsDown(bool _isPlayerDown)
    {
        mb_isPlayerDown = _isPlayerDown;
    }
}

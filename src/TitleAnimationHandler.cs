/*
 * Plays a staged intro for four title images. Awake saves each image's resting anchored position,
 * and ResetOutTitle then hides them: the S image is moved up, the wre image left, the tling image
 * right, and the world-mania image is scaled to zero. CallInTitle waits and starts a chain of
 * iTween callbacks. Each image tweens back to its saved position (the last one fades in and scales
 * down from 5), then ShakeTitle shakes the object and plays a particle system, and NextTitle
 * starts the next image. The shared _count selects the step, the shake strength and the particle
 * system, and it lets ResetOutTitle cancel the chain.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TitleAnimationHandler : MonoBehaviour
{
	public static TitleAnimationHandler _instance;
	/// <summary>
	/// Falls back to a scene search when the static field is still null.
	/// </summary>
	public static TitleAnimationHandler Instance
	{
		get
		{
			if(_instance==null)
			{
				_instance = FindObjectOfType<TitleAnimationHandler>();
			}
			return _instance;
		}
	}

	public Image mImg_wreTitle;
	public Image mImg_sTitle;
	public Image mImg_tlingTitle;
	public Image mImg_worldManiaTitle;

	private Vector2 mv_wreTitlePosi;
	private Vector2 mv_sTitlePosi;
	private Vector2 mv_tlingTitlePosi;
	private Vector2 mv_worldManiaTitlePosi;

	public ParticleSystem mpartSys_wre;
    public ParticleSystem mpartSys_tling;
    public ParticleSystem mpartSys_worldMania;

	/// <summary>
	/// Values 1 to 3 mark the current step of the intro. ResetOutTitle sets it to 5, so no switch
	/// case in ShakeTitle or NextTitle matches and the chain stops.
	/// </summary>
	private int _count=1;

	void Awake ()
	{
		// These rest positions must be captured before ResetOutTitle moves the images, because
		// every intro tween animates back to them.
		mv_wreTitlePosi = mImg_wreTitle.rectTransform.anchoredPosition;
		mv_sTitlePosi = mImg_sTitle.rectTransform.anchoredPosition;
		mv_tlingTitlePosi = mImg_tlingTitle.rectTransform.anchoredPosition;
		mv_worldManiaTitlePosi = mImg_worldManiaTitle.rectTransform.anchoredPosition;
		
		ResetOutTitle();
	}

	void Call_S_Title()
	{
		// The menu state stays None for the whole intro and only becomes Menu in NextTitle after
		// the third shake.
		StaticVariables.inMenuUIstate = eMenuUIState.None;

		// iTween sends each interpolated y value to STweenTitle. When the tween ends, it calls
		// Call_Wre_Title on this object, which starts the next step of the chain.
		iTween.ValueTo ( gameObject ,iTween.Hash ("From" , mImg_sTitle.rectTransform.anchoredPosition.y , "To" , mv_sTitlePosi.y , "Time" , 0.5 , "OnUpdate" , "STweenTitle" , "islocal" , true , "OnComplete" , "Call_Wre_Title" , "OnCompleteTarget" , gameObject));
	}

	void Call_Wre_Title ()
	{
		iTween.ValueTo ( gameObject ,iTween.Hash ("From" , mImg_wreTitle.rectTransform.anchoredPosition.x , "To" , mv_wreTitlePosi.x , "Time" , 0.15 , "OnUpdate" , "WreTweenTitle" , "islocal" , true , "OnComplete" , "ShakeTitle" , "OnCompleteTarget" , gameObject));
	}

	void Call_Tling_Title ()
	{
		iTween.ValueTo ( gameObject ,iTween.Hash ("From" , mImg_tlingTitle.rectTransform.anchoredPosition.x , "To" , mv_tlingTitlePosi.x , "Time" , 0.1  , "OnUpdate" , "tlingTweenTitle" , "islocal" , true , "OnComplete" , "ShakeTitle" , "OnCompleteTarget" , gameObject));
	}

	void Call_WorldMania_Title ()
	{
		iTween.ValueTo ( gameObject , iTween.Hash ( "From" , 0 , "To" , 1 , "Time" , 0.35 , "OnUpdate" , "WorldManiaTweenTitle"));
		// The scale is set to 5 before ScaleTo, so the logo shrinks into place from five times its
		// size while the alpha tween fades it in.
		mImg_worldManiaTitle.transform.localScale = new Vector2 ( 5 , 5);
		iTween.ScaleTo ( mImg_worldManiaTitle.gameObject , iTween.Hash ( "Scale" , Vector3.one , "Time" , 0.15 , "Easetype" , iTween.EaseType.easeInQuint , "OnCOmplete" , "ShakeTitle" , "OnCompleteTarget" , gameObject));
	}

	void STweenTitle(float _value)
	{
		mImg_sTitle.rectTransform.anchoredPosition  = new Vector2 ( mImg_sTitle.rectTransform.anchoredPosition.x , _value );
	}

	void WreTweenTitle (float _value)
	{
		mImg_wreTitle.rectTransform.anchoredPosition  = new Vector2 ( _value , mImg_wreTitle.rectTransform.anchoredPosition.y );
	}

	void tlingTweenTitle (float _value)
	{
		mImg_tlingTitle.rectTransform.anchoredPosition  = new Vector2 ( _value , mImg_tlingTitle.rectTransform.anchoredPosition.y);
	}

	void WorldManiaTweenTitle(float _value)
	{
		mImg_worldManiaTitle.color = new Color ( mImg_worldManiaTitle.color.r , mImg_worldManiaTitle.color.g , mImg_worldManiaTitle.color.b , _value);
	}

	void ShakeTitle()
	{
		// The first shake is lighter. With _count 1 it uses 0.5 on both axes, and with _count 2 or
		// 3 it uses 0.75.
		iTween.ShakePosition (gameObject , iTween.Hash ( "x" , _count < 2 ? 0.5f : 0.75f , "y" , _count < 2 ? 0.5f : 0.75f , "time" , 0.5f , "OnComplete" , "NextTitle" , "OnCompleteTarget" , gameObject));

		switch (_count)
		{
		case 1:
			mpartSys_wre.Play();
			break;
		case 2:
			mpartSys_tling.Play();
			break;
		case 3:
			mpartSys_worldMania.Play();
			break;
		}
	}

	void NextTitle()
	{
        // Trace of the chain: _count 1 starts tling, 2 starts world-mania, and 3 hands the UI back
        // to the menu. The increment comes after the switch, so each shake reads the step that has
        // just finished.
        switch (_count)
        {
        case 1:
			Call_Tling_Title ();
            break;
        case 2:
			Call_WorldMania_Title ();
            break;
        case 3:
			StaticVariables.inMenuUIstate = eMenuUIState.Menu;
            break;
        }

        _count++;
	}

	public void ResetOutTitle ()
	{
		_count = 5;
		// Tweens are stopped only where an iTween component exists, which also stops any pending
		// completion callbacks.
		if ( gameObject.GetComponent<iTween>() )
		{
			iTween.Stop ( gameObject );
		}
		if ( mImg_worldManiaTitle.gameObject.GetComponent<iTween>() )
		{
			iTween.Stop ( mImg_worldManiaTitle.gameObject );
		}

		// The 1000-unit offsets are added to the current positions, while the intro tweens return
		// to the positions saved in Awake rather than stepping back by 1000.
		mImg_sTitle.rectTransform.anchoredPosition = new Vector2 ( mImg_sTitle.rectTransform.anchoredPosition.x , mImg_sTitle.rectTransform.anchoredPosition.y + 1000);
		mImg_wreTitle.rectTransform.anchoredPosition = new Vector2 ( mImg_wreTitle.rectTransform.anchoredPosition.x - 1000 , mImg_wreTitle.rectTransform.anchoredPosition.y);
		mImg_tlingTitle.rectTransform.anchoredPosition = new Vector2 ( mImg_tlingTitle.rectTransform.anchoredPosition.x + 1000 , mImg_tlingTitle.rectTransform.anchoredPosition.y);
		mImg_worldManiaTitle.transform.localScale = Vector2.zero;
	}

	public IEnumerator CallInTitle ( float _delay)
	{
		// Set before the delay so the first shake uses 0.5 and plays the wre particles. A
		// ResetOutTitle during the delay (a page opened) cancels the intro.
		_count = 1;
		yield return new WaitForSeconds ( _delay );
		if ( _count == 1 )
		{
			Call_S_Title ();
		}
	}
}

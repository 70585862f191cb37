using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows the name of the move being done and the result of the match.
/// </summary>
public class TXtController : MonoBehaviour
{
    public static TXtController Instance;

    public Text mtext_moveName;
    public Text mtext_result;

    // Index = the mover's ActionState: 0 corner jump, 1 to 3 signatures, 4 to 6 finishers, 7 the
    // second signature, 8 pin.
    public string[] array_moveNames;
    public float mf_showTime = 2f;

    Coroutine _hideCall;

    void Awake()
    {
        Instance = this;
    }

    public void SpecialMoveTextDisplay(int _actionState)
    {
        mtext_moveName.text = array_moveNames[_actionState];
        mtext_moveName.gameObject.SetActive(true);
        if (_hideCall != null)
        {
            StopCoroutine(_hideCall);
        }
        _hideCall = StartCoroutine(HideMoveName(mf_showTime));
    }

    IEnumerator HideMoveName(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        mtext_moveName.gameObject.SetActive(false);
        _hideCall = null;
    }

    public void WinTextShow()
    {
        mtext_result.text = "YOU WIN";
        mtext_result.gameObject.SetActive(true);
    }

    public void loseTextShow()
    {
        mtext_result.text = "YOU LOSE";
        mtext_result.gameObject.SetActive(true);
    }
}

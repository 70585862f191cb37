/*
 * Keeps a UI label in step with the saved total cash by polling PlayerPrefs each frame and
 * rewriting the text only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpdateCoinCount : MonoBehaviour {

    public Text _CoinText;
    /// <summary>
    /// The -1 start makes the first Update refresh the label, unless the stored total is itself -1.
    /// </summary>
    int currentCoinVal = -1;

    private void OnAwake() {
        currentCoinVal = PlayerPrefs.GetInt (StaticVariables.Totalcash);
        _CoinText.text = string.Empty + currentCoinVal;
    }

   
    // Update is called once per frame
    void Update () {
        if (currentCoinVal != PlayerPrefs.GetInt (StaticVariables.Totalcash))
        {
            currentCoinVal = PlayerPrefs.GetInt (StaticVariables.Totalcash);
            _CoinText.text = string.Empty + currentCoinVal;
        }
	}
}

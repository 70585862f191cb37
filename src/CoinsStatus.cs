/*
 * Shows the StoreManager coin total in a Text and refreshes it whenever coinsUpdatedEvent fires
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinsStatus : MonoBehaviour {
	public static CoinsStatus Instance;
	public Text txt;

    private void OnEnable()
    {
        Instance = this;
        // Subscribing here and unsubscribing in OnDisable keeps at most one live handler.
        StoreManager.coinsUpdatedEvent += updateCoins;
        if (txt == null)
        {
            txt = GetComponent<Text>();
        }
        txt.text = StoreManager.GetCoins().ToString();
    }

    public void updateCoins()
    {
        if(txt)
        {
            txt.text = StoreManager.GetCoins().ToString();
        }
    }

    private void OnDisable()
    {
        StoreManager.coinsUpdatedEvent -= updateCoins;
    }
}

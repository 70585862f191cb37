using System.Collections.Generic;
using UnityEngine;

public class CharectorGeneration : MonoBehaviour
{
    public static CharectorGeneration Instance;
    [Header("QUICK MODE")]
    public List<GameObject> PlayerChar;
    public List<GameObject> OpponentChar;

    [Header("CARRER MODE")]
    public List<GameObject> PlayerChar_Carrer;

    GameObject InstatiatedPlayer;
    GameObject InstatiatedOpponent;
    int i = 0;
    int j = 0;
    int k = 0;
    int l = 0;
    // Use this for initialization
    void Start()
    {
        Instance = this;

        // Spawns one fighter of each side every 0.2 seconds instead of all at once; anything
        // reading PlayerChar or OpponentChar earlier still sees the prefabs.
        InvokeRepeating("playerspawn", 0.0f, 0.2f);
        InvokeRepeating("opponentspawn", 0.0f, 0.2f);
    }

    void playerspawn()
    {
        // The cancel runs before the last instantiate, so the final index is still spawned; an
        // empty list throws instead.
        if (i == PlayerChar.Count - 1)
        {
            CancelInvoke("playerspawn");
        }
        InstatiatedPlayer = Instantiate(PlayerChar[i], PlayerChar[i].transform.position, Quaternion.identity);
        PlayerChar[i] = InstatiatedPlayer;
        // Career and quick lists share the same instances, so PlayerChar_Carrer must have at least
        // as many entries as PlayerChar.
        PlayerChar_Carrer[i] = InstatiatedPlayer;
        InstatiatedPlayer.SetActive(false);
        i++;
    }

    void opponentspawn()
    {
        if (j == OpponentChar.Count - 1)
        {
            CancelInvoke("opponentspawn");
        }
        InstatiatedOpponent = Instantiate(OpponentChar[j], OpponentChar[j].transform.position, Quaternion.identity);
        OpponentChar[j] = InstatiatedOpponent;
        InstatiatedOpponent.SetActive(false);
        j++;
    }

    void playercarrerspawn()
    {

        if (k == PlayerChar_Carrer.Count - 1)
        {
            CancelInvoke("playercarrerspawn");
        }
        InstatiatedPlayer = Instantiate(PlayerChar_Carrer[k]);
        PlayerChar_Carrer[k] = InstatiatedPlayer;
        InstatiatedPlayer.SetActive(false);
        k++;
    }
}

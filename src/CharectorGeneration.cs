/*
 * Replaces each prefab in PlayerChar and OpponentChar with an inactive scene instance, one per
 * side every 0.2 seconds, storing it at the same index. The handler that selects fighters shares
 * these list objects, so it ends up with the instances. Player instances are also written into
 * PlayerChar_Carrer, which therefore needs at least as many entries as PlayerChar.
 */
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
    int mi_playerSpawnIndex = 0;
    int mi_opponentSpawnIndex = 0;
    int mi_careerSpawnIndex = 0;
    int l = 0;
    // Use this for initialization
    void Start()
    {
        // The selection handler reads this field when it is enabled, so this Start must run first.
        Instance = this;

        // Spawns one fighter of each side every 0.2 seconds instead of all at once; anything
        // reading PlayerChar or OpponentChar earlier still sees the prefabs.
        InvokeRepeating("playerspawn", 0.0f, 0.2f);
        InvokeRepeating("opponentspawn", 0.0f, 0.2f);
    }

    void playerspawn()
    {
        // The cancel is issued on the call that handles the last index, and that call still
        // spawns; with 5 entries, calls handle indices 0 through 4.
        if (mi_playerSpawnIndex == PlayerChar.Count - 1)
        {
            CancelInvoke("playerspawn");
        }
        // The copy keeps the prefab's position but uses identity rotation.
        InstatiatedPlayer = Instantiate(PlayerChar[mi_playerSpawnIndex], PlayerChar[mi_playerSpawnIndex].transform.position, Quaternion.identity);
        PlayerChar[mi_playerSpawnIndex] = InstatiatedPlayer;
        PlayerChar_Carrer[mi_playerSpawnIndex] = InstatiatedPlayer;
        InstatiatedPlayer.SetActive(false);
        mi_playerSpawnIndex++;
    }

    void opponentspawn()
    {
        if (mi_opponentSpawnIndex == OpponentChar.Count - 1)
        {
            CancelInvoke("opponentspawn");
        }
        InstatiatedOpponent = Instantiate(OpponentChar[mi_opponentSpawnIndex], OpponentChar[mi_opponentSpawnIndex].transform.position, Quaternion.identity);
        OpponentChar[mi_opponentSpawnIndex] = InstatiatedOpponent;
        InstatiatedOpponent.SetActive(false);
        mi_opponentSpawnIndex++;
    }

    /// <summary>
    /// The same one-at-a-time pattern for the career list; Instantiate without a position keeps the
    /// prefab's own transform.
    /// </summary>
    void playercarrerspawn()
    {

        if (mi_careerSpawnIndex == PlayerChar_Carrer.Count - 1)
        {
            CancelInvoke("playercarrerspawn");
        }
        InstatiatedPlayer = Instantiate(PlayerChar_Carrer[mi_careerSpawnIndex]);
        PlayerChar_Carrer[mi_careerSpawnIndex] = InstatiatedPlayer;
        InstatiatedPlayer.SetActive(false);
        mi_careerSpawnIndex++;
    }
}

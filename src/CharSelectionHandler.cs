/*
 * Runs the fighter-select screen: each enable reads the mode string from PlayerPrefs, takes the
 * fighter lists of CharectorGeneration, restores the saved or last-played pick and shows that
 * fighter at its spawn point. The next and previous handlers move Player_Index or AI_Index, step
 * over the other side's pick in quick mode, clamp to the list, respawn, reset the arrow buttons,
 * write the pick and special move into StaticVariables and save it to PlayerPrefs. Career mode
 * uses only the player side. When the screen opens after a match, fighters appear through
 * one-second coroutines that also clear the shared from-match flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CharSelectionHandler : MonoBehaviour
{
    /// <summary>
    /// Indexed by Player_Index in SetPlayerDetails, so it needs an entry for every index the player
    /// list can reach; only Name is read in this class.
    /// </summary>
    [System.Serializable]
    public class PlayerDetails
    {
        public string Name = string.Empty;
        public float Stamina;
        public float Strength;
        public float Speed;
    }

    /// <summary>
    /// Indexed by AI_Index in SetOpponentDetails; as with the player array, only Name is read in
    /// this class.
    /// </summary>
    [System.Serializable]
    public class OpponentDetails
    {
        public string Name = string.Empty;
        public float Stamina;
        public float Strength;
        public float Speed;
    }

    /// <summary>
    /// Set in Awake and again on each enable, so it points at whichever handler was enabled last.
    /// </summary>
    public static CharSelectionHandler Instance;

    public GameObject PlayerSpawnPos;
    public GameObject AI_SpawnPos;

    /// <summary>
    /// Positions in Player and AI_Player; the selection methods clamp them to 0 through Count-1 of
    /// their list.
    /// </summary>
    public int Player_Index;
    public int AI_Index;

    private int Carrer_AI;
    private int Tournament_AI;

    public GameObject AI_NxtBtn;
    public GameObject AI_PrevBtn;
    public GameObject Player_NxtBtn;
    public GameObject Player_PrevBtn;

    public PlayerDetails[] Player_Details;
    public OpponentDetails[] Opponent_Details;

    /// <summary>
    /// OnEnable replaces these with CharectorGeneration's list objects, so in-place swaps of
    /// prefabs for spawned fighters show up here too.
    /// </summary>
    public List<GameObject> Player = new List<GameObject>();
    public List<GameObject> AI_Player = new List<GameObject>();
    /// <summary>
    /// All are shown in quick mode; in career mode with no saved pick, all but the last two are
    /// hidden.
    /// </summary>
    public List<GameObject> Selection_Buttons = new List<GameObject>();

    int myplayerNo;
    int myOpponentNo;

    //Stats Value

    public Text mtPlayerName;
    public Text mtStamina;
    public Text mtStrength;
    public Text mtSpeed;

    public Text mtOpponentName;
    public Text mtOpponentStamina;
    public Text mtOpponentStrength;
    public Text mtOpponentSpeed;

    public PlayerDetailsAnimation script_playerDetailsAnimation;
    public PlayerDetailsAnimation script_aiDetailsAnimation;
    public CharacterBuyHandler script_characterBuyHandler;

    /// <summary>
    /// Kept so a new switch can stop a pending delayed activation before starting its own.
    /// </summary>
    Coroutine _playerActivation, _aiActivation;

    void Awake()
    {
        Instance = this;
    }

    //SETING UP OF THE PLAYER DETAILS

    public void SetPlayerDetails()
    {
        // The name follows Player_Index, not the index passed to SpawnPlayer, so callers set
        // Player_Index before spawning.
        myplayerNo = Player_Index;
        mtPlayerName.text = Player_Details[myplayerNo].Name.ToString();
    }

    //SETING UP OF THE OPPONENT DETAILS

    public void SetOpponentDetails()
    {
        // Follows AI_Index, not SpawnAI's argument, so AI_Index must be current before spawning.
        myOpponentNo = AI_Index;
        mtOpponentName.text = Opponent_Details[myOpponentNo].Name.ToString();
    }

    /// <summary>
    /// Maps fighters 0 to 8 to special move 1, 2 or 3 by index mod 3 (7 gives 2), and fighter 9 to
    /// 1; any other index leaves the previous value in place.
    /// </summary>
    public static void SetSpecialMove_Val_Player()
    {
        switch (StaticVariables.sv_iselectedWrestler)
        {
            case 0:
            case 3:
            case 6:
                StaticVariables.sv_iwrestlerSpecial = 1;
                break;
            case 1:
            case 4:
            case 7:
                StaticVariables.sv_iwrestlerSpecial = 2;
                break;
            case 2:
            case 5:
            case 8:
                StaticVariables.sv_iwrestlerSpecial = 3;
                break;
            case 9:
                StaticVariables.sv_iwrestlerSpecial = 1;
                break;
        }
    }

    /// <summary>
    /// The same mapping for the AI pick, written to the AI special-move field.
    /// </summary>
    void SetSpecialMove_Val_AI()
    {
        switch (StaticVariables.sv_iselectedAIWrestler)
        {
            case 0:
            case 3:
            case 6:
                StaticVariables.sv_iwrestlerSpecial_AI = 1;
                break;
            case 1:
            case 4:
            case 7:
                StaticVariables.sv_iwrestlerSpecial_AI = 2;
                break;
            case 2:
            case 5:
            case 8:
                StaticVariables.sv_iwrestlerSpecial_AI = 3;
                break;
            case 9:
                StaticVariables.sv_iwrestlerSpecial_AI = 1;
                break;
        }
    }

    /// <summary>
    /// Hides every player fighter; the null checks skip entries that were destroyed. AI fighters
    /// are hidden only outside career mode.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < Player.Count; i++)
        {
            if (Player[i] != null)
            {
                Player[i].SetActive(false);
            }
        }
        // The mode strings compared here and below must match the values stored in PlayerPrefs
        // exactly.
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) != "carrer")
        {
            for (int i = 0; i < AI_Player.Count; i++)
            {
                if (AI_Player[i] != null)
                {
                    AI_Player[i].SetActive(false);
                }
            }
        }
    }

    void OnEnable()
    {
        // The quick and career choices each have a handler; the shown one is the instance.
        Instance = this;
        // Quick mode takes both fighter lists; career mode takes only the player list and leaves
        // AI_Player as it was.
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick")
        {
            Player = CharectorGeneration.Instance.PlayerChar;
            AI_Player = CharectorGeneration.Instance.OpponentChar;
            script_characterBuyHandler.CheckUnlockedStatus(Player_Index);
        }
        else if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "carrer")
        {
            Player = CharectorGeneration.Instance.PlayerChar;
        }
        // Starts from the fighter in StaticVariables, such as the one just played; the mode
        // branches below may replace it.
        Player_Index = StaticVariables.sv_iselectedWrestler;
        Debug.Log(PlayerPrefs.GetInt(StaticVariables.Gamemodestring));

        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "carrer")
        {
           
            // GetInt returns 0 for a missing key, so a first career visit starts at fighter 0.
            Player_Index = PlayerPrefs.GetInt(StaticVariables.Carrer_Player);
            StaticVariables.sv_iselectedWrestler = Player_Index;
            SetSpecialMove_Val_Player();
            WrestlerCareerDetails.Instance.ChangePlayer(Player_Index);
            // The key is checked only after it has been read; when it is absent, every button
            // except the last two is hidden.
            if (!PlayerPrefs.HasKey(StaticVariables.Carrer_Player))
            {
                for (int i = 0; i < Selection_Buttons.Count-2; i++)
                {
                    Selection_Buttons[i].SetActive(false);
                }
            }
            SpawnPlayer(PlayerPrefs.GetInt(StaticVariables.Carrer_Player));
            Player_Buttonvisibility();
        }
        else if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick")
        {
            // For the string "1101" the loop below ends with distanceFirst at 3.
            char[] unlockedWrestlers = PlayerPrefs.GetString(StaticVariables.sv_sprefUnlockedWrestlers).ToCharArray();
            int distanceFirst = 0;
            // No break, so this keeps the last '1' in the string, not the first; with no '1' at
            // all it stays 0. It is only the first pick; a saved pick is kept.
            for (int i = 0; i < unlockedWrestlers.Length; i++)
            {
                if(unlockedWrestlers[i]=='1')
                {
                    distanceFirst = i;
                }
            }
            // The default is written only when no quick pick has been saved, so a player's later
            // choice is never overwritten here.
            if (!PlayerPrefs.HasKey(StaticVariables.Quick_Player))
            {
                PlayerPrefs.SetInt(StaticVariables.Quick_Player, distanceFirst);
            }
            // After a match the index from StaticVariables is kept instead of the saved one.
            if (!StaticVariables.sv_bisFromIngame)
            {
                Player_Index = PlayerPrefs.GetInt(StaticVariables.Quick_Player);
            }

            // A missing Quick_AI key gives 0, so the AI starts at fighter 0.
            AI_Index = PlayerPrefs.GetInt(StaticVariables.Quick_AI);
            StaticVariables.sv_iselectedWrestler = Player_Index;
            StaticVariables.sv_iselectedAIWrestler = AI_Index;

            SetSpecialMove_Val_Player();
            SetSpecialMove_Val_AI();



            for (int i = 0; i < Selection_Buttons.Count; i++)
            {
                Selection_Buttons[i].SetActive(true);
            }

            // The AI may not mirror the player: it moves to the next fighter, or to the one before
            // when the player is the last fighter.
            if (Player_Index == AI_Index)
            {
                // With 10 fighters, both at 4 moves the AI to 5; both at 9 moves it to 8.
                AI_Index = AI_Index < Player.Count - 1 ? AI_Index + 1 : AI_Index - 1;
            }
            // The clamp uses the length of the player list.
            if (AI_Index >= (Player.Count - 1))
            {
                AI_Index = (Player.Count - 1);
            }
            SpawnPlayer(Player_Index);
            SpawnAI(AI_Index);
            Player_Buttonvisibility();
            AI_Buttonvisibility();
        }
    }

    /// <summary>
    /// Hides Next at the last index and Prev at 0, then in quick mode also hides a button whose
    /// only target is the AI's slot.
    /// </summary>
    public void Player_Buttonvisibility()
    {
        if (Player_Index >= (Player.Count - 1))
        {
            Player_NxtBtn.SetActive(false);
        }
        else
        {
            Player_NxtBtn.SetActive(true);
        }
        if (Player_Index <= 0)
        {
            Player_PrevBtn.SetActive(false);
        }
        else
        {
            Player_PrevBtn.SetActive(true);
        }
        if(PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick")
        { 
            // With 10 fighters, AI at 9 and player at 8 hides Next, because stepping past the AI
            // would leave the list.
            if (AI_Index >= (AI_Player.Count - 1) && Player_Index >= (Player.Count - 2))
            {
                Player_NxtBtn.SetActive(false);
            }
            // AI at 0 and player at 1 hides Prev for the same reason in the other direction.
            if (AI_Index == 0 && Player_Index == 1)
            {
                Player_PrevBtn.SetActive(false);
            }
            script_characterBuyHandler.CheckUnlockedStatus(Player_Index);
        }
    }

    /// <summary>
    /// Mirrors the player rules for the AI arrows and changes nothing when either button is
    /// unassigned.
    /// </summary>
    public void AI_Buttonvisibility()
    {
        if (AI_NxtBtn == null || AI_PrevBtn == null)
        {
            return;
        }

        if (AI_Index >= (AI_Player.Count - 1))
        {
            AI_NxtBtn.SetActive(false);
        }
        else
        {
            AI_NxtBtn.SetActive(true);
        }
        if (AI_Index <= 0)
        {
            AI_PrevBtn.SetActive(false);
        }
        else
        {
            AI_PrevBtn.SetActive(true);
        }
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick")
        {
            if (Player_Index >= (Player.Count - 1) && AI_Index >= (AI_Player.Count - 2))
            {
                AI_NxtBtn.SetActive(false);
            }
            if (Player_Index == 0 && AI_Index == 1)
            {
                AI_PrevBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Steps forward one, two in quick mode when the next slot is the AI's, then clamps. With
    /// player 3 and AI 4 the result is 5. With player 8, AI 9 and 10 fighters the clamp would land
    /// on 9, the AI's slot, but Player_Buttonvisibility hides Next in that state.
    /// </summary>
    public void PlayerSelectionNext()
    {
        Player_Index++;
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick" && Player_Index == AI_Index)
        {
            Player_Index++;
        }
        // Respawn, button refresh, statics, prefs and career details all follow from the final
        // clamped index.
        if (Player_Index >= (Player.Count - 1))
        {
            Player_Index = (Player.Count - 1);
        }
        SpawnPlayer(Player_Index);
        Player_Buttonvisibility();
        AI_Buttonvisibility();
        StaticVariables.sv_iselectedWrestler = Player_Index;
        SetSpecialMove_Val_Player();
        SetSpecialMove_Val_AI();
        SetPrefs();
        WrestlerCareerDetails.Instance.ChangePlayer(Player_Index);
    }

    /// <summary>
    /// Steps back one, or two past the AI in quick mode, and clamps at 0. Player 1 with AI 0 would
    /// clamp to the AI's slot, a state in which Prev is hidden.
    /// </summary>
    public void PlayerSelectionPrev()
    {
        Player_Index--;
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick" && Player_Index == AI_Index)
        {
            Player_Index--;
        }
        if (Player_Index <= 0)
        {
            Player_Index = 0;
        }
        SpawnPlayer(Player_Index);
        Player_Buttonvisibility();
        AI_Buttonvisibility();
        StaticVariables.sv_iselectedWrestler = Player_Index;
        SetSpecialMove_Val_Player();
        SetSpecialMove_Val_AI();
        SetPrefs();
        WrestlerCareerDetails.Instance.ChangePlayer(Player_Index);
    }

    /// <summary>
    /// Same stepping for the AI side, clamped to the AI list; the player buttons are refreshed as
    /// well because their quick-mode rules depend on AI_Index.
    /// </summary>
    public void AI_SelectionNext()
    {
        AI_Index++;
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick" && AI_Index == Player_Index)
        {
            AI_Index++;
        }
        if (AI_Index >= (AI_Player.Count - 1))
        {
            AI_Index = (AI_Player.Count - 1);
        }
        SpawnAI(AI_Index);
        AI_Buttonvisibility();
        Player_Buttonvisibility();
        SetPrefs();
        StaticVariables.sv_iselectedAIWrestler = AI_Index;
        SetSpecialMove_Val_AI();
    }

    public void AI_SelectionPrev()
    {
        AI_Index--; 
        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick" && AI_Index == Player_Index)
        {
            AI_Index--;
        }
        if (AI_Index <= 0)
        {
            AI_Index = 0;
        }
        
        SpawnAI(AI_Index);
        AI_Buttonvisibility();
        Player_Buttonvisibility();
        SetPrefs();
        StaticVariables.sv_iselectedAIWrestler = AI_Index;
        SetSpecialMove_Val_AI();
    }
    /// <summary>
    /// Every element of Player is dereferenced here, so none may be null. Each fighter is hidden
    /// and moved to the spawn point's local position and rotation before the chosen one is shown.
    /// </summary>
    void SpawnPlayer(int index)
    {
        StaticVariables.sv_iselectedWrestler = index;
        for (int i = 0; i < Player.Count; i++)
        {
            Player[i].gameObject.SetActive(false);
            Player[i].gameObject.transform.localPosition = PlayerSpawnPos.transform.localPosition;
            Player[i].gameObject.transform.rotation = PlayerSpawnPos.transform.rotation;

        }
        // After a match the fighter appears after a 1 second delay; the coroutine then clears the
        // flag, so later switches appear at once. A switch within the delay replaces the pending one.
        if (StaticVariables.sv_bisFromIngame)
        {
            if (_playerActivation != null)
            {
                StopCoroutine(_playerActivation);
            }
            _playerActivation = StartCoroutine(PlayerActivation(1f, index));
        }
        else
        {
            Player[index].gameObject.SetActive(true);
        }
        // Runs at once even when activation is delayed, so the name updates before the fighter
        // appears.
        SetPlayerDetails();
        if (script_playerDetailsAnimation != null)
        {
            script_playerDetailsAnimation.GlitchingEffect();
            script_playerDetailsAnimation.GlitchingRightEffect();
        }
    }

    /// <summary>
    /// The AI version of SpawnPlayer, using the AI list and AI spawn point.
    /// </summary>
    void SpawnAI(int index)
    {
        StaticVariables.sv_iselectedAIWrestler = index;
        for (int i = 0; i < AI_Player.Count; i++)
        {
            AI_Player[i].gameObject.SetActive(false);
            AI_Player[i].gameObject.transform.localPosition = AI_SpawnPos.transform.localPosition;
            AI_Player[i].gameObject.transform.rotation = AI_SpawnPos.transform.rotation;

        }
        if (StaticVariables.sv_bisFromIngame)
        {
            if (_aiActivation != null)
            {
                StopCoroutine(_aiActivation);
            }
            _aiActivation = StartCoroutine(AIActivation(1f, index));
        }
        else
        {
            AI_Player[index].SetActive(true);
        }
        SetOpponentDetails();
        if (script_aiDetailsAnimation != null)
        {
            script_aiDetailsAnimation.GlitchingEffect();
            script_aiDetailsAnimation.GlitchingRightEffect();
        }
    }

    /// <summary>
    /// Quick mode saves both picks and career mode saves only the player; any other mode saves
    /// nothing.
    /// </summary>
    public void SetPrefs()
    {

        if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "quick")
        {
            PlayerPrefs.SetInt(StaticVariables.Quick_Player, Player_Index);
            PlayerPrefs.SetInt(StaticVariables.Quick_AI, AI_Index);
        }
        else if (PlayerPrefs.GetString(StaticVariables.Gamemodestring) == "carrer")
        {
            PlayerPrefs.SetInt(StaticVariables.Carrer_Player, Player_Index);
        }
    }


    /// <summary>
    /// The input is lowercased, so case doesn't matter; unknown strings do nothing. Both actions
    /// act on the current Player_Index.
    /// </summary>
    public void onButtonClick(string _input)
    {
        switch (_input.ToLower())
        {
            case "buy_wrestler":
                script_characterBuyHandler.BuyWrestler(Player_Index);
                break;
            case "video_wrestler":
                script_characterBuyHandler.WatchVideoHandler(Player_Index);
                break;
        }
    }

    /// <summary>
    /// Clears the flag after the fighter appears, so later switches show at once; the flag is
    /// shared with AIActivation, and whichever finishes first clears it for both.
    /// </summary>
    IEnumerator PlayerActivation(float _delay, int _index)
    {
        yield return new WaitForSeconds(_delay);
        Player[_index].SetActive(true);
        StaticVariables.sv_bisFromIngame = false;
    }

    IEnumerator AIActivation(float _delay, int _index)
    {
        yield return new WaitForSeconds(_delay);
        AI_Player[_index].SetActive(true);
        StaticVariables.sv_bisFromIngame = false;
    }

    public void videoToUnlockWrestlerWatched()
    {
        script_characterBuyHandler.WatchVideoSuccessUnlockWrestler();
    }

    /// <summary>
    /// Unity's bool test on a component is false when it is null or destroyed, so both calls are
    /// skipped without a buy handler.
    /// </summary>
    public void CheckCharactersUnlocked()
    {
        if (script_characterBuyHandler)
        {
            script_characterBuyHandler.CheckUnlockedStatus(Player_Index);
            script_characterBuyHandler.CheckForAchievement();
        }
    }
}

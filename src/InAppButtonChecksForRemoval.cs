/*
 * Shows each purchase button only while the content it sells is still unowned, judged from
 * PlayerPrefs. Start runs UnlockChecks once, and other code can run it again through instance.
 */
using UnityEngine;

/// <summary>
/// Hides the purchase buttons for what the player already owns.
/// </summary>
public class InAppButtonChecksForRemoval : MonoBehaviour
{
    public static InAppButtonChecksForRemoval instance;

    public GameObject[] mg_unlockAllLevelsBtns;
    public GameObject[] mg_unlockAllWrestlersBtns;
    public GameObject[] mg_unlockAllBtns;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UnlockChecks();
    }

    public void UnlockChecks()
    {
        // Levels count as owned once 15 are unlocked, the cap InGameUIManager applies. Wrestlers
        // count as owned only when the stored string is exactly ten ones.
        bool _levelsOwned = PlayerPrefs.GetInt(StaticVariables.sv_iprefLevelUnlocked) >= 15;
        bool _wrestlersOwned = PlayerPrefs.GetString(StaticVariables.sv_sprefUnlockedWrestlers) == "1111111111";

        SetButtons(mg_unlockAllLevelsBtns, !_levelsOwned);
        SetButtons(mg_unlockAllWrestlersBtns, !_wrestlersOwned);
        // The combined button stays until both are owned, so owning the levels alone still shows
        // it.
        SetButtons(mg_unlockAllBtns, !(_levelsOwned && _wrestlersOwned));
    }

    void SetButtons(GameObject[] _buttons, bool _show)
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].SetActive(_show);
        }
    }
}

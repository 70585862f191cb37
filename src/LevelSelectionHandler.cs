using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu page 8: the career levels. Levels up to sv_iprefLevelUnlocked (at least level 1) can be
/// chosen; choosing one starts its match.
/// </summary>
public class LevelSelectionHandler : MonoBehaviour
{
    public Button[] mbtn_levels;

    void OnEnable()
    {
        int _unlocked = Mathf.Max(1, PlayerPrefs.GetInt(StaticVariables.sv_iprefLevelUnlocked));
        for (int i = 0; i < mbtn_levels.Length; i++)
        {
            mbtn_levels[i].interactable = i < _unlocked;
        }
    }

    public void OnLevelButtonClick(int _level)
    {
        PlayerPrefs.SetInt(StaticVariables.sv_iprefCurrentLevel, _level);
        StaticVariables._SceneToLoad = "INGame";
        SceneManager.LoadScene("Loading");
    }
}

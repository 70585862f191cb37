/*
 * Handles unlocking wrestlers in the character-select screen, either by coins, by a count of
 * rewarded videos, or by a share action. Unlock flags live in one PlayerPrefs string with one
 * character per wrestler, where '1' means unlocked. Rewarded-video counts are kept per wrestler
 * under the key "wrestlerUnlocked_" plus the index. After every change CheckUnlockedStatus
 * refreshes the buttons and texts for that wrestler and checks the unlock-count achievements.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterBuyHandler : MonoBehaviour
{
    public Text mtext_videoCount;
    public Text mtext_charPrice;

    public GameObject mg_BuyWatchBtn;
    public GameObject mg_playBtn;
    public GameObject mg_buyCharacterBtn;
    public GameObject mg_fbShareBtn;
    public GameObject mg_watchVideo;

    /// <summary>
    /// Per-wrestler tables indexed by wrestler index; CheckUnlockedStatus indexes both, so each
    /// needs an entry for every index passed to it.
    /// </summary>
    public int[] mi_arrayWatchVideoCount;
    public int[] mi_arrayPriceOfWrestler; //coins price of wrestler.

    /// <summary>
    /// Remembered by WatchVideoHandler because the reward callback carries no index.
    /// </summary>
    int mi_index;

    /// <summary>
    /// Runs in Awake so the unlock string exists before any other method reads it.
    /// </summary>
    private void Awake()
    {
        SetPlauerPrefs();
    }

    /// <summary>
    /// Must run before WatchVideoSuccessUnlockWrestler, which credits the video to the index saved
    /// here.
    /// </summary>
    public void WatchVideoHandler(int _index)
    {
        mi_index = _index;
        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Call_RewardVideo(RewardType.Unlock);
        }
    }

    /// <summary>
    /// Example: with 500 coins and a price of 400, the coins are deducted and the flag is set to
    /// '1'. With fewer coins than the price, page 3 of the UI is opened instead.
    /// </summary>
    public void BuyWrestler(int _index)
    {
        if (StoreManager.GetCoins() >= mi_arrayPriceOfWrestler[_index])
        {
            StoreManager.DeductCoins(mi_arrayPriceOfWrestler[_index]);

            // saving unlocked Wrestler
            char[] lock_unlockStatus = PlayerPrefs.GetString(StaticVariables.sv_sprefUnlockedWrestlers).ToCharArray();
            lock_unlockStatus[_index] = '1';
            string convert_lock_unlockStatus = new string(lock_unlockStatus);
            PlayerPrefs.SetString(StaticVariables.sv_sprefUnlockedWrestlers, convert_lock_unlockStatus);

            CheckUnlockedStatus(_index);

            if (MyAdsManager.myScript)
            {
                MyAdsManager.myScript.ShowToastMsg("Wrestler Bought!");
            }
        }
        else
        {
            UIHandler.Instance.EnablePage(3);
        }
    }

    /// <summary>
    /// Credits one watched video to mi_index. Example: with a required count of 3 and two videos
    /// already saved, this call stores 3 and, since 3 &lt;= 3, sets the flag and shows the play
    /// button.
    /// </summary>
    public void WatchVideoSuccessUnlockWrestler()
    {
        int _videosWatched = PlayerPrefs.GetInt("wrestlerUnlocked_" + mi_index);
        _videosWatched += 1;
        PlayerPrefs.SetInt("wrestlerUnlocked_" + mi_index, _videosWatched);

        if (mi_arrayWatchVideoCount[mi_index] <= PlayerPrefs.GetInt("wrestlerUnlocked_" + mi_index))
        {
            char[] lock_unlockStatus = PlayerPrefs.GetString(StaticVariables.sv_sprefUnlockedWrestlers).ToCharArray();
            lock_unlockStatus[mi_index] = '1';
            string convert_lock_unlockStatus = new string(lock_unlockStatus);
            PlayerPrefs.SetString(StaticVariables.sv_sprefUnlockedWrestlers, convert_lock_unlockStatus);

            mg_playBtn.SetActive(true);
            iTween.ScaleTo(mg_playBtn, iTween.Hash("Scale", Vector3.one, "time", 0.25, "easetype", iTween.EaseType.easeOutSine));
            mg_watchVideo.SetActive(false);

            if (MyAdsManager.myScript)
            {
                MyAdsManager.myScript.ShowToastMsg("Wrestler Unlocked!");
            }
        }

        // if we change the watch count and then unlock wrestler we must call the below method for changes to take effect
        CheckUnlockedStatus(mi_index);
    }

    /// <summary>
    /// Seeds a ten-character string with only index 0 unlocked, and only when the key is missing,
    /// so existing progress is kept.
    /// </summary>
    public void SetPlauerPrefs()
    {
        if (PlayerPrefs.HasKey(StaticVariables.sv_sprefUnlockedWrestlers) == false)
        {
            PlayerPrefs.SetString(StaticVariables.sv_sprefUnlockedWrestlers, "1000000000");
        }
    }

    /// <summary>
    /// A wrestler counts as unlocked if its video count has been reached or its flag is '1'.
    /// Otherwise the play button is shrunk to zero and one unlock route is shown: index 1 gets
    /// share, index 2 gets watch video, and any other index gets buy.
    /// </summary>
    public void CheckUnlockedStatus(int _index)
    {
        char[] lock_unlockStatus = PlayerPrefs.GetString(StaticVariables.sv_sprefUnlockedWrestlers).ToCharArray();

        if (mi_arrayWatchVideoCount[_index] <= PlayerPrefs.GetInt("wrestlerUnlocked_" + _index) || lock_unlockStatus[_index] == '1')
        {
            iTween.ScaleTo(mg_playBtn, iTween.Hash("Scale", Vector3.one, "time", 0.25, "easetype", iTween.EaseType.easeOutSine));
            mg_watchVideo.SetActive(false);
            mg_fbShareBtn.SetActive(false);
            mg_buyCharacterBtn.SetActive(false);
        }
        else
        {
            iTween.ScaleTo(mg_playBtn, iTween.Hash("Scale", Vector3.zero, "time", 0.1f, "easetype", iTween.EaseType.easeOutSine));
            
            if(_index == 1)
            {
                mg_watchVideo.SetActive(false);
                mg_fbShareBtn.SetActive(true);
                mg_buyCharacterBtn.SetActive(false);
            }
            else if(_index == 2)
            {
                mg_watchVideo.SetActive(true);
                mg_fbShareBtn.SetActive(false);
                mg_buyCharacterBtn.SetActive(false);
            }
            else
            {
                mg_watchVideo.SetActive(false);
                mg_fbShareBtn.SetActive(false);
                mg_buyCharacterBtn.SetActive(true);
            }

        }

        mtext_charPrice.text = mi_arrayPriceOfWrestler[_index].ToString();
        // Shows the videos still needed; for example, 3 required and 1 watched displays 2.
        mtext_videoCount.text = (mi_arrayWatchVideoCount[_index] - PlayerPrefs.GetInt("wrestlerUnlocked_" + _index)).ToString();

        InAppButtonChecksForRemoval.instance.UnlockChecks();

        CheckForAchievement();
    }

    /// <summary>
    /// Counts every '1' in the unlock string; exactly 6 or exactly 10 triggers the matching
    /// achievement call, and other counts do nothing.
    /// </summary>
    public void CheckForAchievement()
    {
        int count = 0;
        char[] lock_unlockStatus = PlayerPrefs.GetString(StaticVariables.sv_sprefUnlockedWrestlers).ToCharArray();
        for (int i = 0; i < lock_unlockStatus.Length; i++)
        {
            if (lock_unlockStatus[i] == '1')
            {
                count++;
            }
        }

        if (AchievementUnlockHandler.myScript)
        {
            if (count == 6)
            {
                AchievementUnlockHandler.myScript.UnlockAnyFiveWrestlers_Five();
            }
            else if (count == 10)
            {
                AchievementUnlockHandler.myScript.UnlockAllWrestler_Seven();
            }
        }
    }

    /// <summary>
    /// Unlocks the wrestler currently selected in CharSelectionHandler rather than mi_index. The
    /// flag is set right after the share call is made, without waiting on its result.
    /// </summary>
    public void UnlockShare()
    {
        if (MyAdsManager.myScript)
        {
            MyAdsManager.myScript.Call_FbShare();
        }

        char[] lock_unlockStatus = PlayerPrefs.GetString(StaticVariables.sv_sprefUnlockedWrestlers).ToCharArray();
        lock_unlockStatus[CharSelectionHandler.Instance.Player_Index] = '1';
        Debug.Log("Unlock with Share: " +  lock_unlockStatus[CharSelectionHandler.Instance.Player_Index]);
        string convert_lock_unlockStatus = new string(lock_unlockStatus);
        PlayerPrefs.SetString(StaticVariables.sv_sprefUnlockedWrestlers, convert_lock_unlockStatus);

        InAppButtonChecksForRemoval.instance.UnlockChecks();

        CheckUnlockedStatus(CharSelectionHandler.Instance.Player_Index);
    }
}

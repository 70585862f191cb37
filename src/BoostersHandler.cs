/*
 * Spends stored boosters on button presses and times their effects. Owned counts live in
 * PlayerPrefs, are reread on each activation and are shown in three labels. A separate PlayerPrefs
 * counter per booster tracks lifetime use for achievements. Power and stamina boosters raise
 * shared StaticVariables values (multiplier 2, regeneration 4.0) and restart a timer. Update
 * counts that timer down, fills a display image, and restores 1 and 2.0 when the timer expires.
 * The health booster acts at once through PlayerController.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostersHandler : MonoBehaviour {

    public Text mtext_powerBoosterCount;
    public Text mtext_staminaBoosterCount;
    public Text mtext_healthBoosterCount;

    private int mi_powerBoosterCount;
    private int mi_staminaBoosterCount;
    private int mi_healthBoosterCount;

    public float mf_powerBoosterTime;
    public float mf_staminaBoosterTimer;

    /// <summary>
    /// Remaining seconds of each booster; 0 means none is running.
    /// </summary>
    float mf_powerBoosterTimeReduction=0;
    float mf_staminaBoosterTimeReduction=0;

    /// <summary>
    /// Found in Start through the "Player" tag, so an object with that tag and a PlayerController
    /// must exist by then.
    /// </summary>
    PlayerController script_playerController;

    public Image mImg_powerTimerDisplay;
    public Image mImg_staminaTimerDisplay;

    // Use this for initialization
    void Start () {
        script_playerController = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<PlayerController>();
        SetBoosterText();
	}

    public void OnButtonInput(string _input)
    {
        // Input is lowercased, so "PowerBooster" also matches; any unrecognized string does
        // nothing.
        switch(_input.ToLower())
        {
            case "powerbooster":
                PowerBoosterActivate();
                break;
            case "staminabooster":
                StaminaBoosterActivate();
                break;
            case "healthbooster":
                HealthBoosterActivate();
                break;
        }
    }

    void PowerBoosterActivate()
    {
        // Owned boosters are stored under sv_iprefPowerBoostCount, while lifetime use is stored
        // under the separate key sv_iprefPowerBoosterCount.
        mi_powerBoosterCount = PlayerPrefs.GetInt(StaticVariables.sv_iprefPowerBoostCount);
        if(mi_powerBoosterCount > 0)
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefPowerBoosterCount, (PlayerPrefs.GetInt(StaticVariables.sv_iprefPowerBoosterCount) + 1));
            // The test is at least 10, so the achievement call repeats on every later use.
            if (PlayerPrefs.GetInt(StaticVariables.sv_iprefPowerBoosterCount) >= 10)
            {
                if (AchievementUnlockHandler.myScript)
                {
                    AchievementUnlockHandler.myScript.UsePowerBoosterTen_Eight();
                }
            }
            StaticVariables.sv_ipowerMultiplier = 2;
            // Using a booster while one is active restarts the full duration instead of adding to
            // it.
            mf_powerBoosterTimeReduction = mf_powerBoosterTime;
            mi_powerBoosterCount -= 1;
        }
        // This runs even when no booster was owned; in that case it rewrites the unchanged value.
        PlayerPrefs.SetInt(StaticVariables.sv_iprefPowerBoostCount, mi_powerBoosterCount);
        SetBoosterText();
    }

    void StaminaBoosterActivate()
    {
        // Nothing is spent at full stamina, so a booster is not wasted.
        if (script_playerController.StaminaValue() >= script_playerController.PlayerMaxStaminavalue())
            return;

        mi_staminaBoosterCount = PlayerPrefs.GetInt(StaticVariables.sv_iprefStaminaBoostCount);
        if (mi_staminaBoosterCount > 0)
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefStaminaBoosterCount, (PlayerPrefs.GetInt(StaticVariables.sv_iprefStaminaBoosterCount) + 1));
            if (PlayerPrefs.GetInt(StaticVariables.sv_iprefStaminaBoosterCount) >= 10)
            {
                if (AchievementUnlockHandler.myScript)
                {
                    AchievementUnlockHandler.myScript.UseStaminaBoosterFifteen_Nine();
                }
            }
            StaticVariables.sv_fstaminaRegenerationValue = 4.0f;
            mf_staminaBoosterTimeReduction = mf_staminaBoosterTimer;
            mi_staminaBoosterCount -= 1;
        }
        PlayerPrefs.SetInt(StaticVariables.sv_iprefStaminaBoostCount, mi_staminaBoosterCount);
        SetBoosterText();
    }

    void HealthBoosterActivate()
    {
        if (script_playerController.HealthValue() >= script_playerController.PlayerMaxHealthvalue())
            return;
        mi_healthBoosterCount = PlayerPrefs.GetInt(StaticVariables.sv_iprefHealthBoostCount);
        // Health must be above zero as well as below the maximum.
        if (mi_healthBoosterCount > 0 && script_playerController.HealthValue()>0)
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefHealthBoosterCount, (PlayerPrefs.GetInt(StaticVariables.sv_iprefHealthBoosterCount) + 1));
            if (PlayerPrefs.GetInt(StaticVariables.sv_iprefHealthBoosterCount) >= 10)
            {
                if (AchievementUnlockHandler.myScript)
                {
                    AchievementUnlockHandler.myScript.UseHealthBoosterFifteen_Ten();
                }
            }
            script_playerController.HealthBoosterUsed();
            mi_healthBoosterCount -= 1;
        }
        PlayerPrefs.SetInt(StaticVariables.sv_iprefHealthBoostCount, mi_healthBoosterCount);
        SetBoosterText();
    }

    void Update()
    {
        PowerBoosterManagement();
        StaminaBoosterManagement();
    }

    void PowerBoosterManagement()
    {
        if(StaticVariables.sv_ipowerMultiplier >= 1 && mf_powerBoosterTimeReduction > 0)
        {
            // Fill is remaining time over total time; for example, a 10-second booster with 4
            // seconds left shows 0.4.
            mImg_powerTimerDisplay.fillAmount = (mf_powerBoosterTimeReduction/mf_powerBoosterTime);

            mf_powerBoosterTimeReduction -= Time.deltaTime;
        }
        else if(mf_powerBoosterTimeReduction <= 0 && StaticVariables.sv_ipowerMultiplier > 1)
        {
            // Reached once the timer has run out while the multiplier is still raised, and it
            // restores normal damage.
            StaticVariables.sv_ipowerMultiplier = 1;
        }
    }

    void StaminaBoosterManagement()
    {
        if (StaticVariables.sv_fstaminaRegenerationValue > 2.0f && mf_staminaBoosterTimeReduction > 0)
        {
            mImg_staminaTimerDisplay.fillAmount = (mf_staminaBoosterTimeReduction / mf_staminaBoosterTimer);

            mf_staminaBoosterTimeReduction -= Time.deltaTime;
        }
        else if (mf_staminaBoosterTimeReduction <= 0 && StaticVariables.sv_fstaminaRegenerationValue > 2.0f)
        {
            // Restores 2.0, the value the checks above treat as the unboosted regeneration rate.
            StaticVariables.sv_fstaminaRegenerationValue = 2.0f;
        }
    }

    void SetBoosterText()
    {
        mtext_powerBoosterCount.text = PlayerPrefs.GetInt(StaticVariables.sv_iprefPowerBoostCount).ToString();
        mtext_staminaBoosterCount.text = PlayerPrefs.GetInt(StaticVariables.sv_iprefStaminaBoostCount).ToString();
        mtext_healthBoosterCount.text = PlayerPrefs.GetInt(StaticVariables.sv_iprefHealthBoostCount).ToString();
    }
}

using UnityEngine;

/// <summary>
///  The class responsible for game save
/// </summary>
public class Prefs : MonoBehaviour
{
    /// <summary>
    /// Holds the first Prefs to wake; later copies destroy themselves in Awake.
    /// </summary>
    static Prefs instance = null;

    public static Prefs Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Level and weapon keys are prefixes: the level number or weapon name is appended, so level 3
    /// is stored under the key plus "3".
    /// </summary>
    string k_levelNumber = "IsUnlockedLevelNumber";
    string k_levelCleared = "IsClearedLevelNumber";
    string k_hasWeapon = "HasWeaponNumber";
    string k_selectedWeapon = "SelectedWeapon";

    string k_cash = "Cash";
    string k_soundState = "SoundState";
    string k_musicState = "MusicState";
    string k_startPopupShown = "StartPopupShown";
    string k_gameEndPopupShown = "GameEndPopupShown";
    string k_aimSensitivity = "AimSensitivity";

    string k_launchCounter = "LaunchCounter";

    string k_totalGames = "TotalGames";
    string k_totalKills = "TotalKills";
    string k_bestKills = "BestKills";
    string k_totalHeadshots = "TotalHeadshots";
    string k_bestHeadshots = "BestHeadshots";
    string k_NoAdsPurchased = "IsNoAdsPurchased";

    public string defaultWeapon;
    public float defaultSensi;

    Prefs() { }

    public float AimSensitivity
    {
        get
        {
            // Until a value is saved, the inspector's defaultSensi is returned, so changing it
            // changes the sensitivity of players who never set one.
            return PlayerPrefs.GetFloat(k_aimSensitivity, defaultSensi);
        }
        set
        {
            PlayerPrefs.SetFloat(k_aimSensitivity, value);
        }
    }

    public string SelectedWeapon
    {
        get
        {
            return PlayerPrefs.GetString(k_selectedWeapon, defaultWeapon);
        }
        set
        {
            PlayerPrefs.SetString(k_selectedWeapon, value);
        }
    }

    public int CurrentCash
    {
        get
        {
            return PlayerPrefs.GetInt(k_cash, 0);
        }
        set
        {
            PlayerPrefs.SetInt(k_cash, value);
        }
    }

    public bool IsSoundOn
    {
        get
        {
            // Sound and music default to on; only an explicit 0 turns them off.
            return PlayerPrefs.GetInt(k_soundState, 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(k_soundState, value ? 1 : 0);
        }
    }

    public bool IsMusicOn
    {
        get
        {
            return PlayerPrefs.GetInt(k_musicState, 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(k_musicState, value ? 1 : 0);
        }
    }

    public bool IsStartPopupShown
    {
        get
        {
            return PlayerPrefs.GetInt(k_startPopupShown, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(k_startPopupShown, value ? 1 : 0);
        }
    }

    public bool IsGameEndPopupShown
    {
        get
        {
            return PlayerPrefs.GetInt(k_gameEndPopupShown, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(k_gameEndPopupShown, value ? 1 : 0);
        }
    }

    /// <summary>
    ///  Variable to define what variant of the start game popup will be shown
    /// </summary>
    public int LaunchCounter { get { return PlayerPrefs.GetInt(k_launchCounter); } private set { PlayerPrefs.SetInt(k_launchCounter, value); } }

    /// <summary>
    ///  Variable holding the number of the launched matches
    /// </summary>
    public int TotalGames
    {
        get
        {
            return PlayerPrefs.GetInt(k_totalGames, 0);
        }
        set
        {
            PlayerPrefs.SetInt(k_totalGames, value);
        }
    }

    /// <summary>
    ///  Variable holding the number of the total kills made by the player
    /// </summary>
    public int TotalKills
    {
        get
        {
            return PlayerPrefs.GetInt(k_totalKills, 0);
        }
        set
        {
            PlayerPrefs.SetInt(k_totalKills, value);
        }
    }

    /// <summary>
    ///  Variable holding the number of the max available kills made by the player per game
    /// </summary>
    public int BestKills
    {
        get
        {
            return PlayerPrefs.GetInt(k_bestKills, 0);
        }
        set
        {
            PlayerPrefs.SetInt(k_bestKills, value);
        }
    }

    /// <summary>
    ///  Variable holding the number of the headshot killing in all game session
    /// </summary>
    public int TotalHeadshots
    {
        get
        {
            return PlayerPrefs.GetInt(k_totalHeadshots, 0);
        }
        set
        {
            PlayerPrefs.SetInt(k_totalHeadshots, value);
        }
    }

    /// <summary>
    ///  Variable holding the number of the max headshot kills made by the player per game
    /// </summary>
    public int BestHeadshots
    {
        get
        {
            return PlayerPrefs.GetInt(k_bestHeadshots, 0);
        }
        set
        {
            PlayerPrefs.SetInt(k_bestHeadshots, value);
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // Counted only by the surviving instance, so reloading a scene holding another Prefs
            // does not bump the count.
            LaunchCounter++;
        }
        else if (instance != this)
        {
            // Destroys the whole GameObject, not just this component, so other components on a
            // duplicate go too.
            Destroy(gameObject);
        }
    }

    /// <summary>
    ///  Method to check if the player has a weapon with this name
    /// </summary>
    /// <param name="weaponName"></param>
    /// <returns></returns>
    public bool HasWeapon(string weaponName)
    {
        int defaultValue = 0;
        // The default weapon counts as owned until it is explicitly saved as not owned.
        if (weaponName == defaultWeapon)
        {
            defaultValue = 1;
        }
        // Weapon names are appended to the prefix as they are, so names must be unique and exact
        // in case.
        return PlayerPrefs.GetInt(k_hasWeapon + weaponName, defaultValue) == 1;
    }

    /// <summary>
    ///  Method to check if the player has all the weapons with this names
    /// </summary>
    /// <param name="weaponNames"></param>
    /// <returns></returns>
    public bool HasAllWeapons(string[] weaponNames)
    {
        // An empty array returns true.
        foreach (string name in weaponNames)
        {
            bool hasWeapon = HasWeapon(name);
            if (!hasWeapon)
                return false;
        }
        return true;
    }

    /// <summary>
    ///  Method to store information about owning the weapon
    /// </summary>
    /// <param name="weaponName"></param>
    /// <param name="status"></param>
    public void SetHasWeaponStatus(string weaponName, bool status)
    {
        int iStatus = status ? 1 : 0;
        PlayerPrefs.SetInt(k_hasWeapon + weaponName, iStatus);
    }

    /// <summary>
    ///  Method to store information about unlocking the level
    /// </summary>
    /// <param name="levelNumber"></param>
    /// <param name="status"></param>
    public void SetLevelUnlockStatus(int levelNumber, bool status)
    {
        int iStatus = status ? 1 : 0;
        // The prefix is "IsUnlockedLevelNumber", and level 0 is read under
        // "IsUnlockedLevelNumber0".
        PlayerPrefs.SetInt(k_levelNumber + levelNumber, iStatus);
    }

    /// <summary>
    ///  Method to check if the current level is unlocked
    /// </summary>
    public bool IsLevelUnlocked(int levelIdx)
    {
        int defaultValue = 0;
        // Level 0 is unlocked by default; saving false for it locks it.
        if (levelIdx == 0)
        {
            defaultValue = 1;
        }

        return PlayerPrefs.GetInt(k_levelNumber + levelIdx, defaultValue) == 1;
    }

    /// <summary>
    ///  Method to check if level was cleared previosly
    /// </summary>
    public bool IsLevelCleared(int levelIdx)
    {
        return PlayerPrefs.GetInt(k_levelCleared + levelIdx, 0) == 1;
    }

    /// <summary>
    ///  Method to store information about clearing the level
    /// </summary>
    /// <param name="levelIdx"></param>
    public void MarkLevelClear(int levelIdx)
    {
        // Clearing is one-way here; there is no call that resets it to 0.
        PlayerPrefs.SetInt(k_levelCleared + levelIdx, 1);
    }

    public bool IsNoAdsPurchased
    {
        get
        {
            return PlayerPrefs.GetInt(k_NoAdsPurchased, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(k_NoAdsPurchased, value ? 1 : 0);
        }
    }
}

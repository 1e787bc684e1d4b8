using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves between scenes and keeps the level progress in Prefs. Level scenes are named "Level"
/// plus the level number, so index 0 loads "Level1".
/// </summary>
public class LevelLoader : MonoBehaviour
{
    static LevelLoader instance = null;

    public static LevelLoader Instance
    {
        get
        {
            return instance;
        }
    }

    int levelIdx;

    public int TotalLevels
    {
        get
        {
            return (Resources.Load("Data/Levels/LevelsInfo") as LevelsInfo).levels.Length;
        }
    }

    public int LevelsCleared
    {
        get
        {
            int cleared = 0;
            for (int i = 0; i < TotalLevels; i++)
            {
                if (Prefs.Instance.IsLevelCleared(i))
                    cleared++;
            }
            return cleared;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Levels are left from a paused screen, so time is set running again here.
    /// </summary>
    public void LoadLevel(int index)
    {
        levelIdx = index;
        Time.timeScale = 1;
        SceneManager.LoadScene("Level" + (index + 1));
    }

    public int GetLevelIdx()
    {
        return levelIdx;
    }

    public void RestartLevel()
    {
        LoadLevel(levelIdx);
    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void GoToLevelSelection()
    {
        SceneManager.LoadScene("LevelSelection");
    }

    public void GoToWeaponSelection()
    {
        SceneManager.LoadScene("WeaponSelection");
    }

    public bool IsLevelUnlocked(int index)
    {
        return Prefs.Instance.IsLevelUnlocked(index);
    }

    public void ClearCurrentLevel()
    {
        Prefs.Instance.MarkLevelClear(levelIdx);
    }

    public void UnlockNextLevel()
    {
        if (levelIdx + 1 < TotalLevels)
            Prefs.Instance.SetLevelUnlockStatus(levelIdx + 1, true);
    }

    /// <summary>
    /// The level the selection opens on: the highest unlocked one, level 0 at least.
    /// </summary>
    public int GetCurrentLevel()
    {
        int current = 0;
        for (int i = 0; i < TotalLevels; i++)
        {
            if (Prefs.Instance.IsLevelUnlocked(i))
                current = i;
        }
        return current;
    }
}

/*
 * Runs the level-selection menu: it loads the levels and weapons data from Resources, shows the
 * current cash, highlights the chosen level with its rewards, and starts that level. Start
 * restores the time scale, selects the level LevelLoader reports as current, and scrolls the grid
 * to that row. SelectLevel is the one place that changes selectedLvlIdx; it refuses locked levels
 * with a popup and repaints every tile. Starting with a selected weapon priced below the level's
 * recommended weapon shows a warning. From it the player can go to weapons, start anyway, or
 * dismiss it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    [SerializeField] Text cashTxt;
    [SerializeField] ScrollRect levelsScrollRect;

    /// <summary>
    /// Indexed by level alongside levelNumberTxts; both need at least TotalLevels entries, because
    /// SelectLevel walks that many.
    /// </summary>
    [SerializeField] Image[] levelBGImgs;
    [SerializeField] Text[] levelNumberTxts;
    [SerializeField] Sprite normalLvlBG;
    [SerializeField] Sprite selectedLvlBG;
    [SerializeField] Sprite lockedLvlBG;

    [SerializeField] Text completionRewardTxt;
    [SerializeField] Text headshotRewardTxt;

    [SerializeField] string levelLockedHeading;
    [SerializeField] string levelLockedMsg;
    [SerializeField] string weaponWarningHeading;
    [SerializeField] string weaponWarningMsg;

    LevelsInfo levelsInfo;
    WeaponsInfo weaponsInfo;

    /// <summary>
    /// -1 means nothing is selected yet, so the first SelectLevel call is never treated as a
    /// repeat.
    /// </summary>
    int selectedLvlIdx = -1;

    void Start ()
    {
        // The pause button leaves the time scale at 0, so it is reset on entering this menu.
        Time.timeScale = 1;

        levelsInfo = Resources.Load ("Data/Levels/LevelsInfo") as LevelsInfo;
        weaponsInfo = Resources.Load ("Data/Weapons/WeaponsInfo") as WeaponsInfo;

        SetCashTxt (Prefs.Instance.CurrentCash.ToString ());
        SelectLevel (LevelLoader.Instance.GetCurrentLevel ());

        ScrollToCurrentLevel ();

        AudioManager.Instance.SetBGMusicVolume (1f);
    }

    public void Level_OnClick (int levelNumber)
    {
        AudioManager.Instance.PlayBtnSound ();

        SelectLevel (levelNumber);
    }

    public void StartBtn_OnClick ()
    {
        AudioManager.Instance.PlayBtnSound ();

        var lvlInfo = levelsInfo.levels[selectedLvlIdx];
        var recWeapon = lvlInfo.recommendedWeapon;

        // Price is the comparison used: a selected weapon priced 500 against a recommended one
        // priced 800 triggers the warning.
        if (weaponsInfo.SelectedWeapon.price < recWeapon.price)
        {
            // The first action opens weapon selection, the second starts the selected level
            // anyway, and the third only closes the popup.
            PopupManager.Instance.ShowPopup (
                weaponWarningHeading,
                weaponWarningMsg,
                "WEAPONS",
                "START",
                () => {
                    AudioManager.Instance.PlayBtnSound ();
                    PopupManager.Instance.HidePopup ();

                    LevelLoader.Instance.GoToWeaponSelection ();
                },
                () => {
                    AudioManager.Instance.PlayBtnSound ();
                    PopupManager.Instance.HidePopup ();

                    LevelLoader.Instance.LoadLevel (selectedLvlIdx);
                },
                () => {
                    AudioManager.Instance.PlayBtnSound ();
                    PopupManager.Instance.HidePopup ();
                }
            );
        }
        else
        {
            LevelLoader.Instance.LoadLevel (selectedLvlIdx);
        }
    }

    public void WeaponsBtn_OnClick ()
    {
        AudioManager.Instance.PlayBtnSound ();

        LevelLoader.Instance.GoToWeaponSelection ();   
    }

    public void BackBtn_OnClick ()
    {
        AudioManager.Instance.PlayBtnSound ();

        LevelLoader.Instance.GoToMainMenu ();
    }

    public void SetCashTxt (string txt)
    {
        cashTxt.text = txt;
    }

    // Utility Methods
    void SelectLevel (int levelIdx)
    {
        // Clicking the level that is already selected does nothing and repaints nothing.
        if (levelIdx == selectedLvlIdx) return; 

        // A locked level keeps the previous selection and tiles untouched.
        if (!LevelLoader.Instance.IsLevelUnlocked (levelIdx))
        {
            PopupManager.Instance.ShowPopup (
                levelLockedHeading,
                levelLockedMsg,
                "OK",
                string.Empty,
                () => {
                    AudioManager.Instance.PlayBtnSound ();
                    PopupManager.Instance.HidePopup ();
                },
                null,
                null
            );

            return;
        }

        selectedLvlIdx = levelIdx;
                
        // The selected check runs before the locked check; locked tiles hide their number.
        for (int i = 0; i < LevelLoader.Instance.TotalLevels; i ++)
        {
            if (i == selectedLvlIdx)
            {
                levelBGImgs[i].sprite = selectedLvlBG;
                levelNumberTxts[i].gameObject.SetActive (true);
            }
            else if (!LevelLoader.Instance.IsLevelUnlocked (i))
            {
                levelBGImgs[i].sprite = lockedLvlBG;
                levelNumberTxts[i].gameObject.SetActive (false);
            }
            else
            {
                levelBGImgs[i].sprite = normalLvlBG;
                levelNumberTxts[i].gameObject.SetActive (true);
            }
        }

        UpdateLvlInfo (selectedLvlIdx);
    }

    void UpdateLvlInfo (int levelNumber)
    {
        // The argument is an index into levelsInfo.levels, the same index the tiles use.
        var lvlInfo = levelsInfo.levels[levelNumber];

        completionRewardTxt.text = lvlInfo.clearReward.ToString ();
        headshotRewardTxt.text = lvlInfo.rewardPerHeadshot.ToString ();
    }

    void ScrollToCurrentLevel ()
    {
        int levelsInRow = 5;
        // Ceiling division: 12 levels in rows of 5 gives (12 + 4) / 5 = 3 rows.
        int totalRows = (LevelLoader.Instance.TotalLevels + levelsInRow - 1) / levelsInRow;

        // Selected row over the last row index: level 7 is row 1, so with 3 rows the value is 1 /
        // 2 = 0.5. Max keeps the divisor at least 1 when there is only one row.
        float lerpVal = ((selectedLvlIdx / levelsInRow) * 1f) / Mathf.Max (totalRows - 1, 1);

        ScrollTo (levelsScrollRect, lerpVal);
    }

    void ScrollTo (ScrollRect scrollRect, float value) 
    {
        // verticalNormalizedPosition is 1 at the top, so the value is inverted to put row 0 at the
        // top.
        scrollRect.verticalNormalizedPosition = 1 - value;
    }
}

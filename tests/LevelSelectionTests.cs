/*
 * Checks the level selection screen: which levels show locked, normal or selected, the rewards
 * shown for the selected level, the popups for a locked level and for a weak weapon, and which
 * buttons a popup shows.
 */
using Xunit;

public class LevelSelectionTests {
    [Fact]
    public void LevelSelectionShowsProgressSelectsUnlockedLevelsAndWarnsOfAWeakWeapon() {
        // Only Level6 (index 5) is saved as unlocked, and it opens selected, with the list
        // scrolled to 1.00.
        using var play = new Play("int\tCash\t750", "int\tIsUnlockedLevelNumber5\t1");
        string screen = play.Do("Play");
        Assert.Contains("Levels scrolled 1.00", screen);
        Assert.Contains("[Level5] image level_locked\n    [Level6] image level_selected\n      Number \"6\"", screen);
        Assert.Contains("Cash \"750\"\n  ClearReward \"800\"\n  HeadshotReward \"50\"", screen);
        // Level3 stays locked even though a later level is unlocked: each unlock is its own saved
        // key.
        Assert.Contains("Heading \"LOCKED\"", play.Do("Level3"));
        screen = play.Do("OK");
        Assert.DoesNotContain("LOCKED", screen);
        Assert.Contains("[Level6] image level_selected", screen);
        Assert.Contains("ClearReward \"800\"", screen);
        screen = play.Do("Level1");
        Assert.Contains("[Level1] image level_selected", screen);
        Assert.Contains("[Level6] image level_normal", screen);
        Assert.Contains("ClearReward \"200\"\n  HeadshotReward \"20\"", screen);
        // With 750 cash the player starts Level6 with a weapon the popup calls weak; its WEAPONS
        // button opens weapon selection.
        Assert.Contains("Heading \"WEAK WEAPON\"", play.Do("Level6", "Start"));
        Assert.Contains("=== WeaponSelection ===", play.Do("WEAPONS"));
        Assert.Contains("=== LevelSelection ===", play.Do("Back"));
        Assert.Contains("=== MainMenu ===", play.Do("Back"));
    }

    [Fact]
    public void PopupShowsTheSecondButtonOnlyWithTextAndCloseOnlyWithAnAction() {
        using var play = new Play("int\tIsUnlockedLevelNumber3\t1");
        string screen = play.Do("Play", "Start");
        // Without StartPopupShown the popup on Start carries a second button and a Close.
        Assert.Contains("Label \"WEAPONS\"\n    [Button2]\n      Label \"START\"\n    [Close]", screen);
        screen = play.Do("Close");
        Assert.Contains("=== LevelSelection ===", screen);
        Assert.DoesNotContain("Popup", screen);
        // Level2 is locked here, and its popup has only OK: no second button and no Close.
        screen = play.Do("Level2");
        Assert.Contains("Label \"OK\"", screen);
        Assert.DoesNotContain("[Button2]", screen);
        Assert.DoesNotContain("[Close]", screen);
        screen = play.Do("OK");
        Assert.Contains("=== LevelSelection ===", screen);
        Assert.DoesNotContain("Popup", screen);
        // START on that popup goes straight into Level4.
        Assert.Contains("=== Level4 ===", play.Do("Start", "START"));
    }
}

/*
 * Plays missions to their end and checks what a conclusion pays and records: the clear screen
 * counting up cash and headshots, the saved clear, unlock and cash keys, the one-time
 * congratulations after the last level, and that only the first of winning or dying counts. Saved
 * keys number levels from zero, so Level1 is IsClearedLevelNumber0 and unlocking Level2 sets
 * IsUnlockedLevelNumber1.
 */
using Xunit;

public class ClearTests {
    [Fact]
    public void ClearingALevelPaysCountsUpTheRewardsAndUnlocksTheNext() {
        // Starting with 1000 cash makes the count-up visible: the total begins at 1000 and ends at
        // 1300.
        using var play = new Play("int\tCash\t1000", "int\tStartPopupShown\t1");
        play.Do("Play", "Start");
        play.Arrive();
        // Six enemies in two waves: five headshots, then Enemy6 downed without a head hit, so the
        // screen reads HEADSHOTS (5).
        play.Do("fire Enemy1 head", "fire Enemy2 head", "fire Enemy3 head");
        play.Arrive(2);
        play.Do("fire Enemy4 head", "fire Enemy5 head");
        play.ShootDown("Enemy6");
        // Cash is saved as soon as the last enemy falls: 1000 + 200 for the clear + 5 × 20 per
        // headshot = 1300, the Level1 rewards the level selection screen shows.
        Assert.Equal("1300", play.Saved("Cash"));
        // At 1.9 seconds after the last kill the HUD is still up; by 2.1 the clear screen has
        // replaced it and the level is paused.
        Assert.Contains("=== Level1 ===\nGameUI", play.Do("wait 1.9"));
        string screen = play.Do("wait 0.2");
        Assert.Contains("=== Level1 (paused) ===\nLevelClearScreen(Clone)", screen);
        Assert.DoesNotContain("GameUI", screen);
        Assert.Contains("Headshots \"HEADSHOTS (5)\"", screen);
        Assert.Contains("TotalCash \"1000\"", screen);
        Assert.Contains("ad: Chartboost interstitial at Level Complete", play.Output.ToString());
        screen = play.Do("wait 5");
        // After five more seconds every reward is counted in and the total reaches the saved 1300.
        Assert.Contains("CompletionCash \"200\"\n  Headshots \"HEADSHOTS (5)\"\n  HeadshotsCash \"100\"\n  TotalCash \"1300\"", screen);
        Assert.DoesNotContain("Popup", screen);
        Assert.Equal(("1", "1"), (play.Saved("IsClearedLevelNumber0"), play.Saved("IsUnlockedLevelNumber1")));
        screen = play.Do("Next");
        Assert.Contains("[Level2] image level_selected", screen);
        Assert.Contains("Cash \"1300\"", screen);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnlyTheFirstConclusionOfAMissionCounts(bool clearedFirst) {
        using var play = new Play("int\tStartPopupShown\t1");
        // Waiting 2.6 seconds passes the 2.1-second loading screen and the half second after it.
        play.Do("Play", "Start", "wait 2.6");
        if (clearedFirst) play.KillEnemies();
        Play.Player.ApplyDamage(1000);
        if (!clearedFirst) play.KillEnemies();
        string screen = play.Do("wait 2.1", "wait 5");
        Assert.Equal(clearedFirst, screen.Contains("MISSION COMPLETE"));
        Assert.Equal(!clearedFirst, screen.Contains("MISSION FAILED"));
        // Saved gives null for a key never written, so a loss stores no cash and no unlock.
        Assert.Equal(clearedFirst ? "200" : null, play.Saved("Cash"));
        Assert.Equal(clearedFirst ? "1" : null, play.Saved("IsUnlockedLevelNumber1"));
    }

    [Fact]
    public void OnlyEnemyHeadshotsPayAndAnAllyFallsWithItsOnlyClip() {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start");
        play.Arrive();
        play.Do("fire Ally1 head");
        Assert.Contains("animation: AllyDeadBody(Clone) plays death", play.Output.ToString());
        play.KillEnemies();
        string screen = play.Do("wait 2.1", "wait 5");
        // Shooting an ally in the head adds no headshot and no headshot cash, leaving only the 200
        // for the clear.
        Assert.Contains("CompletionCash \"200\"\n  Headshots \"HEADSHOTS (0)\"\n  HeadshotsCash \"0\"\n  TotalCash \"200\"", screen);
        Assert.Equal("200", play.Saved("Cash"));
        Assert.Contains("=== MainMenu", play.Do("Home"));
    }

    [Fact]
    public void ClearingTheLastLevelWithAllOthersClearedCongratulatesOnce() {
        // Level10 (index 9) is unlocked and levels 0 to 8 are cleared, so clearing Level10
        // completes the game.
        var prefs = new System.Collections.Generic.List<string> { "int\tIsUnlockedLevelNumber9\t1", "int\tStartPopupShown\t1" };
        for (int i = 0; i < 9; i++) prefs.Add("int\tIsClearedLevelNumber" + i + "\t1");
        using var play = new Play(prefs.ToArray());
        // START goes past the popup that Start raises on the selection screen and begins the
        // level.
        play.Do("Play", "Start", "START", "wait 2.6");
        play.KillEnemies();
        string screen = play.Do("wait 2.1");
        Assert.Contains("LevelClearScreen(Clone)", screen);
        Assert.Contains("Heading \"CONGRATULATIONS\"", screen);
        Assert.Contains("Label \"MORE GAMES\"\n    [Button2]\n      Label \"RATE US\"\n    [Close]", screen);
        // RATE US closes the popup and opens the review link.
        Assert.DoesNotContain("Popup", play.Do("RATE US"));
        Assert.Contains("open url: https://store.example.com/game/reviews", play.Output.ToString());
        // There is no level after index 9, so nothing is unlocked; GameEndPopupShown records that
        // the congratulations were shown.
        Assert.Equal(("1", "1", null), (play.Saved("IsClearedLevelNumber9"), play.Saved("GameEndPopupShown"), play.Saved("IsUnlockedLevelNumber10")));
        play.Do("Retry", "wait 2.6");
        play.KillEnemies();
        // Clearing the last level again shows the clear screen without the congratulations popup,
        // since GameEndPopupShown is already saved.
        screen = play.Do("wait 2.1");
        Assert.Contains("LevelClearScreen(Clone)", screen);
        Assert.DoesNotContain("Popup", screen);
        // The Chartboost interstitial was used up: AdMob shows while Chartboost caches the next.
        Assert.Contains("ad: AdMob interstitial", play.Output.ToString());
    }
}

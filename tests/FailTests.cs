/*
 * Checks each way a mission is lost and the fail screen's Skip button: being killed, running out
 * of ammo on both weapons, and a rewarded video that skips the level only when one is ready and
 * watched to the end. The theory sets Advertisement's static videoReady and videoResult before
 * pressing Skip to choose each outcome.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class FailTests {
    [Fact]
    public void KilledPlayerSeesTheFailScreenAndSkipsTheLevelWithAWatchedVideo() {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start");
        // Nothing protects the player here, so the enemies' fire ends the mission; Until hands
        // back the screen text at that moment.
        string screen = play.Until(() => play.Screen.Contains("MISSION FAILED"));
        Assert.Contains("=== Level1 (paused) ===", screen);
        Assert.Contains("Reason \"You were killed by the enemies!\"\n  [Home]\n  [Retry]\n  [Skip]", screen);
        Assert.Contains("ad: Chartboost interstitial", play.Output.ToString());
        // A finished rewarded video marks the level cleared and the next one unlocked, as a clear
        // would.
        screen = play.Do("Skip");
        Assert.Contains("ad: rewarded video", play.Output.ToString());
        Assert.Contains("Message \"Level skipped! The next level is unlocked.\"", screen);
        Assert.Equal(("1", "1"), (play.Saved("IsClearedLevelNumber0"), play.Saved("IsUnlockedLevelNumber1")));
        Assert.Contains("[Level2] image level_selected", play.Do("OK"));
    }

    [Fact]
    public void RunningOutOfAmmoFailsOnlyOnceBothWeaponsAreEmpty() {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start");
        play.Arrive();
        foreach (AI soldier in Object.FindObjectsOfType<AI>()) soldier.damage = 0;
        // 40 shots spend the starting 10/30 weapon, and the HUD switches to the secondary's 8/24;
        // with rounds left the mission goes on.
        Assert.Contains("Ammo \"8/24\"", play.Do(Play.Shots(40)));
        Assert.DoesNotContain("MISSION FAILED", play.Do("wait 2.1"));
        // 32 more shots, 8 + 24, empty the secondary as well, and 2.1 seconds later the fail
        // screen names the ammo.
        play.Do(Play.Shots(32));
        Assert.Contains("Reason \"You ran out of ammo!\"", play.Do("wait 2.1"));
        Assert.Contains("=== MainMenu", play.Do("Home"));
    }

    [Theory]
    [InlineData(false, ShowResult.Finished, "No video is ready. Try again later.")]
    [InlineData(true, ShowResult.Skipped, "Watch the whole video to skip the level.")]
    [InlineData(true, ShowResult.Failed, "The video could not be shown.")]
    public void RewardedVideoNotWatchedToTheEndChangesNoProgress(bool ready, ShowResult result, string message) {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start", "wait 2.6");
        Play.Player.ApplyDamage(1000);
        play.Do("wait 2.1");
        (Advertisement.videoReady, Advertisement.videoResult) = (ready, result);
        Assert.Contains("Message \"" + message + "\"", play.Do("Skip"));
        // The video is shown only when one is ready; otherwise only the message appears.
        Assert.Equal(ready, play.Output.ToString().Contains("ad: rewarded video"));
        string screen = play.Do("OK");
        Assert.Contains("Title \"MISSION FAILED\"", screen);
        Assert.DoesNotContain("Popup", screen);
        Assert.Equal((null, null), (play.Saved("IsClearedLevelNumber0"), play.Saved("IsUnlockedLevelNumber1")));
        // Retry reloads the level, showing the loading screen.
        Assert.Contains("LOADING", play.Do("Retry"));
    }
}

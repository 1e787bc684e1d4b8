/*
 * Checks the in-level HUD and pause menu: health and ammo labels track the player, health is
 * floored, never below zero and red under 20, ammo turns red once the remaining rounds fit one
 * clip, pausing freezes time until Resume, and dying fails the mission two seconds later.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests {
    [Fact]
    public void HudFollowsHealthAndAmmoAndPauseStopsTime() {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start");
        play.Arrive();
        // One shot from the starting 10/30 leaves 9 in the clip and the reserve untouched.
        Assert.Contains("Ammo \"9/30\"", play.Do("fire"));
        play.Until(() => Play.Player.HitPoints < 100);
        Assert.Contains("Health \"" + Play.Player.HitPoints + "\"", play.Screen);
        string screen = play.Do("Pause");
        Assert.Contains("=== Level1 (paused) ===", screen);
        Assert.Contains("Title \"PAUSED\"\n  [Resume]\n  [Restart]\n  [Home]", screen);
        // Health taken while paused must be the same after two seconds, so enemy fire stops with
        // time.
        float health = Play.Player.HitPoints;
        play.Do("wait 2");
        Assert.Equal(health, Play.Player.HitPoints);
        screen = play.Do("Resume");
        Assert.Contains("=== Level1 ===", screen);
        Assert.DoesNotContain("PAUSED", screen);
        screen = play.Do("Pause", "Restart");
        Assert.Contains("=== Level1 ===", screen);
        Assert.Contains("LOADING", screen);
        Assert.Contains("=== MainMenu", play.Do("wait 2.6", "Pause", "Home"));
        // Back in the main menu the looping audio source plays at volume 1.
        Assert.Equal(1f, Object.FindObjectsOfType<AudioSource>().First(s => s.loop).volume);
    }

    [Fact]
    public void HealthShowsFlooredNeverBelowZeroRedUnder20AndDeathFailsTwoSecondsLater() {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start", "wait 2.6");
        Play.Player.ApplyDamage(80);
        // 100 - 80 leaves 20, not yet red.
        Assert.Contains("Health \"20\"\n  HealthIcon image health\n", play.Screen);
        Play.Player.ApplyDamage(0.5f);
        // Another 0.5 leaves 19.5, shown floored as 19, with both the number and the icon red.
        Assert.Contains("Health \"19\" (red)\n  HealthIcon image health (red)\n", play.Screen);
        Play.Player.ApplyDamage(50);
        // Damage past zero still shows 0.
        Assert.Contains("Health \"0\" (red)", play.Screen);
        Assert.DoesNotContain("MISSION FAILED", play.Do("wait 1.9"));
        Assert.Contains("Reason \"You were killed by the enemies!\"", play.Do("wait 0.2"));
    }

    [Fact]
    public void AmmoTurnsRedOnceAllRoundsFitOneClip() {
        using var play = new Play("int\tStartPopupShown\t1");
        play.Do("Play", "Start");
        play.Arrive();
        // The rifle holds 10 + 30 = 40 rounds; 29 shots leave 1 in the clip and 10 in reserve, 11
        // in all, more than a 10-round clip, so not red.
        Assert.Contains("Ammo \"1/10\"\n", play.Do(Play.Shots(29)));
        // One more shot leaves 10, which reloads into a full clip with none spare, so the label
        // turns red.
        Assert.Contains("Ammo \"10/0\" (red)", play.Do("fire"));
        // Ten more shots empty the rifle, and the switch to the secondary's 8/24 clears the red.
        Assert.Contains("Ammo \"8/24\"\n", play.Do(Play.Shots(10)));
    }
}

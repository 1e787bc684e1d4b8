/*
 * Plays a first session that changes settings, buys and equips the Rifle and loses level one, then
 * boots again on the same prefs file and checks that each change came back.
 */
using Xunit;

public class ProgressTests {
    [Fact]
    public void ProgressSurvivesARestart() {
        using var play = new Play("int\tCash\t600");
        play.Do("Settings", "MusicOn", "SoundOn", "slider AimSensitivity 2", "Done");
        play.Do("Play", "Weapons", "Rifle", "Buy", "Equip", "Back", "Start", "wait 2.6", "GOT IT");
        // Damage of 1000 kills the player; after that the level selection shows Level2 as
        // selected.
        Play.Player.ApplyDamage(1000);
        Assert.Contains("[Level2] image level_selected", play.Do("wait 2.1", "Skip", "OK"));

        play.Restart();
        // Output keeps every line since the first boot, so a single menu music line means the
        // restart played none, the music being off.
        Assert.Equal(1, play.Count("music: menu_music"));
        Assert.Contains("[MusicOff]\n  [SoundOff]\n  AimSensitivity slider 2", play.Do("Settings"));
        string screen = play.Do("Done", "Play");
        Assert.Contains("Cash \"0\"", screen);
        Assert.Contains("[Level2] image level_selected", screen);
        Assert.Contains("[Rifle] alpha 0.50\n    Picture image Rifle_icon\n    Equipped image equipped_mark", play.Do("Weapons"));
        screen = play.Do("Back", "Start", "wait 2.6");
        Assert.Contains("=== Level2 ===", screen);
        Assert.DoesNotContain("BRIEFING", screen);
        Assert.Contains("Ammo \"20/40\"", screen);
        Assert.Equal(2f, Play.Player.MouseLookComponent.sensitivity);
        // Saved reads the prefs file itself, so a count of 2 shows each boot counted once.
        Assert.Equal("2", play.Saved("LaunchCounter"));
    }
}

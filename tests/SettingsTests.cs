/*
 * Checks that the settings screen shows the saved music, sound and aim sensitivity, that each
 * toggle and the slider write their value to the prefs file at once, and that a saved sensitivity
 * above the slider's range is clamped and saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests {
    /// <summary>
    /// The music is taken to be the first looping AudioSource found.
    /// </summary>
    static AudioSource Music => Object.FindObjectsOfType<AudioSource>().First(s => s.loop);

    [Fact]
    public void SettingsShowAndFlipTheSavedAudioAndSensitivity() {
        using var play = new Play();
        string screen = play.Do("Settings");
        Assert.Contains("[MusicOn]\n  [SoundOn]\n  AimSensitivity slider 1 (0.5..5)", screen);
        screen = play.Do("MusicOn", "SoundOn", "slider AimSensitivity 2.5");
        Assert.Contains("[MusicOff]\n  [SoundOff]\n  AimSensitivity slider 2.5", screen);
        Assert.True(Music.mute);
        Assert.Equal(("0", "0", "2.5"), (play.Saved("MusicState"), play.Saved("SoundState"), play.Saved("AimSensitivity")));
        // Done must close the screen without a click sound, so the clicks are counted before it
        // and compared after.
        int clicks = play.Count("sound: button_click");
        Assert.DoesNotContain("SETTINGS", play.Do("Done"));
        Assert.Equal(clicks, play.Count("sound: button_click"));
        Assert.Contains("[MusicOff]\n  [SoundOff]\n  AimSensitivity slider 2.5", play.Do("Settings"));
        Assert.Equal("2.5", play.Saved("AimSensitivity"));
        Assert.Contains("[MusicOn]", play.Do("MusicOff"));
        Assert.False(Music.mute);
        Assert.Equal("1", play.Saved("MusicState"));
    }

    [Fact]
    public void SavedSensitivityOutsideTheSliderRangeIsClampedAndSaved() {
        // The saved 9 is above the slider's top of 5.
        using var play = new Play("float\tAimSensitivity\t9");
        Assert.Contains("AimSensitivity slider 5 (0.5..5)", play.Do("Settings"));
        Assert.Equal("5", play.Saved("AimSensitivity"));
    }
}

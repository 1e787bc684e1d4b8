/*
 * Drives the main menu through Play, which boots the game on a fresh prefs file, and checks from
 * the printed output and the screen that the store and share buttons open their links and that
 * quitting is asked first.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests {
    [Fact]
    public void MainMenuOpensStoreSharesAndAsksBeforeQuitting() {
        using var play = new Play();
        Assert.Contains("music: menu_music", play.Output.ToString());
        play.Do("MoreGames", "RateUs", "Share");
        string output = play.Output.ToString();
        Assert.Contains("open url: https://store.example.com/developer", output);
        Assert.Contains("open url: https://store.example.com/game/reviews", output);
        Assert.Contains("share (Share via...): I'm playing this game: https://store.example.com/game", output);
        Assert.Contains("\"Do you really want to quit?\"", play.Do("key Escape"));
        // NO closes the question, so the screen after it no longer asks.
        Assert.DoesNotContain("quit?", play.Do("NO"));
        // Escape with a popup showing hides it rather than asking again.
        Assert.DoesNotContain("quit?", play.Do("key Escape", "key Escape"));
        Assert.False(Engine.QuitRequested);
        Assert.Contains("=== LevelSelection ===", play.Do("Play"));
        // Back returns from level selection to the menu, so this Escape asks again and YES sets
        // the quit flag.
        play.Do("Back", "key Escape", "YES");
        Assert.True(Engine.QuitRequested);
    }
}

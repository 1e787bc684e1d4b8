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
        Assert.DoesNotContain("quit?", play.Do("NO"));
        play.Do("key Escape", "YES");
        Assert.True(Engine.QuitRequested);
    }
}

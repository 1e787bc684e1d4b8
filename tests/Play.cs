using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game started as the host starts it, with its own saved prefs and a fixed dice.</summary>
public sealed class Play : IDisposable {
    public readonly StringWriter Output = new StringWriter();
    readonly string prefsFile = Path.GetTempFileName();

    /// <param name="savedPrefs">Lines of a prefs file already saved: "int\tKey\tValue".</param>
    public Play(params string[] savedPrefs) {
        File.WriteAllLines(prefsFile, savedPrefs);
        Engine.PrefsFile = prefsFile;
        Engine.Output = Output;
        UnityEngine.Random.Source = new System.Random(7);
        Advertisement.videoReady = true;
        Advertisement.videoResult = ShowResult.Finished;
        Scenes.Register();
        Engine.Boot("MainMenu");
    }

    /// <summary>Types the commands and returns the screen after the last.</summary>
    public string Do(params string[] commands) {
        foreach (string command in commands) Assert.Null(Program.Run(command));
        return Program.Screen();
    }

    public string Screen => Program.Screen();

    /// <summary>Lets the game run a tenth of a second at a time until the condition holds (a minute at most).</summary>
    public string Until(Func<bool> condition) {
        for (int i = 0; i < 600 && !condition(); i++) Do("wait 0.1");
        Assert.True(condition(), "waited a minute in vain:\n" + Screen);
        return Screen;
    }

    /// <summary>How many times the output printed the text.</summary>
    public int Count(string text) => Output.ToString().Split(text).Length - 1;

    /// <summary>Quits and starts the game again on the same saved prefs.</summary>
    public void Restart() => Engine.Boot("MainMenu");

    /// <summary>Runs until the player reaches the given stop of the route, which the squad's attack call marks.</summary>
    public string Arrive(int stop = 1) => Until(() => Count("sound: attack") >= stop);

    /// <summary>Kills both waves as the squad's fire would, no headshot of the player's among them.</summary>
    public void KillEnemies() {
        for (int i = 1; i <= 6; i++) {
            Get<AI>("Enemy" + i).ApplyDamage(1000, false);
            if (i == 3) Do("wait 0.1");
        }
    }

    /// <summary>Shoots the enemy in the body until it falls.</summary>
    public void ShootDown(string enemy) {
        for (int shot = 0; shot < 50 && Screen.Contains(enemy + " "); shot++) Do("fire " + enemy);
        Assert.DoesNotContain(enemy + " ", Screen);
    }

    public static string[] Shots(int count) => Enumerable.Repeat("fire", count).ToArray();

    public static FPSPlayer Player => UnityEngine.Object.FindObjectOfType<FPSPlayer>();

    /// <summary>The component of that type on the active object of that name.</summary>
    public static T Get<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);

    /// <summary>The saved value, read back from the file as a restart would.</summary>
    public string Saved(string key) {
        foreach (string line in File.ReadAllLines(prefsFile)) {
            string[] parts = line.Split('\t');
            if (parts[1] == key) return parts[2];
        }
        return null;
    }

    public void Dispose() {
        File.Delete(prefsFile);
        Assert.Empty(Engine.Errors);
    }
}

using System;
using System.IO;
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

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A launch of the game in a fresh data folder, played through the host's commands.</summary>
static class Play
{
    /// <summary>Saved values of a player who has launched and raced before: no tutorial, no tutorial freeze.</summary>
    public static readonly string[] Later = { "LAUNCHCOUNT=1", "GAMECOUNT=1" };

    public static string Folder { get; private set; }
    static Host host;

    public static Host Launch(params string[] prefs)
    {
        NewFolder(prefs);
        return Relaunch();
    }

    /// <summary>A fresh data folder holding these saved values, for the next launch.</summary>
    public static void NewFolder(params string[] prefs)
    {
        Folder = Directory.CreateTempSubdirectory("minigame-").FullName;
        File.WriteAllLines(Path.Combine(Folder, "prefs.txt"), prefs);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
    }

    public static Host Relaunch()
    {
        host = new Host();
        Assert.Empty(Engine.Errors);
        return host;
    }

    /// <summary>A later launch with StartButton clicked: the race runs.</summary>
    public static void Race(params string[] prefs)
    {
        Launch(Later.Concat(prefs).ToArray());
        Do("click StartButton");
        Assert.True(GameManager.Instance.startGame);
    }

    public static string Do(string command)
    {
        var screen = host.Run(command);
        Assert.Empty(Engine.Errors);
        return screen;
    }

    public static void Until(Func<bool> done, float seconds = 60f)
    {
        for (int frames = 0; !done(); frames++)
        {
            Assert.True(frames < seconds / Engine.FrameTime, "timed out");
            Engine.Frame();
        }
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Taps while the rising bar is in the mega window, until the race ends; returns the screens.</summary>
    public static string MegaTaps(int taps = int.MaxValue)
    {
        var gm = GameManager.Instance;
        var screens = "";
        for (int tap = 0; tap < taps && gm.startGame; tap++)
        {
            Until(() => !gm.startGame || (!RPB.Instance.back && RPB.Instance.currentAmount >= 82f));
            if (gm.startGame) screens += Do("click BoostButton");
        }
        return screens;
    }

    public static GameObject Find(string name) => Host.Find(name);
    public static bool Shown(string name) => Find(name).activeInHierarchy;
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static Rigidbody Body(string name) => Find(name).GetComponent<Rigidbody>();

    /// <summary>The value saved in prefs.txt, or null.</summary>
    public static string Saved(string key) =>
        File.ReadAllLines(Path.Combine(Folder, "prefs.txt")).Select(line => line.Split('=')).Where(pair => pair[0] == key).Select(pair => pair[1]).FirstOrDefault();
}

/*
 * Checks what the game shows and saves when launched through the Play helper. The first launch on
 * an empty save shows the main menu, with the engine tab open and the race UI, tutorial and
 * offline reward hidden. A relaunch then picks up prefs written straight into prefs.txt, and each
 * launch raises LAUNCHCOUNT by one. A second test checks the canvas scale on the fixed screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchShowsTheMainMenuAndLaterOnesTheSavedProgress()
    {
        var screen = Play.Launch().Screen();
        foreach (var line in new[] { "LevelText: \"1\"", "diamondsCollectedText: \"0\"", "SpeedLevelUIText: \"1\"", "BoostLevelUIText: \"1\"",
            "upgradeSpeedCostUI: \"50\"", "upgradeBoostCostUI: \"50\"", "upgradeLightningCostUI: \"100\"", "upgradeOfflineRewardsCostUI: \"100\"",
            "topSpeedText: \"0 mph\"", "StartButton [button]", "UpgradeSpeedButton [button, disabled]", "    engineTab\n" })
            Assert.Contains(line, screen);
        foreach (var hidden in new[] { "GameUI", "Tutorial", "TimeReward", "boostTab" })
            Assert.DoesNotContain(hidden, screen);
        Assert.Equal("1", Play.Saved("LAUNCHCOUNT"));

        // The game only sees these lines after the relaunch below. If a key appears twice in the
        // file, the later line wins, because the PlayerPrefs loader assigns each value by key as
        // it reads.
        File.AppendAllLines(Path.Combine(Play.Folder, "prefs.txt"), new[] { "LEVEL=7", "DIAMONDS=120" });
        screen = Play.Relaunch().Screen();
        foreach (var line in new[] { "LevelText: \"7\"", "diamondsCollectedText: \"120\"", "UpgradeSpeedButton [button]" })
            Assert.Contains(line, screen);
        Assert.True(Play.Shown("plane3") && Play.Shown("plane4"));
        Assert.False(Play.Shown("plane1") || Play.Shown("plane2"));
        Assert.Equal("2", Play.Saved("LAUNCHCOUNT"));
    }

    [Fact]
    public void CanvasScaleFitsA1080By1920Screen()
    {
        Play.Launch();
        Assert.Equal(5f, Play.Find("Canvas").GetComponent<UnityEngine.UI.CanvasScaler>().scaleFactor);
    }
}

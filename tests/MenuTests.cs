/*
 * Drives the main menu through the Play helper and checks both the screen text and the saved
 * prefs. The upgrade tests follow diamond costs down from a set balance. The offline-reward tests
 * first back-date timestamp.dat with NewFolderAway, so the time since the last launch is known,
 * then launch and read the reward panel. The other tests click each tab, carry progress across a
 * relaunch, and use the debug buttons to add diamonds and wipe the save.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void UpgradesSpendDiamondsAndSaveTheNewValues()
    {
        Play.Launch("DIAMONDS=500");
        // The speed upgrade costs 50, so 500 diamonds become 450, and the next speed upgrade is
        // priced at 100.
        Assert.Contains("upgradeSound", Play.Do("click UpgradeSpeedButton"));
        Assert.Equal("2", Play.Text("SpeedLevelUIText"));
        Assert.Equal("450", Play.Text("diamondsCollectedText"));
        Assert.Equal("100", Play.Text("upgradeSpeedCostUI"));
        Assert.Equal("36", Play.Saved("PLAYERSPEED"));
        Assert.Equal(36f, PlayerController.Instance.speed);
        var effect = Play.Find("upgradeEffect").GetComponent<ParticleSystem>();
        Assert.True(effect.gameObject.activeSelf && effect.isPlaying);
        // These two waits bracket the moment the upgrade effect stops: it is still playing 2.4
        // seconds after the click and has stopped by 2.6.
        Play.Do("wait 2.4");
        Assert.True(effect.isPlaying);
        Play.Do("wait 0.2");
        Assert.False(effect.isPlaying);

        Play.Do("click UpgradeBoostButton");
        Assert.Equal("2", Play.Text("BoostLevelUIText"));
        Assert.Equal("42", Play.Saved("BOOSTSPEED"));
        Assert.Equal("48", Play.Saved("MEGABOOSTSPEED"));
        Play.Do("click UpgradeLightningButton");
        Assert.Equal("2", Play.Saved("LIGHTNINGUPGRADELEVEL"));
        Assert.Equal("1.35", Play.Saved("LIGHTNINGSPEED"));
        // The balance follows from the first-launch prices: 500 − 50 (speed) − 50 (boost) − 100
        // (lightning) = 300. The offline upgrade below costs 100 more, which leaves 200.
        Assert.Equal("300", Play.Saved("DIAMONDS"));
        Play.Do("click UpgradeOfflineRewardsButton");
        Assert.Equal("2", Play.Saved("OFFLINEREWARDSLEVEL"));
        Assert.Equal("200", Play.Text("upgradeOfflineRewardsCostUI"));
        Assert.Equal("200", Play.Saved("DIAMONDS"));

    }

    [Fact]
    public void UpgradeWithoutEnoughDiamondsChangesNothing()
    {
        Play.Launch("DIAMONDS=49");
        // Clicking a disabled button reports that it can't be clicked and runs nothing. Calling
        // the two upgrade methods directly then checks that the game refuses the upgrade by its
        // own diamond check as well.
        Assert.Contains("UpgradeSpeedButton can't be clicked", Play.Do("click UpgradeSpeedButton"));
        GameManager.Instance.UpgradeSpeed();
        GameManager.Instance.UpgradeOfflineRewards();
        Assert.Equal("1", Play.Text("SpeedLevelUIText"));
        Assert.Equal("49", Play.Text("diamondsCollectedText"));
        Assert.Null(Play.Saved("SPEEDUPGRADELEVEL"));
        Assert.Null(Play.Saved("OFFLINEREWARDSLEVEL"));
    }

    /// <summary>A fresh data folder whose last launch was that long ago.</summary>
    static void NewFolderAway(TimeSpan away, params string[] prefs)
    {
        Play.NewFolder(prefs);
        // The last launch time is stored as the decimal text of DateTime.ToBinary. Writing Now
        // minus away makes the time since that launch equal to away.
        File.WriteAllText(Path.Combine(Play.Folder, "timestamp.dat"), (DateTime.Now - away).ToBinary().ToString());
    }

    static void LaunchAway(double hoursAway, params string[] prefs)
    {
        NewFolderAway(TimeSpan.FromHours(hoursAway), prefs);
        Play.Relaunch();
    }

    [Fact]
    public void OfflineRewardIsCollectedOrClosed()
    {
        LaunchAway(3, "OFFLINEREWARDSLEVEL=2");
        Assert.True(Play.Shown("TimeReward"));
        // At OFFLINEREWARDSLEVEL=2 the reward is 2 diamonds per whole hour, so 3 hours give 6.
        Assert.Equal("6", Play.Text("diamondsEarnedOffline"));
        Play.Do("click CollectButton");
        Assert.Equal("6", Play.Text("diamondsCollectedText"));
        Assert.Equal("6", Play.Saved("DIAMONDS"));
        Assert.True(Play.Shown("DiamondAnimation"));
        Assert.False(Play.Shown("TimeReward"));

        // This is a fresh folder, so the diamond count starts at 0 again.
        LaunchAway(3, "OFFLINEREWARDSLEVEL=2");
        Play.Do("click CollectTenButton");
        Assert.Equal(10, PlayerPrefs.GetInt("TotalCoins"));
        Play.Do("click CloseRewardButton");
        Assert.False(Play.Shown("TimeReward"));
        // The CollectTenButton reward goes to the TotalCoins pref, not to the diamond count, which
        // is still 0 after the panel closes.
        Assert.Equal("0", Play.Text("diamondsCollectedText"));
    }

    [Theory]
    [InlineData(-1, null)]
    [InlineData(0.9, null)]
    [InlineData(30, "48")]
    public void OfflineRewardCountsWholeHoursUpTo24(double hoursAway, string earned)
    {
        // With -1 the launch writes no timestamp, and no panel is shown. With 0.9 hours there is
        // no whole hour, so again no panel. With 30 hours the count is cut to 24 hours, and 24 × 2
        // = 48.
        if (hoursAway < 0) Play.Launch("OFFLINEREWARDSLEVEL=2");
        else LaunchAway(hoursAway, "OFFLINEREWARDSLEVEL=2");
        Assert.Equal(earned != null, Play.Shown("TimeReward"));
        if (earned != null) Assert.Equal(earned, Play.Text("diamondsEarnedOffline"));
    }

    [Theory]
    [InlineData(150, "2")]
    [InlineData(30, null)]
    [InlineData(3 * 3600, "24")]
    public void OfflineRewardInSecondsModeCountsWholeIntervalsUpTo24(int secondsAway, string earned)
    {
        // With no OFFLINEREWARDSLEVEL pref and a 60-second timer: 150 s is 2 whole intervals,
        // giving 2 diamonds. 30 s is none, so the panel stays hidden. 10800 s is 180 intervals,
        // cut to 24.
        Engine.Register("Minigame in seconds", () =>
        {
            MinigameScene.Build();
            var reward = Play.Find("OfflineCoinReward").GetComponent<OfflineCoinReward>();
            reward.rewardMode = OfflineCoinReward.RewardSystem.USE_SECONDS;
            reward.rewardTimer = 60;
        });
        NewFolderAway(TimeSpan.FromSeconds(secondsAway));
        Engine.Launch("Minigame in seconds");
        Assert.Equal(earned != null, Play.Shown("TimeReward"));
        if (earned != null) Assert.Equal(earned, Play.Text("diamondsEarnedOffline"));
    }

    [Theory]
    [InlineData(1, "fireTabLocked")]
    [InlineData(20, "fireTabUnlocked")]
    public void EachTabButtonShowsOnlyItsTab(int level, string fireTab)
    {
        Play.Launch("LEVEL=" + level);
        var tabs = new[] { ("EngineTabButton", "engineTab"), ("BoostTabButton", "boostTab"), ("FireTabButton", fireTab), ("OfflineRewardsTabButton", "offlineRewardsTab") };
        // The engine tab, which is open at launch, is clicked last, so every click has to change
        // which tab is visible.
        foreach (var (button, tab) in new[] { tabs[1], tabs[2], tabs[3], tabs[0] })
        {
            Play.Do("click " + button);
            foreach (var (_, other) in tabs) Assert.Equal(other == tab, Play.Shown(other));
            // Below level 20 only the locked fire tab may appear, and at 20 only the unlocked one;
            // the other one must stay hidden after every click.
            Assert.False(Play.Shown(level < 20 ? "fireTabUnlocked" : "fireTabLocked"));
        }
    }

    [Fact]
    public void ProgressSurvivesQuittingAndLaunchingAgain()
    {
        Play.Race("DIAMONDS=100");
        Play.MegaTaps();
        Play.Do("wait 1.5");
        Play.Do("click WinContinueButton");
        Play.Do("click UpgradeSpeedButton");
        Play.Do("click UpgradeBoostButton");
        var diamonds = Play.Text("diamondsCollectedText");
        var topSpeed = PlayerController.Instance.topspeed;

        Play.Relaunch();
        Assert.Equal("2", Play.Text("LevelText"));
        Assert.Equal(diamonds, Play.Text("diamondsCollectedText"));
        Assert.Equal("2", Play.Text("SpeedLevelUIText"));
        Assert.Equal("2", Play.Text("BoostLevelUIText"));
        // These are the values that one speed upgrade and one boost upgrade save (PLAYERSPEED 36
        // and BOOSTSPEED 42 in the first test). Seeing them here shows they are read back from the
        // prefs after the relaunch.
        Assert.Equal(36f, PlayerController.Instance.speed);
        Assert.Equal(42f, PlayerController.Instance.boostSpeedMultiplier);
        Assert.Equal(topSpeed + " mph", Play.Text("topSpeedText"));
        Assert.Equal("33.8", Play.Saved("ENEMY1SPEED"));
        Assert.Equal("3", Play.Saved("LAUNCHCOUNT"));
        Assert.Equal("2", Play.Saved("GAMECOUNT"));
    }

    [Fact]
    public void DebugButtonsAddDiamondsAndWipeTheSave()
    {
        Play.Launch("LAUNCHCOUNT=4", "LEVEL=5");
        Play.Do("click AddDiamondsButton");
        Assert.Equal("500", Play.Saved("DIAMONDS"));

        // After the wipe the level and diamonds show their first-launch values and DIAMONDS is no
        // longer saved. Starting a race then shows the Tutorial, even though this launch began
        // with LAUNCHCOUNT=4 and LEVEL=5.
        var screen = Play.Do("click RestartButton");
        Assert.Contains("LevelText: \"1\"", screen);
        Assert.Contains("diamondsCollectedText: \"0\"", screen);
        Assert.Null(Play.Saved("DIAMONDS"));
        Play.Do("click StartButton");
        Assert.True(Play.Shown("Tutorial"));
    }
}

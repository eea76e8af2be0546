/*
 * Plays whole races through the Play helper, which launches the game in a fresh data folder with
 * chosen saved values, sends host commands such as clicks and waits, and steps engine frames until
 * a condition holds. Each test begins with a Launch or Race call whose arguments are the saved
 * values (LEVEL, DIAMONDS, LAUNCHCOUNT and so on) that set up the case. It then reads scene
 * objects, singleton instances and prefs.txt to check the outcome. Play keeps the current host and
 * data folder in static fields, so every Do, Until or Find acts on whatever the test's latest
 * Launch or Race created.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
    [Fact]
    public void FirstRaceOpensWithTheTutorialAndTheBarStopsTimePast80()
    {
        // Launch with no saved values is a first launch, so the Start click shows the tutorial
        // instead of starting the race.
        Play.Launch();
        Play.Do("click StartButton");
        Assert.True(Play.Shown("Tutorial"));
        Assert.False(GameManager.Instance.startGame);

        // Clicking through the tutorial swaps the main menu for the race HUD and plays the
        // ignition sound; the start-race sound only shows up after a further 0.9 s wait, by which
        // time both cars move forward.
        Assert.Contains("sounds: ignitionSound", Play.Do("click TutorialButton"));
        Assert.True(Play.Shown("GameUI"));
        Assert.False(Play.Shown("MainMenuUI") || Play.Shown("Tutorial"));
        Assert.Contains("sounds: startRaceSound", Play.Do("wait 0.9"));
        Assert.True(Play.Body("Player").velocity.x > 1f && Play.Body("Enemy").velocity.x > 1f);

        // On a first race the bar is not left to climb: timeScale drops to 0 with the bar between
        // 80 and 90 and the tap prompt up, and a boost tap there counts as a mega boost and
        // restores normal time.
        Play.Do("wait-bar 100");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Shown("TutorialTap"));
        Assert.InRange(RPB.Instance.currentAmount, 80f, 90f);
        Play.Do("click BoostButton");
        Assert.True(Play.Shown("megaBoostText"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LaterStartsBeginTheRaceAtOnce()
    {
        // LAUNCHCOUNT=1 alone, without GAMECOUNT, is enough to skip the tutorial.
        Play.Launch("LAUNCHCOUNT=1");
        Play.Do("click StartButton");
        Assert.True(GameManager.Instance.startGame);
        Assert.False(Play.Shown("Tutorial"));

        // On a fresh first launch, pressing Start a second time still begins the race and leaves
        // the tutorial hidden.
        Play.Launch();
        Play.Do("click StartButton");
        Play.Do("click StartButton");
        Assert.True(GameManager.Instance.startGame);
        Assert.False(Play.Shown("Tutorial"));
    }

    [Fact]
    public void RaceHudFollowsTheCarsAndTheRivalBoostsOnTime()
    {
        Play.Race();
        // Time.time is captured right after the race starts so the rival's first boost can be
        // timed; it must come between 3.1 and 3.9 s in.
        float started = Time.time;
        Play.Do("wait 2");
        var player = Play.Body("Player").transform.position.x;
        var enemy = Play.Body("Enemy").transform.position.x;
        // The HUD shows the player's x truncated to an integer, and the bars use x / 250 although
        // the shown total is 240; for example, x = 50 must give 0.2 on both the fill and the
        // slider, to three decimals.
        Assert.Equal(((int)player).ToString(), Play.Text("progressText"));
        Assert.Equal("240", Play.Text("distanceTotalText"));
        Assert.Equal(player / 250f, Play.Find("progressBar").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(player / 250f, Play.Find("slider").GetComponent<Slider>().value, 3);
        Assert.Equal(enemy / 250f, Play.Find("enemy1Slider").GetComponent<Slider>().value, 3);
        // The speed readout may lag the true velocity magnitude by up to 2 but never exceed it.
        Assert.InRange(int.Parse(Play.Text("speedmeterUIText")), Play.Body("Player").velocity.magnitude - 2f, Play.Body("Player").velocity.magnitude);

        var rival = EnemyController.Instance;
        // Either the boost effect or the lightning object turning on counts as the rival's boost.
        Play.Until(() => rival.effects.activeSelf || rival.Lightning.activeSelf);
        Assert.InRange(Time.time - started, 3.1f, 3.9f);
    }

    [Theory]
    [InlineData(10f, false, false)]
    [InlineData(-10f, true, false)]
    [InlineData(15f, false, true)]
    public void DistanceLabelsShowAClearLead(float rivalAhead, bool playerLeads, bool rivalLeads)
    {
        Play.Race();
        Play.Do("wait 1");
        var player = Play.Body("Player").transform.position;
        // The rival is moved rivalAhead metres ahead (negative means behind) at the same y and z =
        // 5, and StartGameRuntime is called directly to refresh the labels at once.
        Play.Body("Enemy").transform.position = new Vector3(player.x + rivalAhead, player.y, 5f);
        GameManager.Instance.StartGameRuntime();
        // A 10 m rival lead shows neither label, -10 shows enemyDistance, and 15 shows
        // playerDistance with the text "15 m".
        Assert.Equal(playerLeads, Play.Shown("enemyDistance"));
        Assert.Equal(rivalLeads, Play.Shown("playerDistance"));
        if (rivalLeads) Assert.Equal(rivalAhead + " m", Play.Text("playerDistanceText"));
    }

    /// <summary>
    /// Each case gives a bar value and direction, the text that must appear, whether boostCount
    /// becomes 1, and the least velocity gain: 55 rising is perfect (+25), 84 rising is mega (+30),
    /// 45 falling is weak-late, 20 shows weakLightning with no required gain, and 95 shows perfect
    /// but is not counted.
    /// </summary>
    [Theory]
    [InlineData(55f, false, "perfectText", true, 25f)]
    [InlineData(40f, false, "weakBoostText", true, 8f)]
    [InlineData(45f, true, "weakBoostLateText", true, 8f)]
    [InlineData(84f, false, "megaBoostText", true, 30f)]
    [InlineData(20f, false, "weakLightning", true, 0f)]
    [InlineData(95f, false, "perfectText", false, 25f)]
    public void TapIsJudgedByThePowerBar(float at, bool falling, string shown, bool counted, float push)
    {
        Play.Race();
        var rpb = RPB.Instance;
        Play.Do("wait 0.7");
        // After 0.7 s the loop stops when the bar reaches the value on the way up, or drops to it
        // on the way down when falling is set.
        Play.Until(() => falling ? rpb.back && rpb.currentAmount <= at : !rpb.back && rpb.currentAmount >= at);
        var before = Play.Body("Player").velocity.x;
        Play.Do("click BoostButton");
        Play.Do("wait 0.02");
        Assert.True(Play.Find(shown).activeSelf);
        Assert.Equal(counted ? 1 : 0, GameManager.Instance.boostCount);
        Assert.True(Play.Body("Player").velocity.x - before > push);
        // After any judged tap the bar is back near zero, between -2 and 3.
        Assert.InRange(rpb.currentAmount, -2f, 3f);
        // The shake fades out well before it is stopped after a second.
        var camera = CameraController.Instance;
        Play.Do("wait 0.3");
        // Only y and w of the rotation are compared with the camera's resting rotation, to five
        // decimals, 0.3 s after the tap.
        Assert.Equal(camera.originRotation.y, camera.transform.rotation.y, 5);
        Assert.Equal(camera.originRotation.w, camera.transform.rotation.w, 5);
    }

    [Fact]
    public void ThirdMegaBoostInARowSetsTheCarOnFireUntilAnotherTap()
    {
        Play.Race("LEVEL=3");
        var car = PlayerController.Instance;
        // Two mega taps in a row leave the car unlit; the third lights both fire effects and
        // raises the mega multiplier from 47 by 3%, to 48.41.
        Play.MegaTaps(2);
        Assert.False(car.OnFireEffect.activeSelf);
        Play.MegaTaps(1);
        Assert.True(car.OnFireEffect.activeSelf && car.BarOnFireEffect.activeSelf);
        Assert.Equal(47f * 1.03f, car.megaBoostSpeedMultiplier, 3);

        // A tap at 60 on the rise, below the 82 that MegaTaps waits for, clears both fire effects
        // and puts the multiplier back to exactly 47.
        Play.Until(() => !RPB.Instance.back && RPB.Instance.currentAmount >= 60f);
        Play.Do("click BoostButton");
        Assert.False(car.OnFireEffect.activeSelf || car.BarOnFireEffect.activeSelf);
        Assert.Equal(47f, car.megaBoostSpeedMultiplier);
    }

    [Fact]
    public void WinningRaisesTheLevelAndAtAnAreaLevelSwitchesTheGround()
    {
        // From LEVEL=4, mega taps alone win the race, raising the level to 5 in the label and in
        // prefs and saving the rival's speeds and the player's top speed.
        Play.Race("LEVEL=4");
        Play.MegaTaps();
        Assert.True(Play.Shown("levelCompleteText") && Play.Shown("newAreaUnlockedEffect"));
        Assert.Equal("5", Play.Text("LevelText"));
        Assert.Equal("5", Play.Saved("LEVEL"));
        Assert.Equal("33.8", Play.Saved("ENEMY1SPEED"));
        Assert.Equal("43.5", Play.Saved("ENEMY1BOOSTSPEED"));
        Assert.Equal(PlayerController.Instance.topspeed.ToString(), Play.Saved("TOPSPEED"));
        // Reaching level 5 switches the ground: plane3 is shown and plane1 is hidden.
        Assert.True(Play.Shown("plane3") && !Play.Shown("plane1"));
        Assert.False(Play.Shown("GameWinPopUp"));
        // Right after the win, the finish line is already 750 ahead of the player and the win
        // popup is still hidden; the popup's sound and its 50-diamond text only come 1.5 s later.
        Assert.Equal(750f, Play.Find("finishLine").transform.position.x - Play.Body("Player").transform.position.x, 2);

        var screen = Play.Do("wait 1.5");
        Assert.Contains("raceWinSound", screen);
        Assert.Contains("DiamondsEarnedTextWin: \"50\"", screen);
    }

    [Fact]
    public void LosingShowsTheGameOverPopUpAndKeepsTheLevel()
    {
        Play.Race();
        // With no taps at all, the rival wins a level-1 race.
        Play.Until(() => !GameManager.Instance.startGame);
        Assert.True(Play.Shown("gameOverText"));
        Assert.True(Play.Body("Enemy").transform.position.x > Play.Body("Player").transform.position.x);
        // After the loss the finish line sits 250 ahead of the player, and LEVEL is never written,
        // so Saved returns null and the label stays 1.
        Assert.Equal(250f, Play.Find("finishLine").transform.position.x - Play.Body("Player").transform.position.x, 2);

        var screen = Play.Do("wait 1.5");
        Assert.Contains("raceLoseSound", screen);
        Assert.Contains("DiamondsEarnedText: \"25\"", screen);
        Assert.Equal("1", Play.Text("LevelText"));
        Assert.Null(Play.Saved("LEVEL"));
    }

    [Fact]
    public void ContinuingAfterTheFirstRacePaysAndShowsTheMenu()
    {
        // LAUNCHCOUNT=1 without GAMECOUNT makes this the first counted race, so the loop taps each
        // time time freezes at timeScale 0 until the race ends.
        Play.Launch("LAUNCHCOUNT=1");
        var gm = GameManager.Instance;
        Play.Do("click StartButton");
        while (gm.startGame)
        {
            Play.Until(() => !gm.startGame || Time.timeScale == 0f);
            if (gm.startGame) Play.Do("click BoostButton");
        }
        Play.Do("wait 1.5");
        // The count is read after the 1.5 s popup delay, so the checks below measure only the 50
        // paid on Continue.
        int diamonds = int.Parse(Play.Text("diamondsCollectedText"));

        Play.Do("click WinContinueButton");
        Assert.Equal((diamonds + 50).ToString(), Play.Text("diamondsCollectedText"));
        Assert.Equal((diamonds + 50).ToString(), Play.Saved("DIAMONDS"));
        // After the first race the menu points at the speed upgrade: its button is enabled, the
        // lightning upgrade is not, TopSpeedUI is hidden, and the diamond animation is gone within
        // a second.
        Assert.True(Play.Shown("MainMenuUI") && Play.Shown("DiamondAnimation") && Play.Shown("upgradeHand") && Play.Shown("perfectRaceEffect"));
        Assert.False(Play.Shown("TopSpeedUI"));
        Assert.True(gm.UpgradeSpeedButton.interactable);
        Assert.False(gm.UpgradeLightningButton.interactable);
        Play.Do("wait 1");
        Assert.False(Play.Shown("DiamondAnimation"));
    }

    [Fact]
    public void ContinuingAfterALostSecondRacePaysTheLosersShare()
    {
        // In this later race a single tap at 10 on the bar is the only input, and the race runs on
        // to its end.
        Play.Race("DIAMONDS=30");
        Play.Until(() => RPB.Instance.currentAmount >= 10f);
        Play.Do("click BoostButton");
        Play.Until(() => !GameManager.Instance.startGame);
        Play.Do("wait 1.5");
        int diamonds = int.Parse(Play.Text("diamondsCollectedText"));

        Play.Do("click LoseContinueButton");
        Assert.Equal((diamonds + 25).ToString(), Play.Saved("DIAMONDS"));
        // After this loss the menu shows TopSpeedUI and the hand, but not the perfect-race effect
        // seen after the first race.
        Assert.True(Play.Shown("TopSpeedUI") && Play.Shown("upgradeHand"));
        Assert.False(Play.Shown("perfectRaceEffect"));
    }

    [Theory]
    [InlineData(1, "plane1", "plane2")]
    [InlineData(7, "plane3", "plane4")]
    public void PassingABarrierMovesTheTileBehindAndTheBarrier(int level, string first, string second)
    {
        // Once the car passes 100, the first tile moves to 200 and the barrier to 300; past 200,
        // the second tile moves to 300 and Barrier2 to 400. Level 7 uses plane3 and plane4 instead
        // of plane1 and plane2.
        Play.Race("LEVEL=" + level);
        Play.Until(() => Play.Body("Player").transform.position.x > 100f);
        Assert.Equal(200f, Play.Find(first).transform.position.x);
        Assert.Equal(300f, Play.Find("Barrier").transform.position.x);
        Play.Until(() => Play.Body("Player").transform.position.x > 200f);
        Assert.Equal(300f, Play.Find(second).transform.position.x);
        Assert.Equal(400f, Play.Find("Barrier2").transform.position.x);
    }

    [Fact]
    public void TrackDiamondIsCollectedAndComesBackFurtherOn()
    {
        Play.Race("DIAMONDS=10");
        var diamond = Play.Find("Collectible");
        // Waiting until the track diamond is hidden catches the pickup; one 0.02 s wait then gives
        // the small collection sound and a count of 11 from 10, already saved.
        Play.Until(() => !diamond.activeSelf);
        Assert.Contains("diamondsCollected_small", Play.Do("wait 0.02"));
        Assert.Equal("11", Play.Text("diamondsCollectedText"));
        Assert.Equal("11", Play.Saved("DIAMONDS"));
        Play.Do("wait 1.5");
        Assert.True(diamond.activeSelf);
        // After 1.5 s the diamond is shown again somewhere from 160 to 189 along x.
        Assert.InRange(diamond.transform.position.x, 160f, 189f);
    }

    [Theory]
    [InlineData(2f, true)]
    [InlineData(20f, false)]
    public void CloseFinishRunsInSlowMotion(float gap, bool slowed)
    {
        Play.Race();
        var player = Play.Body("Player");
        Play.Until(() => player.transform.position.x > 200f);
        var enemy = Play.Body("Enemy");
        // The rival is placed gap metres behind the player at the same velocity once x passes 200;
        // at 229, a 2 m gap runs at timeScale 0.3 with the slow-motion effect, while 20 m stays at
        // 1. Either way time is back to 1 when the race ends.
        enemy.transform.position = new Vector3(player.transform.position.x - gap, 0.75f, 5f);
        enemy.velocity = player.velocity;
        Play.Until(() => player.transform.position.x > 229f);
        Assert.Equal(slowed ? 0.3f : 1f, Time.timeScale);
        Assert.Equal(slowed, Play.Shown("SlowMoEffect"));
        Play.Until(() => !GameManager.Instance.startGame);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LightningSlowsTheRivalOnceTenMegaBoostsFillIt()
    {
        // LEVEL=20 shows only the lightning button, and clicking it before it is charged leaves
        // the rival's speed unchanged.
        Play.Race("LEVEL=20");
        Assert.True(Play.Shown("LightningUIButton"));
        Assert.False(Play.Shown("TornadoUIButton"));
        var rival = EnemyController.Instance;
        float speed = rival.speed;
        Play.Do("click LightningUIButton");
        Assert.Equal(speed, rival.speed);

        // Ten mega taps fill the button to 1; the strike divides the rival's speed by 1.25 (40
        // becomes 32), resets perfectCount to 0, and wears off within 1.5 s.
        Play.MegaTaps(10);
        Play.Do("wait 0.02");
        var fill = Play.Find("LightningUIButton").GetComponent<LightningScript>().buttonFill.GetComponent<Image>();
        Assert.Equal(1f, fill.fillAmount);
        Play.Do("click LightningUIButton");
        Assert.Equal(speed / 1.25f, rival.speed, 3);
        Assert.True(Play.Shown("smokeEffect1") && Play.Shown("lightningUIEffect"));
        Assert.Equal(0, PlayerController.Instance.perfectCount);
        Play.Do("wait 1.5");
        Assert.Equal(speed, rival.speed);
        Assert.False(Play.Shown("smokeEffect1"));

        // A second strike before the first wears off still lets the rival recover.
        PlayerController.Instance.perfectCount = 10;
        // perfectCount is set to 10 directly to recharge the button; the second strike lands 0.5 s
        // into the first, and 1.6 s later the original speed is back.
        Play.Do("click LightningUIButton");
        Play.Do("wait 0.5");
        PlayerController.Instance.perfectCount = 10;
        Play.Do("click LightningUIButton");
        Play.Do("wait 1.6");
        Assert.Equal(speed, rival.speed);
    }

    [Fact]
    public void TornadoGivesAnExtraBoostOnceElevenMegaBoostsFillIt()
    {
        // At LEVEL=30 both buttons show; the tornado needs 11 mega boosts, so after 10 its click
        // does nothing, perfectCount stays 10, and the fill reads 10/11, about 0.909.
        Play.Race("LEVEL=30");
        Assert.True(Play.Shown("LightningUIButton") && Play.Shown("TornadoUIButton"));
        var car = PlayerController.Instance;
        var fill = Play.Find("TornadoUIButton").GetComponent<TornadoScript>().buttonFill.GetComponent<Image>();
        Play.MegaTaps(10);
        Play.Do("click TornadoUIButton");
        Assert.Equal(10, car.perfectCount);
        Assert.Equal(10f / 11f, fill.fillAmount, 3);

        // An eleventh mega tap charges the tornado; its click shows the effect, resets
        // perfectCount to 0, and adds more than 25 to the x velocity.
        Play.MegaTaps(1);
        Play.Do("wait 0.5");
        var before = Play.Body("Player").velocity.x;
        Play.Do("click TornadoUIButton");
        Play.Do("wait 0.02");
        Assert.True(car.tornadoEffect.activeSelf);
        Assert.Equal(0, car.perfectCount);
        Assert.True(Play.Body("Player").velocity.x - before > 25f);
    }

    [Fact]
    public void RivalModelBarSweepGravityAndObstacleWorkThroughARace()
    {
        // At LEVEL=7 the rival uses the second car model.
        Play.Race("LEVEL=7");
        Assert.True(Play.Shown("enemy1Car2"));
        Assert.False(Play.Shown("enemy1Car1"));

        var rpb = RPB.Instance;
        float lowest = 100f;
        // When the bar turns back, its indicator reads at least 100%, and tracking the lowest
        // value on the way down shows it falls to 1 or lower before rising again.
        Play.Until(() => rpb.back);
        Assert.True(int.Parse(Play.Text("TextIndicator").TrimEnd('%')) >= 100);
        Play.Until(() => { lowest = Math.Min(lowest, rpb.currentAmount); return !rpb.back; });
        Assert.True(lowest <= 1f);

        // The obstacle must kill before x passes 410, and both cars are still at height 0.75, to
        // two decimals, afterwards.
        Play.Until(() => ObstacleController.isDead || Play.Body("Player").transform.position.x > 410f);
        Assert.True(ObstacleController.isDead);
        Assert.Equal(0.75f, Play.Body("Player").transform.position.y, 2);
        Assert.Equal(0.75f, Play.Body("Enemy").transform.position.y, 2);
    }

    /// <summary>
    /// Each row maps a level to the rival's boostTime, the lose and win payouts, and the shown race
    /// length; the length is 2690 at both 30 and 70.
    /// </summary>
    [Theory]
    [InlineData(1, 3.5f, 25, 50, "240")]
    [InlineData(3, 2.8f, 25, 50, "440")]
    [InlineData(7, 2.1f, 50, 75, "1040")]
    [InlineData(15, 2f, 250, 300, "2190")]
    [InlineData(30, 1.9f, 600, 700, "2690")]
    [InlineData(70, 1.8f, 1000, 1200, "2690")]
    public void LevelSetsTheRivalsBoostTimeThePayoutsAndTheRaceLength(int level, float boostTime, int lose, int win, string length)
    {
        Play.Race("LEVEL=" + level);
        Play.Do("wait 0.02");
        Assert.Equal(boostTime, EnemyController.Instance.boostTime);
        Assert.Equal(lose, GameManager.Instance.GameLoseDiamondsAmount);
        Assert.Equal(win, GameManager.Instance.GameWinDiamondsAmount);
        Assert.Equal(length, Play.Text("distanceTotalText"));
    }
}

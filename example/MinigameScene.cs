// The host's part: the Minigame scene built in code, as the engine would load it from the scene
// file. Objects, components, names, wiring and Inspector values follow ../shared/DESIGN.md; x is
// forward, and each object starts as the scripts expect.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Minigame scene in code. A field that Build leaves unset keeps its default, so every
/// object, component and Inspector value that a script reads must be given here.
/// </summary>
public static class MinigameScene
{
    public static void Register() => Engine.Register("Minigame", Build);

    /// <summary>
    /// Objects are made before anything is wired to them. A field copied from another script, such
    /// as tornadoEffect, is read only after that script's field is set. The buttons are wired last,
    /// once every target exists.
    /// </summary>
    public static void Build()
    {
        // The power bar and the other scripts run before GameManager in each frame, so the bar value
        // that GameManager caches is the one on the screen when the player taps.
        var canvas = Make("Canvas");
        canvas.AddComponent<CanvasScaler>();
        var topBar = Make("CanvasTopBar", canvas);
        var diamondsCollectedText = Label("diamondsCollectedText", topBar);
        var levelText = Label("LevelText", topBar);
        var canvasMainMenu = Make("CanvasMainMenu", canvas);

        // Main menu: start, upgrades, tabs, top speed, debug buttons
        var mainMenuUI = Make("MainMenuUI", canvas);
        var startButton = Press("StartButton", mainMenuUI);
        var upgradeButtons = Make("UpgradeButtons", mainMenuUI);
        var upgradeSpeedButton = Press("UpgradeSpeedButton", upgradeButtons);
        var speedLevelUIText = Label("SpeedLevelUIText", upgradeSpeedButton.gameObject);
        var upgradeSpeedCostUI = Label("upgradeSpeedCostUI", upgradeSpeedButton.gameObject);
        var upgradeBoostButton = Press("UpgradeBoostButton", upgradeButtons);
        var boostLevelUIText = Label("BoostLevelUIText", upgradeBoostButton.gameObject);
        var upgradeBoostCostUI = Label("upgradeBoostCostUI", upgradeBoostButton.gameObject);
        var upgradeLightningButton = Press("UpgradeLightningButton", upgradeButtons);
        var lightningLevelUIText = Label("LightningLevelUIText", upgradeLightningButton.gameObject);
        var upgradeLightningCostUI = Label("upgradeLightningCostUI", upgradeLightningButton.gameObject);
        var upgradeOfflineRewardsButton = Press("UpgradeOfflineRewardsButton", upgradeButtons);
        var offlineRewardsLevelUIText = Label("OfflineRewardsLevelUIText", upgradeOfflineRewardsButton.gameObject);
        var upgradeOfflineRewardsCostUI = Label("upgradeOfflineRewardsCostUI", upgradeOfflineRewardsButton.gameObject);
        var engineTabButton = Press("EngineTabButton", mainMenuUI);
        var boostTabButton = Press("BoostTabButton", mainMenuUI);
        var fireTabButton = Press("FireTabButton", mainMenuUI);
        var offlineRewardsTabButton = Press("OfflineRewardsTabButton", mainMenuUI);
        var engineTab = Make("engineTab", mainMenuUI, false);
        var boostTab = Make("boostTab", mainMenuUI, false);
        var fireTabLocked = Make("fireTabLocked", mainMenuUI, false);
        var fireTabUnlocked = Make("fireTabUnlocked", mainMenuUI, false);
        var offlineRewardsTab = Make("offlineRewardsTab", mainMenuUI, false);
        var topSpeedText = Label("topSpeedText", mainMenuUI);
        var topSpeedUI = Make("TopSpeedUI", mainMenuUI, false);
        var upgradeHand = Make("upgradeHand", mainMenuUI, false);
        var addDiamondsButton = Press("AddDiamondsButton", mainMenuUI);
        var restartButton = Press("RestartButton", mainMenuUI);

        // Race UI: progress, sliders, distances, speedometer, power bar, tap area, power-ups, boost texts
        var gameUI = Make("GameUI", canvas);
        var progressBar = Fill("progressBar", gameUI);
        var progressText = Label("progressText", gameUI);
        var distanceTotalText = Label("distanceTotalText", gameUI);
        var slider = Make("slider", gameUI).AddComponent<Slider>();
        var enemy1Slider = Make("enemy1Slider", gameUI).AddComponent<Slider>();
        var enemyDistance = Make("enemyDistance", gameUI, false);
        var enemyDistanceText = Label("enemyDistanceText", enemyDistance);
        var playerDistance = Make("playerDistance", gameUI, false);
        var playerDistanceText = Label("playerDistanceText", playerDistance);
        var speedmeterUIText = Label("speedmeterUIText", gameUI);
        var radialProgressBar = Make("RadialProgressBar", gameUI);
        var rpb = radialProgressBar.AddComponent<RPB>();
        radialProgressBar.AddComponent<Animator>();
        var loadingBar = Fill("LoadingBar", radialProgressBar);
        var textIndicator = Label("TextIndicator", radialProgressBar);
        var fillImage = Make("FillImage", radialProgressBar, false);
        fillImage.AddComponent<Image>();
        var barOnFireEffect = Make("BarOnFireEffect", radialProgressBar, false);
        var boostButton = Press("BoostButton", gameUI);
        // The object is kept rather than its Button, since GameManager and the power-up scripts
        // take GameObjects. Its Button is looked up again where the click is wired.
        var lightningUIButton = Press("LightningUIButton", gameUI).gameObject;
        var lightningScript = lightningUIButton.AddComponent<LightningScript>();
        var lightningController = lightningUIButton.AddComponent<LightningController>();
        var tornadoUIButton = Press("TornadoUIButton", gameUI).gameObject;
        var tornadoScript = tornadoUIButton.AddComponent<TornadoScript>();
        var tornadoController = tornadoUIButton.AddComponent<TornadoController>();
        // Both power-up buttons have children named buttonFill and buttonGlow. Each script is
        // handed its own pair by reference.
        lightningScript.buttonFill = Fill("buttonFill", lightningUIButton);
        lightningScript.buttonGlow = Make("buttonGlow", lightningUIButton);
        tornadoScript.buttonFill = Fill("buttonFill", tornadoUIButton);
        tornadoScript.buttonGlow = Make("buttonGlow", tornadoUIButton);
        var perfectText = Make("perfectText", gameUI, false);
        var megaBoostText = Make("megaBoostText", gameUI, false);
        var weakBoostText = Make("weakBoostText", gameUI, false);
        var weakBoostLateText = Make("weakBoostLateText", gameUI, false);
        var lightningUIEffect = Make("lightningUIEffect", gameUI, false);
        var tutorialTap = Make("TutorialTap", gameUI, false);

        var tutorial = Make("Tutorial", canvas, false);
        var tutorialButton = Press("TutorialButton", tutorial);
        var gameOverPopUp = Make("GameOverPopUp", canvas, false);
        var diamondsEarnedText = Label("DiamondsEarnedText", gameOverPopUp);
        var loseContinueButton = Press("LoseContinueButton", gameOverPopUp);
        var gameWinPopUp = Make("GameWinPopUp", canvas, false);
        var diamondsEarnedTextWin = Label("DiamondsEarnedTextWin", gameWinPopUp);
        var winContinueButton = Press("WinContinueButton", gameWinPopUp);
        var timeReward = Make("TimeReward", canvas, false);
        var diamondsEarnedOffline = Label("diamondsEarnedOffline", timeReward);
        var collectButton = Press("CollectButton", timeReward);
        var closeRewardButton = Press("CloseRewardButton", timeReward);
        var collectTenButton = Press("CollectTenButton", timeReward);

        // Effects and texts that the scripts show over the screen
        var gameOverText = Make("gameOverText", canvas, false);
        var levelCompleteText = Make("levelCompleteText", canvas, false);
        var slowMoEffect = Make("SlowMoEffect", canvas, false);
        var perfectRaceEffect = Make("perfectRaceEffect", canvas, false);
        var newAreaUnlockedEffect = Make("newAreaUnlockedEffect", canvas, false);
        var diamondAnimation = Make("DiamondAnimation", canvas, false);
        var midnightRaceEffect = Make("MidnightRaceEffect", canvas, false);
        var theLongNight = Make("TheLongNight", canvas, false);
        var upgradeEffect = Make("upgradeEffect", canvas, false);
        upgradeEffect.AddComponent<ParticleSystem>();
        upgradeEffect.AddComponent<CFX_AutoStopLoopedEffect>();

        // Track: one solid ground box, ground tiles in pairs, barriers, finish line, diamonds, obstacle
        var ground = Make("Ground", null, true, 0f, -50f, 0f);
        var groundBox = ground.AddComponent<BoxCollider>();
        groundBox.size = new Vector3(2e6f, 100f, 1000f);
        var planes = new GameObject[8];
        // i % 2 * 100 puts the odd-numbered planes at x 0 and the even-numbered ones at x 100
        // (plane1 0, plane2 100, plane3 0, ...). Only plane1 and plane2 start active.
        for (int i = 0; i < 8; i++) planes[i] = Make("plane" + (i + 1), null, i < 2, i % 2 * 100f, 0f, 0f);
        var barrier = Make("Barrier", null, true, 100f, 0f, 0f);
        var barrier2 = Make("Barrier2", null, true, 200f, 0f, 0f);
        // The three end barriers sit 20 before the finish line at x 250, on it, and 28.8 past it.
        var endRaceBarrier = Make("EndRaceBarrier", null, true, 230f, 0f, 0f);
        var endRaceBarrier2 = Make("EndRaceBarrier2", null, true, 250f, 0f, 0f);
        var endRaceBarrier3 = Make("EndRaceBarrier3", null, true, 278.8f, 0f, 0f);
        // Both finish lines start at x 250, the same as level1FinishDistance.
        var finishLine = Make("finishLine", null, true, 250f, 0f, 0f);
        var visibleFinishLine = Make("visibleFinishLine", null, true, 250f, 0f, 0f);
        var startLine = Make("startLine", null, true, 3f, 19.29f, 9.33f);
        var finishEffect = Make("finishEffect", null, false);
        var raceWinEffect = Make("raceWinEffect", null, false);

        // y 0.75 is half the car box height of 1.5, so a car's bottom face rests on the ground top
        // at y 0. The cars are 5 apart in z and each box is 2 wide, so the lanes don't overlap.
        var player = Make("Player", null, true, 0f, 0.75f, 0f);
        var playerController = player.AddComponent<PlayerController>();
        Car(player);
        var enemy = Make("Enemy", null, true, 0f, 0.75f, 5f);
        var enemyController = enemy.AddComponent<EnemyController>();
        Car(enemy);
        // Enemy2 starts inactive, yet it gets its controller and body now. The barriers below also
        // hold its transform.
        var enemy2 = Make("Enemy2", null, false, 0f, 0.75f, 10f);
        var enemyController2 = enemy2.AddComponent<EnemyController2>();
        Car(enemy2);

        // Each barrier trigger is 1 deep in x and 20 by 20 about its centre. It spans z from -10
        // to 10 and y from -10 to 10, so it covers all three lanes (z 0, 5, 10) at car height.
        foreach (var barrierObject in new[] { barrier, barrier2, endRaceBarrier, endRaceBarrier2, endRaceBarrier3 })
        {
            Trigger(barrierObject, 1f, 20f, 20f);
            var controller = barrierObject.AddComponent<BarrierController>();
            controller.slowMoEffect = slowMoEffect;
            controller.finishEffect = finishEffect;
            controller.player = player.transform;
            controller.enemy = enemy.transform;
            controller.enemy2 = enemy2.transform;
            controller.visibleFinishLine = visibleFinishLine.transform;
        }
        // One diamond comes before each of the barriers at x 100, 200 and 230, in the player's
        // lane (z 0) at car height.
        foreach (var x in new[] { 60f, 140f, 220f })
        {
            var collectible = Make("Collectible", null, true, x, 0.75f, 0f);
            Trigger(collectible, 1f, 1f, 1f);
            var controller = collectible.AddComponent<CollectibleController>();
            controller.collectedEffect = Make("collectedEffect", null, true, x, 0.75f, 0f);
            controller.explosionEffect = Make("explosionEffect", null, true, x, 0.75f, 0f);
            controller.collectibleScore = diamondsCollectedText.transform;
        }
        // The obstacle at x 400 lies past the level-one finish at 250, in the player's lane.
        var obstacle = Make("Obstacle", null, true, 400f, 0.75f, 0f);
        Trigger(obstacle, 1f, 1f, 1f);
        obstacle.AddComponent<ObstacleController>();

        // The player's car
        playerController.speedmeterUIText = speedmeterUIText.transform;
        playerController.speedUpgradeMultiplier = 1f;
        playerController.boostUpgradeMultiplier = 1f;
        playerController.upgradeEffect = upgradeEffect;
        playerController.SpeedLevelUIText = speedLevelUIText.transform;
        playerController.BoostLevelUIText = boostLevelUIText.transform;
        playerController.perfectText = perfectText;
        playerController.megaBoostText = megaBoostText;
        playerController.weakBoostText = weakBoostText;
        playerController.weakBoostLateText = weakBoostLateText;
        // Effects made as children of the player follow the car, since a child's position is its
        // parent's plus its own.
        playerController.lightning = Make("lightning", player, false);
        playerController.weakLightning = Make("weakLightning", player, false);
        playerController.megaBoostLightning = Make("megaBoostLightning", player, false);
        playerController.RadialProgressBar = radialProgressBar;
        playerController.autoPlayEffects = Make("autoPlayEffects", player);
        playerController.trail1 = Make("trail1", player).AddComponent<ParticleSystem>();
        playerController.trail2 = Make("trail2", player).AddComponent<ParticleSystem>();
        playerController.OnFireEffect = Make("OnFireEffect", player, false);
        playerController.BarOnFireEffect = barOnFireEffect;
        playerController.tornadoEffect = Make("tornadoEffect", player, false);
        playerController.effects = Make("effects", player, false);

        // The rival, its ten car models and the smoke of the lightning power-up
        var enemyCars = new GameObject[10];
        // The ten rival models are children of Enemy and all start inactive. GameManager receives
        // them in order, from enemy1Car1 to enemy1Car10.
        for (int i = 0; i < 10; i++) enemyCars[i] = Make("enemy1Car" + (i + 1), enemy, false);
        var smokeEffect = Make("smokeEffect1", enemy);
        smokeEffect.AddComponent<ParticleSystem>();
        enemyController.lightningUIEffect = lightningUIEffect;
        enemyController.autoPlayEffects = Make("autoPlayEffects", enemy);
        // upgradeEffect is one object shared by the player, both rivals and GameManager.
        enemyController.upgradeEffect = upgradeEffect;
        enemyController.trail1 = Make("trail1", enemy).AddComponent<ParticleSystem>();
        enemyController.trail2 = Make("trail2", enemy).AddComponent<ParticleSystem>();
        enemyController.smokeEffect1 = smokeEffect;
        enemyController.effects = Make("effects", enemy, false);
        enemyController.Lightning = Make("Lightning", enemy, false);
        enemyController2.lightningUIEffect = lightningUIEffect;
        enemyController2.autoPlayEffects = Make("autoPlayEffects", enemy2);
        enemyController2.upgradeEffect = upgradeEffect;
        enemyController2.smokeEffect2 = Make("smokeEffect2", enemy2, false);
        enemyController2.effects = Make("effects", enemy2, false);
        enemyController2.Lightning = Make("Lightning", enemy2, false);

        // Power bar, power-ups
        rpb.LoadingBar = loadingBar;
        rpb.TextIndicator = textIndicator.transform;
        rpb.FillImage = fillImage;
        // The boost band, 50 to 80, and the mega-boost band, 80 to 90, meet at 80 with no gap
        // between them.
        rpb.boostLowLimit = 50f;
        rpb.boostHighLimit = 80f;
        rpb.megaBoostLowLimit = 80f;
        rpb.megaBoostHighLimit = 90f;
        rpb.speed = 60f;
        lightningController.enemy = enemy;
        // The lightning power-up works on the rival's smokeEffect1, the same object that is set on
        // enemyController.
        lightningController.smokeEffect = smokeEffect;
        tornadoController.player = player;
        // This is copied from the player's controller, so it must stay after tornadoEffect is set
        // there. Moved earlier, it would copy null.
        tornadoController.tornadoEffect = playerController.tornadoEffect;

        // Ground
        var groundControllerObject = Make("GroundController");
        var groundController = groundControllerObject.AddComponent<GroundController>();
        groundController.barrier = barrier;
        groundController.barrier2 = barrier2;
        groundController.plane1 = planes[0];
        groundController.plane2 = planes[1];
        groundController.plane3 = planes[2];
        groundController.plane4 = planes[3];
        groundController.plane5 = planes[4];
        groundController.plane6 = planes[5];
        groundController.plane7 = planes[6];
        groundController.plane8 = planes[7];
        groundController.player = player;
        groundController.finishLine = finishLine;
        groundController.visibleFinishLine = visibleFinishLine;
        groundController.endRaceBarrier1 = endRaceBarrier;
        groundController.endRaceBarrier2 = endRaceBarrier2;
        groundController.endRaceBarrier3 = endRaceBarrier3;
        groundController.slowMoEffect = slowMoEffect;
        groundController.moveDistance = 200f;
        groundController.moveFinishDistance = 150f;
        // This matches the x of finishLine and visibleFinishLine.
        groundController.level1FinishDistance = 250f;
        groundController.maxFinishDistance = 2200f;

        // Camera
        var cameraObject = Make("Main Camera", null, true, -12f, 6f, 0f);
        cameraObject.AddComponent<Camera>().fieldOfView = 60f;
        var cameraController = cameraObject.AddComponent<CameraController>();
        cameraController.player = player;
        cameraController.enemy = enemy;
        cameraController.slowMoEffect = slowMoEffect;
        cameraController.startingFOV = 60f;
        cameraController.targetFOV = 60f;
        cameraController.targetZoomFOV = 45f;
        cameraController.TutorialTap = tutorialTap;

        // Diamonds for time away
        var offline = Make("OfflineCoinReward").AddComponent<OfflineCoinReward>();
        offline.TimeReward = timeReward;
        offline.diamondsCollectedText = diamondsCollectedText.transform;
        offline.diamondsEarnedOffline = diamondsEarnedOffline.transform;
        offline.diamondAnimation = diamondAnimation;
        offline.rewardMode = OfflineCoinReward.RewardSystem.USE_HOURS;
        offline.rewardTimer = 3600;
        offline.audioS3 = Make("audioS3", offline.gameObject).AddComponent<AudioSource>();
        offline.coinCollectClip = new AudioClip("coinCollectClip");

        // The start
        var gameManagerObject = Make("GameManager");
        // All other scripts are added before this one.
        var gm = gameManagerObject.AddComponent<GameManager>();
        gm.MainMenuUI = mainMenuUI;
        gm.MenuElements = Make("MenuElements");
        gm.GameUI = gameUI;
        gm.GameElements = Make("GameElements", null, false);
        gm.MenuPlayer = Make("MenuPlayer");
        gm.GameOverPopUp = gameOverPopUp;
        gm.GameWinPopUp = gameWinPopUp;
        gm.TopSpeedUI = topSpeedUI;
        gm.MidnightRaceEffect = midnightRaceEffect;
        gm.TheLongNight = theLongNight;
        gm.Canvas = canvas;
        gm.engineTab = engineTab;
        gm.boostTab = boostTab;
        gm.fireTabLocked = fireTabLocked;
        gm.fireTabUnlocked = fireTabUnlocked;
        gm.offlineRewardsTab = offlineRewardsTab;
        gm.upgradeHand = upgradeHand;
        gm.slider = slider;
        gm.enemy1Slider = enemy1Slider;
        gm.distanceTotal = 100f;
        gm.progressBar = progressBar;
        gm.progressText = progressText.transform;
        gm.LevelText = levelText.transform;
        gm.topSpeedText = topSpeedText.transform;
        gm.enemyBoostUp = 0.5f;
        gm.enemySpeedUp = 0.3f;
        // A loss pays 25 diamonds, half the 50 of a win.
        gm.GameWinDiamondsAmount = 50;
        gm.GameLoseDiamondsAmount = 25;
        gm.DiamondsEarnedText = diamondsEarnedText.transform;
        gm.DiamondsEarnedTextWin = diamondsEarnedTextWin.transform;
        gm.DiamondAnimation = diamondAnimation;
        gm.startLine = startLine;
        gm.distanceTotalText = distanceTotalText.transform;
        gm.diamondsCollectedText = diamondsCollectedText.transform;
        gm.SpeedLevelUIText = speedLevelUIText.transform;
        gm.BoostLevelUIText = boostLevelUIText.transform;
        gm.LightningLevelUIText = lightningLevelUIText.transform;
        gm.OfflineRewardsLevelUIText = offlineRewardsLevelUIText.transform;
        gm.UpgradeSpeedButton = upgradeSpeedButton;
        gm.UpgradeBoostButton = upgradeBoostButton;
        gm.UpgradeLightningButton = upgradeLightningButton;
        gm.UpgradeOfflineRewardsButton = upgradeOfflineRewardsButton;
        gm.gameOverText = gameOverText;
        gm.finishEffect = finishEffect;
        // GameManager's endRaceBarrier is the second end barrier, on the finish line at x 250, not
        // the first one at 230.
        gm.endRaceBarrier = endRaceBarrier2;
        gm.player = player;
        gm.enemy = enemy;
        gm.enemy1Car1 = enemyCars[0];
        gm.enemy1Car2 = enemyCars[1];
        gm.enemy1Car3 = enemyCars[2];
        gm.enemy1Car4 = enemyCars[3];
        gm.enemy1Car5 = enemyCars[4];
        gm.enemy1Car6 = enemyCars[5];
        gm.enemy1Car7 = enemyCars[6];
        gm.enemy1Car8 = enemyCars[7];
        gm.enemy1Car9 = enemyCars[8];
        gm.enemy1Car10 = enemyCars[9];
        gm.LightningUIButton = lightningUIButton;
        gm.TornadoUIButton = tornadoUIButton;
        gm.Tutorial = tutorial;
        gm.raceWinEffect = raceWinEffect;
        gm.upgradeSpeedBaseCost = 50;
        gm.upgradeBoostBaseCost = 50;
        gm.upgradeLightningCost = 100;
        gm.offlineRewardsBaseCost = 100;
        gm.upgradeSpeedCostUI = upgradeSpeedCostUI.gameObject;
        gm.upgradeBoostCostUI = upgradeBoostCostUI.gameObject;
        gm.upgradeLightningCostUI = upgradeLightningCostUI.gameObject;
        gm.upgradeOfflineRewardsCostUI = upgradeOfflineRewardsCostUI.gameObject;
        gm.upgradeEffect = upgradeEffect;
        gm.levelCompleteText = levelCompleteText;
        gm.SlowMoEffect = slowMoEffect;
        gm.perfectRaceEffect = perfectRaceEffect;
        gm.enemyDistance = enemyDistance;
        gm.enemyDistanceText = enemyDistanceText.transform;
        gm.playerDistance = playerDistance;
        gm.playerDistanceText = playerDistanceText.transform;
        gm.newAreaUnlockedEffect = newAreaUnlockedEffect;
        // The area thresholds rise in steps of 5 up to level 30, then in steps of 10.
        gm.changeAreaAtLevel1 = 5;
        gm.changeAreaAtLevel2 = 10;
        gm.changeAreaAtLevel3 = 15;
        gm.changeAreaAtLevel4 = 20;
        gm.changeAreaAtLevel5 = 25;
        gm.changeAreaAtLevel6 = 30;
        gm.changeAreaAtLevel7 = 40;
        gm.changeAreaAtLevel8 = 50;
        gm.startRaceSound = new AudioClip("startRaceSound");
        gm.perfectSound = new AudioClip("perfectSound");
        gm.awesomeSound = new AudioClip("awesomeSound");
        gm.raceWinSound = new AudioClip("raceWinSound");
        gm.raceLoseSound = new AudioClip("raceLoseSound");
        gm.ignitionSound = new AudioClip("ignitionSound");
        gm.upgradeSound = new AudioClip("upgradeSound");
        gm.perfectboostUISound = new AudioClip("perfectboostUISound");
        gm.boostUISound = new AudioClip("boostUISound");
        gm.diamondsCollected = new AudioClip("diamondsCollected");
        gm.diamondsCollected_small = new AudioClip("diamondsCollected_small");
        gm.wolfHowl = new AudioClip("wolfHowl");
        gm.asource = Make("asource", gameManagerObject).AddComponent<AudioSource>();
        gm.playerSource = Make("playerSource", gameManagerObject).AddComponent<AudioSource>();
        gm.UpgradeButtons = upgradeButtons;
        gm.CameraObject = cameraObject;
        gm.CanvasTopBar = topBar;
        gm.CanvasMainMenu = canvasMainMenu;

        // What each button's click calls
        startButton.onClick = gm.StartGame;
        tutorialButton.onClick = gm.Begin;
        boostButton.onClick = gm.PlayerBoost;
        // The power-up buttons were kept as GameObjects, so their Button is looked up here. The
        // tornado click goes to the player's TornadoBoost, not to TornadoController.
        lightningUIButton.GetComponent<Button>().onClick = lightningController.UseLightning;
        tornadoUIButton.GetComponent<Button>().onClick = playerController.TornadoBoost;
        upgradeSpeedButton.onClick = gm.UpgradeSpeed;
        upgradeBoostButton.onClick = gm.UpgradeBoost;
        upgradeLightningButton.onClick = gm.UpgradeLightning;
        upgradeOfflineRewardsButton.onClick = gm.UpgradeOfflineRewards;
        engineTabButton.onClick = gm.ShowEngineTab;
        boostTabButton.onClick = gm.ShowBoostTab;
        fireTabButton.onClick = gm.ShowFireTab;
        offlineRewardsTabButton.onClick = gm.ShowOfflineRewardsTab;
        // The win and lose continue buttons both lead to SwitchToMainMenu.
        winContinueButton.onClick = gm.SwitchToMainMenu;
        loseContinueButton.onClick = gm.SwitchToMainMenu;
        collectButton.onClick = offline.CollectButton;
        closeRewardButton.onClick = offline.ButtonTime;
        collectTenButton.onClick = offline.CollectTen;
        addDiamondsButton.onClick = gm.AddDiamonds;
        restartButton.onClick = gm.RestartBuild;
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are local to the parent; at the root
    /// they are world coordinates. The active state is set last, after the object is placed.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0f, float y = 0f, float z = 0f)
    {
        var made = new GameObject(name);
        if (parent != null) made.transform.parent = parent.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        made.SetActive(active);
        return made;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// fillAmount 0 makes every bar start empty. The scripts take the Transform, not the Image.
    /// </summary>
    static Transform Fill(string name, GameObject parent)
    {
        var fill = Make(name, parent);
        fill.AddComponent<Image>().fillAmount = 0f;
        return fill.transform;
    }

    static Button Press(string name, GameObject parent) => Make(name, parent).AddComponent<Button>();

    /// <summary>
    /// A trigger box is centred on its object, and cars pass through it rather than collide with
    /// it.
    /// </summary>
    static void Trigger(GameObject gameObject, float x, float y, float z)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = true;
    }

    /// <summary>A car's body: mass 1, drag 0.5, box (4, 1.5, 2), gravity scale 2.</summary>
    static void Car(GameObject car)
    {
        var body = car.AddComponent<Rigidbody>();
        body.mass = 1f;
        body.drag = 0.5f;
        car.AddComponent<BoxCollider>().size = new Vector3(4f, 1.5f, 2f);
        car.AddComponent<CustomGravity>().gravityScale = 2f;
    }
}

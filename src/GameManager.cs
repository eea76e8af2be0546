/*
 * Runs a car race from the main menu to the result screen and back, and handles diamond-funded
 * upgrades between races. Start restores saved progress through Utils (level, diamonds, upgrade
 * levels, top speed) and lays out the menu. StartGame or Begin resets player, enemy and UI state
 * and sets startGame, so Update calls StartGameRuntime every frame to time enemy boosts and
 * refresh the progress bars and distance labels. GameOver and GameWin store the outcome in
 * gameResult and use Invoke to call SwitchToGameOver after 1.5 seconds; SwitchToMainMenu then pays
 * the reward that GameBalancing chose for the level. Every upgrade costs its base cost times its
 * current level, and ButtonStateSet applies that same formula to enable the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using GameAnalyticsSDK;

public class GameManager : MonoBehaviour {
	
	//Variables
	private float startPosition;
	/// <summary>
	/// Together with startPosition, this is the x range of the current race, captured in Begin and
	/// LevelUp. StartGameRuntime divides by their difference, so both must be set before the first
	/// frame with startGame true.
	/// </summary>
	private float endPosition;	
		
	public GameObject MainMenuUI;
	public GameObject MenuElements;
	public GameObject GameUI;
	public GameObject GameElements;
	public GameObject MenuPlayer;
	public GameObject GameOverPopUp;
	public GameObject GameWinPopUp;
	public GameObject TopSpeedUI;

	public GameObject DayLight;
	public GameObject NightLight;
	public GameObject SpotLight;
	public GameObject MidnightRaceEffect;
	public GameObject TheLongNight;
	private int longNightCounter;

	/// <summary>
	/// Counts tutorial showings in this session, so StartGame shows the tutorial at most once, and
	/// only when launchCount is 1 or less.
	/// </summary>
	private int tutorialCountdownCount;

	public GameObject Canvas;

	public GameObject engineTab;
	public GameObject boostTab;
	public GameObject fireTabLocked;
	public GameObject fireTabUnlocked;
	public GameObject offlineRewardsTab;

	public GameObject upgradeHand;

	/// <summary>
	/// Static, so it is shared rather than per instance; in this class it is only ever set to
	/// false, in Start and Begin.
	/// </summary>
	public static bool groundObjectsReset;

	/// <summary>
	/// The player's share of the race, where 0 is startPosition and 1 is the end barrier.
	/// StartGameRuntime draws the bar from this value before recomputing it, so the bar always
	/// shows the previous frame's value.
	/// </summary>
	public float levelBarFillAmount;
	public Slider slider;
	public Slider enemy1Slider;
	public float progress;
	public float distanceTotal;
	public int level;
	public float score;
	public float distance;
	public Transform progressBar;
	public Transform progressText;
	public Transform LevelText;
	public Transform topSpeedText;

	/// <summary>
	/// Counts the player's boosts in the current race. SwitchToMainMenu compares it with
	/// PlayerController.Instance.perfectRaceCount to decide on the perfect-race effect.
	/// </summary>
	public int boostCount;
	private int enemy1BoostCount;
	public int boostCountLimit;
	public float enemyBoostUp;
	public float enemySpeedUp;

	/// <summary>
	/// Used as set in the inspector for levels below 5. From level 5 up, GameBalancing overwrites
	/// both amounts at each Begin.
	/// </summary>
	public int GameWinDiamondsAmount;
	public int GameLoseDiamondsAmount;
	public Transform DiamondsEarnedText;
	public Transform DiamondsEarnedTextWin;
	public GameObject DiamondsImage;
	public GameObject DiamondAnimation;

	public GameObject startLine;

	public bool gameResult; //If game result is true it is winning the game, if false it is false the game
	public Transform endGameResultText;
	public Transform distanceTotalText;
	public Transform diamondsCollectedText;

	//Upgrade Part
	public Transform SpeedLevelUIText;
	public Transform BoostLevelUIText;
	public Transform LightningLevelUIText;
	public Transform OfflineRewardsLevelUIText;
	public Button UpgradeSpeedButton;
	public Button UpgradeBoostButton;
	public Button UpgradeLightningButton;
	public Button UpgradeOfflineRewardsButton;

	public GameObject gameOverText;
	public GameObject finishEffect;
	public GameObject endRaceBarrier;
	public GameObject player;
	public GameObject enemy;
	public GameObject enemy1Car1;
	public GameObject enemy1Car2;
	public GameObject enemy1Car3;
	public GameObject enemy1Car4;
	public GameObject enemy1Car5;
	public GameObject enemy1Car6;
	public GameObject enemy1Car7;
	public GameObject enemy1Car8;
	public GameObject enemy1Car9;
	public GameObject enemy1Car10;
	public GameObject LightningUIButton;
	public GameObject TornadoUIButton;
	public GameObject Tutorial;
	public GameObject raceWinEffect;

	private float speed;
	private float boostSpeed;
	private float megaBoostSpeed;

	//New Upgrade
	public int upgradeSpeedBaseCost;
	public int upgradeBoostBaseCost;
	public int upgradeLightningCost;
	public int offlineRewardsBaseCost;
	public GameObject upgradeSpeedCostUI;
	public GameObject upgradeBoostCostUI;
	public GameObject upgradeLightningCostUI;
	public GameObject upgradeOfflineRewardsCostUI;
	public GameObject upgradeEffect;

	public GameObject levelCompleteText;
	public GameObject SlowMoEffect;
	public GameObject perfectRaceEffect;
	public GameObject enemyDistance;
	public Transform enemyDistanceText;
	public GameObject playerDistance;
	public Transform playerDistanceText;

	public GameObject newAreaUnlockedEffect;

	public int changeAreaAtLevel1;
	public int changeAreaAtLevel2;
	public int changeAreaAtLevel3;
	public int changeAreaAtLevel4;
	public int changeAreaAtLevel5;
	public int changeAreaAtLevel6;
	public int changeAreaAtLevel7;
	public int changeAreaAtLevel8;
	/// <summary>
	/// StartGameRuntime adds this many units of distance per second of race time.
	/// </summary>
	private int distanceMultiplier = 5;
	private int interval = 5;
	/// <summary>
	/// Enemy boost intervals in seconds for each level band, chosen by GameBalancing: 3.5 for level
	/// 2 and below, falling step by step to 1.8 at level 60 and above.
	/// </summary>
	private float tempEnemyInterval = 3.5f;
	private float tempEnemyInterval2 = 2.8f;
	private float tempEnemyInterval3 = 2.1f;
	private float tempEnemyInterval4 = 2f;
	private float tempEnemyInterval5 = 1.9f;
	private float tempEnemyInterval6 = 1.8f;

	private Vector3 offset;
	/// <summary>
	/// Seconds since the enemy last boosted. Begin and EnemyBoost1 reset it to 0, and
	/// StartGameRuntime increases it.
	/// </summary>
	private float enemy1BoostTimeInterval;

	/// <summary>
	/// A copy of RPB.Instance.currentAmount taken each frame in StartGameRuntime. PlayerBoost
	/// judges the press by this copy, not by the live value.
	/// </summary>
	private float fillAmount;
	private float RPBOriginspeed;

	/// <summary>
	/// Gates Update: StartGameRuntime runs only while this is true. Begin sets it and GameOver
	/// clears it.
	/// </summary>
	public bool startGame;
	public bool cameraStop;

	public float originBoostSpeedMultiplier;	//Boost Speed Multiplier value before the upgrades
	public float originMegaBoostSpeedMultiplier;

	/// <summary>
	/// The stored launch count plus one, which is the same value that AddLaunchCount(1) writes in
	/// Start.
	/// </summary>
	private int launchCount;

	//Lightning
	public int lightningLevel;
	public float lightningMultiplier;

	//sound 

	public AudioClip startRaceSound;
	public AudioClip perfectSound;
	public AudioClip awesomeSound;
	public AudioClip raceWinSound;
	public AudioClip raceLoseSound;
	public AudioClip ignitionSound;
	public AudioClip upgradeSound;
	public AudioClip perfectboostUISound;
	public AudioClip boostUISound;
	public AudioClip diamondsCollected;
	public AudioClip diamondsCollected_small;
	public AudioClip wolfHowl;
	public AudioSource asource;
	public AudioSource playerSource;

	public GameObject UpgradeButtons;
	public GameObject CameraObject;
	public GameObject CanvasTopBar;
	public GameObject CanvasMainMenu;
	/// <summary>
	/// Set in Awake, so when several instances exist the last one to wake is the one other code
	/// reaches.
	/// </summary>
	public static GameManager Instance;

	private void Awake()
	{
		// Awake runs before any Start in the scene, so other components can use
		// GameManager.Instance during their own Start.
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// The canvas is scaled first so the panels switched on below are laid out at the final
		// scale.
		CanvasScale ();

		//GameAnalytics
		GameAnalytics.Initialize ();

		launchCount = Utils.GetLaunchCount ();
		launchCount++;
		// The count is stored right away, before StartGame reads launchCount to decide on the
		// tutorial.
		Utils.AddLaunchCount (1);

		longNightCounter = 0;

		startGame = false;

		ButtonStateSet ();


		// The level must be known before EnemyCarSet, because that method picks the enemy car by
		// level.
		level = Utils.GetLevel ();

		EnemyCarSet ();

		MainMenuUI.SetActive (true);
		ShowEngineTab ();
		GameUI.SetActive (false);
		LightningUIButton.SetActive (false);
		TornadoUIButton.SetActive (false);

		upgradeEffect.SetActive (false);

		groundObjectsReset = false;

		//Get Diamonds value and set Diamonds UI
		int diamonds = Utils.GetDiamonds ();
		diamondsCollectedText.GetComponent<Text> ().text = diamonds.ToString ();

		//Get Upgrade Level and set Level UI
		int speedUpgradeLevel = Utils.GetSpeedUpgradeLevel ();
		int boostUpgradeLevel = Utils.GetBoostUpgradeLevel ();
		int lightningUpgradeLevel = Utils.GetLightningUpgradeLevel ();
		int offlineRewardsLevel = Utils.GetOfflineRewardsLevel ();
		SpeedLevelUIText.GetComponent<Text> ().text = speedUpgradeLevel.ToString ();
		BoostLevelUIText.GetComponent<Text> ().text = boostUpgradeLevel.ToString ();
		LightningLevelUIText.GetComponent<Text> ().text = lightningUpgradeLevel.ToString ();
		OfflineRewardsLevelUIText.GetComponent<Text> ().text = offlineRewardsLevel.ToString();

		int topspeed = Utils.GetTopSpeed ();
		topSpeedText.GetComponent<Text> ().text = topspeed.ToString () + " mph";

		//Set level UI from remembered values
		level = Utils.GetLevel ();
		LevelText.GetComponent<Text> ().text = level.ToString ();

		// Each label shows base cost times current level; for example, a base cost of 100 at level
		// 3 shows 300. UpgradeBoost, UpgradeSpeed and ButtonStateSet charge and check the same
		// product.
		upgradeBoostCostUI.GetComponent<Text> ().text = (upgradeBoostBaseCost * boostUpgradeLevel).ToString();

		upgradeSpeedCostUI.GetComponent<Text> ().text = (upgradeSpeedBaseCost * speedUpgradeLevel).ToString();

		upgradeLightningCostUI.GetComponent<Text>().text= (upgradeLightningCost*lightningUpgradeLevel).ToString();

		upgradeOfflineRewardsCostUI.GetComponent<Text>().text= (offlineRewardsBaseCost*offlineRewardsLevel).ToString();

		//Lightning
		lightningLevel = Utils.GetLightningUpgradeLevel();
		// The stored lightning multiplier is the value that UpgradeLightning raises by 0.1 and
		// saves.
		lightningMultiplier = Utils.GetLightningSpeed();

		// Picks the background for the saved level from the half-open band between two thresholds,
		// which only works if the thresholds rise in order. Below changeAreaAtLevel1 no background
		// method is called. For example, with thresholds 5 and 10, level 7 calls ChangeBackground.
		if (level >= changeAreaAtLevel1 && level < changeAreaAtLevel2) {
			GroundController.Instance.ChangeBackground();
		} else if (level >= changeAreaAtLevel2 && level < changeAreaAtLevel3) {
			GroundController.Instance.ChangeBackground2();
		} else if (level >= changeAreaAtLevel3 && level < changeAreaAtLevel4) {
			GroundController.Instance.ChangeBackground3();
		} else if (level >= changeAreaAtLevel4 && level < changeAreaAtLevel5) {
			GroundController.Instance.ChangeBackground4();
		} else if (level >= changeAreaAtLevel5 && level < changeAreaAtLevel6) {
			GroundController.Instance.ChangeBackground5();
		} else if (level >= changeAreaAtLevel6 && level < changeAreaAtLevel7) {
			GroundController.Instance.ChangeBackground6();
		} else if (level >= changeAreaAtLevel7 && level < changeAreaAtLevel8) {
			GroundController.Instance.ChangeBackground7();
		} else if (level >= changeAreaAtLevel8) {
			GroundController.Instance.ChangeBackground8();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (startGame) {

			// Runs only between Begin and GameOver, because startGame gates it.
			StartGameRuntime ();

		}
	}

	public void StartGameRuntime()
	{
		// The copy is taken at the start of each frame, so a later PlayerBoost call uses this
		// frame's RPB value.
		fillAmount = RPB.Instance.currentAmount;

		enemy1BoostTimeInterval += Time.deltaTime;   //Enemy Boost Timing	
		score += Time.deltaTime * 3;
		distance += Time.deltaTime * distanceMultiplier;

		// A new threshold between 90% and 110% of boostTime is drawn every frame. With boostTime
		// 2, the enemy boosts on the first frame where the elapsed time reaches that frame's draw,
		// which falls somewhere between 1.8 and 2.2 seconds.
		var enemy1BoostRandomValue = Random.Range(0.9f * EnemyController.Instance.boostTime, 1.1f * EnemyController.Instance.boostTime);
		var enemy2BoostRandomvalue = Random.Range (0.9f * EnemyController.Instance.boostTime, 1.1f * EnemyController.Instance.boostTime);

		if (enemy1BoostTimeInterval >= enemy1BoostRandomValue) {
			EnemyBoost1 ();
		}

		//Level Progressbar and Distance Check
		if (levelBarFillAmount <= 1)
		{
			progress += Time.deltaTime;
			// Each position is cut to an int before subtracting; for example, 12.7 and 3.2 give 12
			// − 3 = 9.
			progressText.GetComponent<Text> ().text = ((int)player.transform.position.x - (int)startPosition).ToString ();
		}
		progressBar.GetComponent<Image> ().fillAmount = levelBarFillAmount;
		// The total distance shown is the barrier's x minus the start x minus 10.
		distanceTotalText.GetComponent<Text>().text = ((int)endRaceBarrier.transform.position.x - (int)startPosition - 10).ToString();
		// With start 0, end 200 and the player at 50, the fraction is 0.25. Both sliders use the
		// same scale, so the enemy's marker lines up with the player's.
		levelBarFillAmount = (player.transform.position.x - startPosition) / (endPosition - startPosition);
		slider.value = (player.transform.position.x - startPosition) / (endPosition - startPosition);
		enemy1Slider.value = (enemy.transform.position.x - startPosition) / (endPosition - startPosition);

		//Enemy Distance and Position indication
		enemyDistanceText.GetComponent<Text>().text = ((int)player.transform.position.x - (int)enemy.transform.position.x).ToString() + " m";
		playerDistanceText.GetComponent<Text>().text = ((int)enemy.transform.position.x - (int)player.transform.position.x).ToString() + " m";
		// The enemy-gap indicator appears when the player leads by 10 or more, and the player-gap
		// indicator appears when the enemy leads by 15 or more. When the gap is between those
		// limits, both are hidden.
		if (player.transform.position.x - enemy.transform.position.x >= 10f) {
			enemyDistance.SetActive (true);
		} else if (player.transform.position.x - enemy.transform.position.x < 10f) {
			enemyDistance.SetActive (false);
		}
		if (enemy.transform.position.x - player.transform.position.x >= 15f) {
			playerDistance.SetActive (true);
		} else if (enemy.transform.position.x - player.transform.position.x < 15f) {
			playerDistance.SetActive (false);
		}
	}

	public void StartGame()
	{
		// Races run at 60 frames per second; SwitchToGameOver lowers the rate to 30 afterwards.
		Application.targetFrameRate = 60;
		GameAnalytics.NewProgressionEvent( GAProgressionStatus.Start, "game");
		// On first launch the tutorial is shown instead of starting the race, and Begin is not
		// called on this path.
		if (launchCount <= 1 && tutorialCountdownCount < 1) {
			Tutorial.SetActive (true);
			tutorialCountdownCount++;
		} else {
			Tutorial.SetActive(false);
			Begin();
		}
	}

	public void Begin()
	{
		Utils.AddGameCount (1);
		Tutorial.SetActive (false);
		startGame = true;
		// Restores normal time and a fixed step of 0.02 seconds in case a slow-motion effect left
		// the time scale changed.
		if (Time.timeScale != 1)
		{
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
		}
		playerSource.PlayOneShot (ignitionSound);
		// Invoke finds the method by its name as a string, so renaming PlayEngine would silently
		// stop the engine loop that starts 0.85 seconds after the ignition sound.
		Invoke ("PlayEngine", 0.85f);
		GroundController.Instance.StartFinishLinePos ();
		cameraStop = false;
		groundObjectsReset = false;
		SlowMoEffect.SetActive (false);
		finishEffect.SetActive (false);
		perfectRaceEffect.SetActive (false);
		MainMenuUI.SetActive (false);
		MenuElements.SetActive (false);
		MenuPlayer.SetActive (false);
		GameOverPopUp.SetActive (false);
		GameWinPopUp.SetActive (false);
		TopSpeedUI.SetActive (false);
		PlayerController.Instance.OnFireEffect.SetActive (false);
		PlayerController.Instance.BarOnFireEffect.SetActive (false);
		GameUI.SetActive (true);
		GameElements.SetActive (true);

		// The enemy's base speed and boost multiplier are loaded before GameBalancing sets its
		// boostTime for this level.
		EnemyController.Instance.speed = Utils.GetEnemy1Speed();
		EnemyController.Instance.boostSpeedMultiplier = Utils.GetEnemy1BoostSpeed ();

		LightControl ();
		GameBalancing ();
		PowerUpShow ();
		EnemySpeedStabilise ();
		// Called again because level may have changed since Start, for example through LevelUp.
		EnemyCarSet ();
		// Moves the enemy by −(enemyX − playerX + 1) along its own x axis. For example, an enemy
		// at 20 and a player at 5 give a move of −16, leaving the enemy at 4, one unit behind the
		// player, as long as its local x matches world x.
		enemy.transform.Translate((enemy.transform.position.x - player.transform.position.x + 1) * -1, 0, 0, Space.Self);   //Spawn Enemy Slightly Behind the Player Car
		enemy.SetActive (true);
		RPB.Instance.Reset ();
		enemy1BoostTimeInterval = 0;

		// Captured after the enemy is placed and the finish line is set up through
		// GroundController, so the progress fractions start from the player's position at launch.
		startPosition = player.transform.position.x;
		endPosition = endRaceBarrier.transform.position.x;

		PlayerController.Instance.perfectCount = 0;
		PlayerController.Instance.perfectRaceCount = 0;
		PlayerController.Instance.onFireCount = 0;
		// Together with the PlayerController counters above, this clears the per-race boost counts
		// that SwitchToMainMenu compares.
		boostCount = 0;

		//Finish Line
		startLine.transform.position = new Vector3 (player.transform.position.x + 3f, 19.29f, 9.33f);
	}

	public void GameOver()
	{
		gameResult = false;
		// Clearing startGame stops StartGameRuntime from the next frame, so bars and labels freeze
		// where they are.
		startGame = false;
		GameAnalytics.NewProgressionEvent( GAProgressionStatus.Complete, "game", PlayerController.Instance.topspeed);
		Utils.SetTopSpeed (PlayerController.Instance.topspeed);
		GameOverText ();
		cameraStop = true;
		GroundController.Instance.GameLoseFinishLine();
		PlayerController.Instance.OnFireEffect.SetActive (false);
		PlayerController.Instance.BarOnFireEffect.SetActive (false);
		GameUI.SetActive (false);
		LightningUIButton.SetActive (false);
		TornadoUIButton.SetActive (false);
		// Moves the menu car to where the race ended, so the menu view continues from that spot.
		MenuPlayer.transform.position = player.transform.position;
		// The result popup waits 1.5 seconds so the finish-line sequence from GroundController can
		// play first.
		Invoke ("SwitchToGameOver", 1.5f);
		// Resets the player's mega boost multiplier to the stored value from Utils before the next
		// race.
		PlayerController.Instance.megaBoostSpeedMultiplier = Utils.GetMegaBoostSpeed ();
		RPB.Instance.Reset ();
		RPB.Instance.DisableFill ();
		CameraController.Instance.StopShake ();
		playerSource.PlayOneShot (raceLoseSound);
	}

	public void GameWin()
	{
		gameResult = true;
		raceWinEffect.SetActive (true);
		GameAnalytics.NewProgressionEvent( GAProgressionStatus.Complete, "game", PlayerController.Instance.topspeed);

		Utils.SetTopSpeed (PlayerController.Instance.topspeed);
		cameraStop = true;
		GroundController.Instance.GameWinFinishLine();
		GameUI.SetActive (false);
		LightningUIButton.SetActive (false);
		TornadoUIButton.SetActive (false);
		MenuPlayer.transform.position = player.transform.position;
		Invoke ("SwitchToGameOver", 1.5f);

		//Change Backgrounds
		if (level == changeAreaAtLevel1) {
			GroundController.Instance.ChangeBackground();
			newAreaUnlockedEffect.SetActive (true);
		} else if (level == changeAreaAtLevel2) {
			GroundController.Instance.ChangeBackground2();
			newAreaUnlockedEffect.SetActive (true);
		} else if (level == changeAreaAtLevel3) {
			GroundController.Instance.ChangeBackground3();
			newAreaUnlockedEffect.SetActive (true);
		} else if (level == changeAreaAtLevel4) {
			GroundController.Instance.ChangeBackground4();
			newAreaUnlockedEffect.SetActive (true);
		} else if (level == changeAreaAtLevel5) {
			GroundController.Instance.ChangeBackground5();
			newAreaUnlockedEffect.SetActive (true);
		} else if (level == changeAreaAtLevel6) {
			GroundController.Instance.ChangeBackground6();
			newAreaUnlockedEffect.SetActive (true);
		} else if (level == changeAreaAtLevel7) {
			GroundController.Instance.ChangeBackground7();
			newAreaUnlockedEffect.SetActive (true);
		} else if (level == changeAreaAtLevel8) {
			GroundController.Instance.ChangeBackground8();
			newAreaUnlockedEffect.SetActive (true);
		} 
		PlayerController.Instance.megaBoostSpeedMultiplier = Utils.GetMegaBoostSpeed ();
		RPB.Instance.Reset ();
		RPB.Instance.DisableFill ();
		CameraController.Instance.StopShake ();
		playerSource.PlayOneShot (raceWinSound);
	}

	public void LevelUp()
	{
		levelCompleteText.SetActive (true);
		// Each level up doubles distanceTotal and clears the per-race distance and progress.
		distanceTotal = distanceTotal * 2;
		distance = 0;
		progress = 0;

		//Level up due to Win
		level++;
		// The new level is saved right away, so the next Start restores it.
		Utils.SetLevel (level);
		LevelText.GetComponent<Text> ().text = level.ToString ();

		Invoke ("levelCompleteTextInactive", 2.5f);

		// Re-reads the race range from the current player and barrier positions, so the progress
		// fractions restart for the next stretch.
		startPosition = player.transform.position.x;
		endPosition = endRaceBarrier.transform.position.x;
		EnemyController.Instance.speed = Utils.GetEnemy1Speed();
		EnemyController.Instance.LevelUpEnemy ();
	}

	void levelCompleteTextInactive()
	{
		levelCompleteText.SetActive (false);
	}

	void EnemyBoost1()
	{
		EnemyController.Instance.Boost ();
		// Resetting the timer starts the next randomized boost interval.
		enemy1BoostTimeInterval = 0;
		enemy1BoostCount++;
	}

	void EnemyBoost2()
	{

	}

	public void PlayerBoost()
	{
		// Branch order matters because the windows can overlap. The normal window from RPB's boost
		// limits is checked first. Values from 33 up to the low limit give a weak boost, chosen by
		// RPB.Instance.back. The mega window is checked next, then values of 33 or below. For
		// example, with a low limit of 60, a value of 45 and back false calls WeakBoost. A value
		// of exactly 33 is caught by the weak branches before the weakest branch.
		if (fillAmount >= RPB.Instance.boostLowLimit && fillAmount <= RPB.Instance.boostHighLimit) {
			PlayerController.Instance.Boost ();
			boostCount++;
		} else if (fillAmount >= 33 && fillAmount < RPB.Instance.boostLowLimit && !RPB.Instance.back) {
			PlayerController.Instance.WeakBoost ();
			boostCount++;
		} else if (fillAmount >= 33 && fillAmount < RPB.Instance.boostLowLimit && RPB.Instance.back) {
			PlayerController.Instance.WeakBoostLate ();
			boostCount++;
		} else if (fillAmount >= RPB.Instance.megaBoostLowLimit && fillAmount <= RPB.Instance.megaBoostHighLimit) {
			PlayerController.Instance.MegaBoost ();
			boostCount++;
		} else if (fillAmount <= 33) {
			PlayerController.Instance.WeakestBoost ();
			boostCount++;
		} else {
			// This fallback boosts without adding to boostCount, so it does not count against a
			// perfect race.
			PlayerController.Instance.Boost ();
		}
		// Ends the tutorial slow motion on the first boost press while RPB reports it is active.
		if (RPB.Instance.tutorialslowmo) {
			CameraController.Instance.SlowMoOff ();
		}
	}

	public void StopCars()
	{
	}

	public void GameOverText()
	{
		gameOverText.SetActive (true);
		// The game-over text is shown for 1 second.
		Invoke ("GameOverTextOff", 1);
	}

	public void GameOverTextOff()
	{
		gameOverText.SetActive (false);
	}
		
	public void RestartBuild()
	{
		// Deletes every PlayerPrefs key and reloads the Minigame scene, so anything saved there
		// starts over.
		PlayerPrefs.DeleteAll ();
		SceneManager.LoadScene ("Minigame");
	}
		
	public void AddDiamonds()
	{
		// Adds 500 diamonds to the stored balance but does not refresh the diamond label or the
		// button states.
		Utils.AddDiamonds (500);
	}

	/// <summary>
	/// Each level band switches on its own car and switches off only the car of the band just below
	/// it. From level 65 up, it goes back to car 1 and switches car 10 off.
	/// </summary>
	public void EnemyCarSet()
	{
		//E1
		if (level >= 1 && level < 5) {
			enemy1Car1.SetActive (true);
		} 

		//E2
		if (level >= 5 && level < 10) {
			enemy1Car1.SetActive (false);
			enemy1Car2.SetActive (true);
		} 

		//E3
		if (level >= 10 && level < 15) {
			enemy1Car2.SetActive (false);
			enemy1Car3.SetActive (true);
		} 

		//E4
		if (level >= 15 && level < 20) {
			enemy1Car3.SetActive (false);
			enemy1Car4.SetActive (true);
		} 

		//E5
		if (level >= 20 && level < 25) {
			enemy1Car4.SetActive (false);
			enemy1Car5.SetActive (true);
		} 

		//E6
		if (level >= 25 && level < 30) {
			enemy1Car5.SetActive (false);
			enemy1Car6.SetActive (true);
		} 

		//E7
		if (level >= 30 && level < 35) {
			enemy1Car6.SetActive (false);
			enemy1Car7.SetActive (true);
		} 

		//E8
		if (level >= 35 && level < 45) {
			enemy1Car7.SetActive (false);
			enemy1Car8.SetActive (true);
		} 

		//E9
		if (level >= 45 && level < 55) {
			enemy1Car8.SetActive (false);
			enemy1Car9.SetActive (true);
		} 

		//E10
		if (level >= 55 && level < 65) {
			enemy1Car9.SetActive (false);
			enemy1Car10.SetActive (true);
		} 

		//E1
		if (level >= 65) {
			enemy1Car10.SetActive (false);
			enemy1Car1.SetActive (true);
		} 
	}

	public void UpgradeSpeed()
	{
		int diamonds = Utils.GetDiamonds ();

		int speedUpgradeLevel = Utils.GetSpeedUpgradeLevel ();
		// The cost comes from the level before the upgrade; for example, a base cost of 50 at
		// level 4 costs 200.
		int speedCost = upgradeSpeedBaseCost * speedUpgradeLevel;

		if (diamonds >= speedCost) 
		{
			PlayerController.Instance.UpgradeSpeed ();
			Utils.SpendDiamonds (speedCost);
			playerSource.PlayOneShot (upgradeSound);

			int changedDiamonds = Utils.GetDiamonds ();
			diamondsCollectedText.GetComponent<Text> ().text = changedDiamonds.ToString ();

			// The level is read again because PlayerController.Instance.UpgradeSpeed is what
			// changes it, and the next cost label must use the new value.
			speedUpgradeLevel = Utils.GetSpeedUpgradeLevel ();
			upgradeSpeedCostUI.GetComponent<Text> ().text = (upgradeSpeedBaseCost * speedUpgradeLevel).ToString ();

			ButtonStateSet ();

			upgradeHand.SetActive (false);
		}
	}

	public void UpgradeBoost()
	{
		int diamonds = Utils.GetDiamonds ();

		int boostUpgradeLevel = Utils.GetBoostUpgradeLevel ();
		int boostCost = upgradeBoostBaseCost * boostUpgradeLevel;



		if (diamonds >= boostCost) 
		{
			// As with speed, PlayerController changes the boost level, and it is read back below
			// for the new cost.
			PlayerController.Instance.UpgradeBoost ();
			Utils.SpendDiamonds (boostCost);
			playerSource.PlayOneShot (upgradeSound);

			int changedDiamonds = Utils.GetDiamonds ();
			diamondsCollectedText.GetComponent<Text> ().text = changedDiamonds.ToString ();

			boostUpgradeLevel = Utils.GetBoostUpgradeLevel ();
			upgradeBoostCostUI.GetComponent<Text> ().text = (upgradeBoostBaseCost * boostUpgradeLevel).ToString ();
			ButtonStateSet ();

			upgradeHand.SetActive (false);
		}
	}

	public void UpgradeLightning()
	{
		int diamonds = Utils.GetDiamonds ();

		int lightningUpgradeLevel = Utils.GetLightningUpgradeLevel ();
		int lightningCost = upgradeLightningCost * lightningUpgradeLevel;
		if (diamonds >= lightningCost) {
			Utils.SpendDiamonds (lightningCost);
			playerSource.PlayOneShot (upgradeSound);

			int changedDiamonds = Utils.GetDiamonds ();
			diamondsCollectedText.GetComponent<Text> ().text = changedDiamonds.ToString ();

			// Unlike speed and boost, this class raises the lightning level itself and saves it.
			// Going from level 2 to 3 also raises the multiplier by 0.1, for example from 1.0 to
			// 1.1.
			lightningUpgradeLevel++;
			Utils.SetLightningUpgradeLevel (lightningUpgradeLevel);
			upgradeLightningCostUI.GetComponent<Text> ().text = (upgradeLightningCost * lightningUpgradeLevel).ToString ();

			lightningMultiplier += 0.1f;

			Utils.SetLightningSpeed (lightningMultiplier);
			LightningLevelUIText.GetComponent<Text> ().text = lightningUpgradeLevel.ToString ();

			ButtonStateSet ();

			upgradeHand.SetActive (false);

			//Upgrade Effect
			upgradeEffect.SetActive (true);
			// Play(true) also starts any child particle systems of the effect.
			upgradeEffect.GetComponent<ParticleSystem>().Play(true);
		}
	}

	public void UpgradeOfflineRewards(){
		int diamonds = Utils.GetDiamonds ();

		int offlineRewardsLevel = Utils.GetOfflineRewardsLevel ();
		int offlineRewardsCost = offlineRewardsBaseCost * offlineRewardsLevel;
		if (diamonds >= offlineRewardsCost) {
			// Here the new level is saved before the diamonds are spent, and it is read back below
			// to set the labels.
			offlineRewardsLevel++;
			Utils.SetOfflineRewardsLevel (offlineRewardsLevel);
			Utils.SpendDiamonds (offlineRewardsCost);
			playerSource.PlayOneShot (upgradeSound);

			int changedDiamonds = Utils.GetDiamonds ();
			diamondsCollectedText.GetComponent<Text> ().text = changedDiamonds.ToString ();

			//Upgrade Effect
			upgradeEffect.SetActive (true);
			upgradeEffect.GetComponent<ParticleSystem>().Play(true);

			//Get Upgrade Level and set Level UI
			offlineRewardsLevel = Utils.GetOfflineRewardsLevel ();

			OfflineRewardsLevelUIText.GetComponent<Text> ().text = offlineRewardsLevel.ToString();
			upgradeOfflineRewardsCostUI.GetComponent<Text> ().text = (offlineRewardsBaseCost * offlineRewardsLevel).ToString ();

			ButtonStateSet ();

			upgradeHand.SetActive (false);
		}
	}

	public void SwitchToMainMenu()
	{
		// Read before any change below; a count of 1 means this was the first race, and TopSpeedUI
		// stays hidden then.
		int gameCount = Utils.GetGameCount();
		// The reward is whichever amount GameBalancing set at the start of this race.
		if (gameResult == false) {
			Utils.AddDiamonds (GameLoseDiamondsAmount);
			int diamonds = Utils.GetDiamonds ();
			diamondsCollectedText.GetComponent<Text> ().text = diamonds.ToString ();
		} else if (gameResult == true) {
			Utils.AddDiamonds (GameWinDiamondsAmount);
			int diamonds = Utils.GetDiamonds ();
			diamondsCollectedText.GetComponent<Text> ().text = diamonds.ToString ();
		} 
		// Rechecks which upgrades are affordable now that the reward has been added.
		ButtonStateSet ();
		DiamondAnimation.SetActive (true);
		PlayDiamondSound ();
		// The diamond animation is switched off 1 second later through Invoke.
		Invoke ("DiamondAnimationOff", 1f);
		int topspeed = PlayerController.Instance.topspeed;
		topSpeedText.GetComponent<Text> ().text = topspeed.ToString () + " mph";
		MainMenuUI.SetActive (true);
		MenuElements.SetActive (true);
		newAreaUnlockedEffect.SetActive (false);
		GameOverPopUp.SetActive (false);
		GameWinPopUp.SetActive (false);
		if (gameCount == 1) {
			TopSpeedUI.SetActive (false);
		} else if (gameCount != 1) {
			TopSpeedUI.SetActive (true);
		}

		// Shows the perfect-race effect when every counted boost was perfect, which also holds
		// when both counts are zero.
		if (boostCount == PlayerController.Instance.perfectRaceCount) {
			perfectRaceEffect.SetActive (true);
		}

		//		Enemy reset
		enemy.SetActive (false);
		CameraController.Instance.CameraOriginSet ();
		int currentDiam = Utils.GetDiamonds ();
		int speedUpgradeLevel = Utils.GetSpeedUpgradeLevel ();
		// The hint hand appears only when the first speed upgrade, at level 1, is affordable.
		if (currentDiam >= upgradeSpeedBaseCost * speedUpgradeLevel) {
			if (speedUpgradeLevel == 1) {
				upgradeHand.SetActive (true);
			}
		}
	}

	void SwitchToGameOver()
	{
		// Drops to 30 frames per second outside a race; Begin restores 60.
		Application.targetFrameRate = 30;
		if (gameResult == false) {
			DiamondsEarnedText.GetComponent<Text> ().text = GameLoseDiamondsAmount.ToString ();
			GameOverPopUp.SetActive (true);
		} else if (gameResult == true) {
			DiamondsEarnedTextWin.GetComponent<Text> ().text = GameWinDiamondsAmount.ToString ();
			GameWinPopUp.SetActive (true);
		} 
		// Zeroing both velocities stops the cars from drifting while the popup is shown.
		player.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		enemy.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		// Stops the engine loop that PlayEngine started on asource.
		asource.Stop ();
		CameraController.Instance.CameraOriginSet ();
	}

	void DiamondAnimationOff()
	{
		DiamondAnimation.SetActive (false);
	}

	public void GameBalancing()
	{
		// Each band saves its boost interval through Utils and reads it back into EnemyController,
		// so the stored and live values match. For example, level 12 gets 2.1 seconds.
		if (level <= 2) {
			Utils.SetEnemyBoostTime (tempEnemyInterval);
			EnemyController.Instance.boostTime = Utils.GetEnemyBoostTime ();
		} else if (level > 2 && level < 5) {
			Utils.SetEnemyBoostTime (tempEnemyInterval2);
			EnemyController.Instance.boostTime = Utils.GetEnemyBoostTime ();
		} else if (level >= 5 && level < 15) {
			Utils.SetEnemyBoostTime (tempEnemyInterval3);
			EnemyController.Instance.boostTime = Utils.GetEnemyBoostTime ();
		} else if (level >= 15 && level < 30) {
			Utils.SetEnemyBoostTime (tempEnemyInterval4);
			EnemyController.Instance.boostTime = Utils.GetEnemyBoostTime ();
		} else if (level >= 30 && level < 60) {
			Utils.SetEnemyBoostTime (tempEnemyInterval5);
			EnemyController.Instance.boostTime = Utils.GetEnemyBoostTime ();
		} else if (level >= 60) {
			Utils.SetEnemyBoostTime (tempEnemyInterval6);
			EnemyController.Instance.boostTime = Utils.GetEnemyBoostTime ();
		}

		// Reward overrides by level band; below level 5 none apply, so the inspector values stay.
		// The band from 45 to 69 pays 800 for a loss and 900 for a win.
		if (level >= 5 && level < 10) {
			GameLoseDiamondsAmount = 50;
			GameWinDiamondsAmount = 75;
		}
		if (level >= 10 && level < 15) {
			GameLoseDiamondsAmount = 120;
			GameWinDiamondsAmount = 150;
		}
		if (level >= 15 && level < 20) {
			GameLoseDiamondsAmount = 250;
			GameWinDiamondsAmount = 300;
		}
		if (level >= 20 && level < 25) {
			GameLoseDiamondsAmount = 400;
			GameWinDiamondsAmount = 500;
		}
		if (level >= 25 && level < 30) {
			GameLoseDiamondsAmount = 500;
			GameWinDiamondsAmount = 600;
		}
		if (level >= 30 && level < 35) {
			GameLoseDiamondsAmount = 600;
			GameWinDiamondsAmount = 700;
		}
		if (level >= 35 && level < 45) {
			GameLoseDiamondsAmount = 700;
			GameWinDiamondsAmount = 800;
		}
		if (level >= 45 && level < 70) {
			GameLoseDiamondsAmount = 800;
			GameWinDiamondsAmount = 900;
		}
		if (level >= 70) {
			GameLoseDiamondsAmount = 1000;
			GameWinDiamondsAmount = 1200;
		}
	}

	public void PowerUpShow()
	{
		// The lightning button appears from level 20 and the tornado button from level 30; the
		// three bands cover every level.
		if (level < 20) {
			LightningUIButton.SetActive (false);
			TornadoUIButton.SetActive (false);
		} 
		if (level >= 20 && level < 30) {
			LightningUIButton.SetActive (true);
			TornadoUIButton.SetActive (false);
		} 
		if (level >= 30) {
			LightningUIButton.SetActive (true);
			TornadoUIButton.SetActive (true);
		}
	}

	public void EnemySpeedStabilise()
	{
	}
		
	public void ShowEngineTab()
	{
		Debug.Log ("EngineTabClicked");
		engineTab.SetActive (true);
		boostTab.SetActive (false);
		offlineRewardsTab.SetActive (false);
		// Each non-fire tab hides only the fire tab that matches the level: the locked one below
		// 20 and the unlocked one from 20 up.
		if (level < 20) {
			fireTabLocked.SetActive (false);
		} 
		if (level >= 20) {
			fireTabUnlocked.SetActive (false);
		}
	}

	public void ShowBoostTab()
	{
		Debug.Log ("BoostTabClicked");
		engineTab.SetActive (false);
		boostTab.SetActive (true);
		offlineRewardsTab.SetActive (false);
		if (level < 20) {
			fireTabLocked.SetActive (false);
		} 
		if (level >= 20) {
			fireTabUnlocked.SetActive (false);
		}
	}

	public void ShowFireTab()
	{
		Debug.Log ("FireTabClicked");
		engineTab.SetActive (false);
		boostTab.SetActive (false);
		offlineRewardsTab.SetActive (false);
		// Shows the locked fire tab below level 20 and the unlocked one from level 20 up.
		if (level < 20) {
			fireTabLocked.SetActive (true);
		} 
		if (level >= 20) {
			fireTabUnlocked.SetActive (true);
		}
	}

	public void ShowOfflineRewardsTab()
	{
		Debug.Log ("OfflineRewardsTabClicked");
		engineTab.SetActive (false);
		boostTab.SetActive (false);
		offlineRewardsTab.SetActive (true);
		if (level < 20) {
			fireTabLocked.SetActive (false);
		} 
		if (level >= 20) {
			fireTabUnlocked.SetActive (false);
		}
	}

	public void LightControl()
	{	
	}

	void MidnightEffectOff()
	{
		MidnightRaceEffect.SetActive (false);
	}

	void TheLongNightOff()
	{
		TheLongNight.SetActive (false);
	}

	public void PlayEngine()
	{
		// The engine clip plays on asource, separate from the one-shot effects on playerSource, so
		// SwitchToGameOver can stop it alone.
		asource.clip = startRaceSound;
		asource.Play ();
	}

	public void PlayPerfectBoostSound()
	{
		// PlayOneShot lets both clips overlap on the same source.
		playerSource.PlayOneShot (perfectSound);
		playerSource.PlayOneShot (perfectboostUISound);
	}

	public void PlayAwesomeBoostSound()
	{
		playerSource.PlayOneShot (perfectSound);
		playerSource.PlayOneShot (boostUISound);
	}

	public void PlayBoostSound()
	{
		playerSource.PlayOneShot (boostUISound);
	}

	public void PlayDiamondSound()
	{
		playerSource.PlayOneShot (diamondsCollected);
	}

	public void PlayDiamondSound2()
	{
		playerSource.PlayOneShot (diamondsCollected_small);
	}

	public void ButtonStateSet()
	{
		// Uses the same formula as the upgrade methods, base cost times current level. A level of
		// 0 gives a cost of 0, which makes that button always usable.
		int diamonds = Utils.GetDiamonds ();

		int speedUpgradeLevel = Utils.GetSpeedUpgradeLevel();
		int speedCost = upgradeSpeedBaseCost * speedUpgradeLevel;

		int boostUpgradeLevel = Utils.GetBoostUpgradeLevel();
		int boostCost = upgradeBoostBaseCost * boostUpgradeLevel;

		int lightningUpgradeLevel = Utils.GetLightningUpgradeLevel ();
		int lightningCost = upgradeLightningCost * lightningUpgradeLevel;

		//Offline Rewards: Get the current level and calculate next level diamonds cost

		int offlineRewardsLevel = Utils.GetOfflineRewardsLevel ();
		int offlineRewardsCost = offlineRewardsBaseCost * offlineRewardsLevel;

		// The two checks in each pair are exact opposites, so every button ends up set one way or
		// the other.
		if (diamonds >= speedCost) {
			UpgradeSpeedButton.interactable = true;
		} else if (diamonds < speedCost) {
			UpgradeSpeedButton.interactable = false;
		}

		if (diamonds >= boostCost) {
			UpgradeBoostButton.interactable = true;
		} else if (diamonds < boostCost) {
			UpgradeBoostButton.interactable = false;
		}

		if (diamonds >= lightningCost) {
			UpgradeLightningButton.interactable = true;
		} else if (diamonds < lightningCost) {
			UpgradeLightningButton.interactable = false;
		}

		if (diamonds >= offlineRewardsCost) {
			UpgradeOfflineRewardsButton.interactable = true;
		} else if (diamonds < offlineRewardsCost) {
			UpgradeOfflineRewardsButton.interactable = false;
		}
	}
		
	//Canvas Scale for multiple devices
	public void CanvasScale()
	{
		float w = Screen.width;
		float h = Screen.height;
		// Width over height, so portrait screens give values below 1. Only four narrow ratio
		// windows change the canvas; any other ratio keeps the scale set in the scene.
		float ratio = w/h; 

		if (ratio >= 0.748f && ratio <= 0.752f) { //iPad 3:4 = 0.75
			Debug.Log("IPAD");
			Canvas.GetComponent<CanvasScaler> ().scaleFactor = 5f;
			CanvasTopBar.transform.localPosition = new Vector3 (0f, -25f, 0f);
			CanvasMainMenu.transform.localPosition = new Vector3 (0f, 25f, 0f);
		} else if (ratio >= 0.5621f && ratio <= 0.5623f) {
			Debug.Log("iPhone 7");
			Canvas.GetComponent<CanvasScaler> ().scaleFactor = 3f;
		} else if (ratio >= 0.44f && ratio <= 0.48f) {
			Debug.Log("iPhone X");
			Canvas.GetComponent<CanvasScaler> ().scaleFactor = 5f;
			// The top bar and main menu are moved in opposite directions, in the reverse of the
			// 0.75-ratio case.
			CanvasTopBar.transform.localPosition = new Vector3 (0f, 15f, 0f);
			CanvasMainMenu.transform.localPosition = new Vector3 (0f, -15f, 0f);
		} else if (ratio >= 0.5624f && ratio <= 0.5626f) {
			Debug.Log("iPhone 7+ Plus");
			Canvas.GetComponent<CanvasScaler> ().scaleFactor = 5f;
		}
	}
}

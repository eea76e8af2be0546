/*
 * Drives the player's car with forces along the x axis. Once GameManager reports the race started,
 * FixedUpdate queues StartCar to push with the base speed. Each boost method adds a force scaled
 * by a multiplier, restarts the RPB charge bar, and turns on text and lightning that EndBoost
 * hides 1.35 s later. Base speed and the multipliers come from Utils in Start, and the upgrade
 * methods write them back. Mega boosts in a row fill perfectCount toward TornadoBoost and raise
 * the mega multiplier after three, while any other boost except the tornado ends that streak.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Base push along x: StartCar applies it alone and every boost multiplies it. It is loaded
    /// from Utils in Start, 35 on a fresh save, and raised by UpgradeSpeed.
    /// </summary>
    public float speed;
    public float boostSpeedMultiplier;
    public float originBoostSpeedMultiplier;
    public float megaBoostSpeedMultiplier;
    public float originMegaBoostSpeedMultiplier;
    /// <summary>
    /// Speedometer value: the rigidbody speed truncated to an int, refreshed by Update on every
    /// third frame.
    /// </summary>
    public int speedmeter;
    public Transform speedmeterUIText;
    /// <summary>
    /// Highest whole speed seen, seeded from the saved value in Start; Update raises it in memory.
    /// </summary>
    public int topspeed;
    public int speedLevel;
    public int boostLevel;
    public float speedUpgradeMultiplier;
    public float boostUpgradeMultiplier;
    public GameObject upgradeEffect;
    public Transform SpeedLevelUIText;
    public Transform BoostLevelUIText;
    public float boostTime;
    public GameObject perfectText;
    public GameObject megaBoostText;
    public GameObject weakBoostText;
    public GameObject weakBoostLateText;
    public GameObject lightning;
    public GameObject weakLightning;
    public GameObject megaBoostLightning;
    public GameObject RadialProgressBar;
    public GameObject autoPlayEffects;
    public ParticleSystem trail1;
    public ParticleSystem trail2;
    /// <summary>
    /// Mega boosts in a row, capped at 3. Boost, WeakBoost, WeakBoostLate and WeakestBoost set it
    /// back to 0 and remove the on-fire bonus.
    /// </summary>
    public int onFireCount;
    public GameObject OnFireEffect;
    public GameObject BarOnFireEffect;
    public GameObject tornadoEffect;
    /// <summary>
    /// Mega boosts counted toward the tornado, capped at 11. Among the boosts only TornadoBoost
    /// clears it, and TornadoScript shows it as a fill of perfectCount / 11.
    /// </summary>
    public int perfectCount;
    public int perfectRaceCount;
    Rigidbody rb;
    /// <summary>
    /// Update reads the speed and writes the text only on frames whose frameCount is a multiple of
    /// this, so one frame in three.
    /// </summary>
    private int interval = 3;
    public GameObject effects;
    /// <summary>
    /// Set in Awake so other scripts can reach the car; if several controllers wake, the last one
    /// wins.
    /// </summary>
    public static PlayerController Instance;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // The static flag outlives scene loads, so it is cleared here for each new run.
        ObstacleController.isDead = false;
        lightning.SetActive(false);
        megaBoostLightning.SetActive(false);
        weakBoostLateText.SetActive(false);
        weakBoostText.SetActive(false);
        perfectCount = 0;
        perfectRaceCount = 0;
        // On a fresh save speed is 35, boost 41 and mega 47, so a plain Boost pushes with 35 × 41
        // = 1435.
        speed = Utils.GetSpeed();
        boostSpeedMultiplier = Utils.GetBoostSpeed();
        megaBoostSpeedMultiplier = Utils.GetMegaBoostSpeed();
        autoPlayEffects.SetActive(true);
        speedLevel = Utils.GetSpeedUpgradeLevel();
        boostLevel = Utils.GetBoostUpgradeLevel();
        rb = gameObject.GetComponent<Rigidbody>();
        topspeed = Utils.GetTopSpeed();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.frameCount % interval == 0)
        {

     
        float trueSpeed = gameObject.GetComponent<Rigidbody>().velocity.magnitude;
        // A new peak, or a tie, replaces topspeed with the truncated speed: a speed of 52.7 after
        // a best of 50 gives 52.
        if (trueSpeed >= topspeed)
        {
            topspeed = (int)trueSpeed;
            int gameCount = Utils.GetGameCount();
            // When the game count is 1, every new peak is pinned to 45 instead, so a speed of 52.7
            // still leaves topspeed at 45.
            if (gameCount == 1)
            {
                topspeed = 45;
            }
        }

        speedmeter = (int)trueSpeed;
        speedmeterUIText.GetComponent<Text>().text = "" + speedmeter;
        }

    }

    private void FixedUpdate()
    {
        if (GameManager.Instance.startGame)
        {
            // This runs on every physics step while startGame is true, so a StartCar call is
            // queued each step and each one adds force 0.6 s later if the race still runs.
            Invoke("StartCar", 0.6f);
        }
        else if(!GameManager.Instance.startGame)
        {
            // Before the race starts, this keeps autoPlayEffects off on each physics step, undoing
            // Start's SetActive(true). Apart from Start, only EndBoost turns it back on.
            autoPlayEffects.SetActive(false);
        }
    }
    public void RestartGame()
    {
        
        // Only the transform moves back to (-0.5, 0.5, 0); the rigidbody's velocity and the boost
        // counters stay as they are.
        gameObject.transform.position = new Vector3(-.5f, .5f, 0f);
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "Collectible")
        {
        }
    }
    public void Boost()
    {
        perfectText.SetActive(true);
        // Adds speed × boostSpeedMultiplier along x with AddForce's default force mode, 1435 on
        // fresh values.
        rb.AddForce((speed*boostSpeedMultiplier), 0, 0);
        GameManager.Instance.PlayAwesomeBoostSound();
        RPB.Instance.Reset();
        CameraController.Instance.ShakeHard();
        effects.SetActive(true);
        autoPlayEffects.SetActive(false);
        lightning.SetActive(true);
        autoPlayEffects.SetActive(false);
        // Each boost queues its own EndBoost. The first one to fire hides every kind of text and
        // lightning, including those of a later boost started within the 1.35 s.
        Invoke("EndBoost",1.35f);
        onFireCount = 0;
        // Unlike the weak boosts, a plain boost also clears perfectRaceCount, though not
        // perfectCount.
        perfectRaceCount = 0;
        OnFireEffect.SetActive(false);
        BarOnFireEffect.SetActive(false);
        // Reloading the saved multiplier drops the 1.03 on-fire bonus that MegaBoost may have
        // applied.
        megaBoostSpeedMultiplier = Utils.GetMegaBoostSpeed();

        Animator animatorBar = RadialProgressBar.GetComponent<Animator>();
        if (null != animatorBar)
        {
            animatorBar.Play("bar_boost");
        }
    }

    public void MegaBoost()
    {
        GameManager.Instance.PlayPerfectBoostSound();
        Handheld.Vibrate();
        megaBoostText.SetActive(true);
        // The force uses the multiplier as it stands before this call's streak update, so the 1.03
        // bonus first applies to the next mega boost. That is 35 × 47 = 1645 on fresh values, and
        // 35 × 48.41 ≈ 1694 once on fire.
        rb.AddForce((speed* megaBoostSpeedMultiplier), 0, 0);
        RPB.Instance.Reset();
        CameraController.Instance.ShakeHard();
        effects.SetActive(true);
        megaBoostLightning.SetActive(true);
        autoPlayEffects.SetActive(false);
        Invoke("EndBoost", 1.35f);
        // Capped at 11, the count TornadoBoost needs, so extra mega boosts past that are not
        // banked.
        perfectCount = perfectCount + 1;
        if (perfectCount >= 11)
        {
            perfectCount = 11;
        }
        perfectRaceCount = perfectRaceCount + 1;
        onFireCount = onFireCount + 1;
        // The third mega boost in a row and each one after it set the bonus from the saved value,
        // not the current one, so it stays 47 × 1.03 = 48.41 instead of compounding.
        if(onFireCount >= 3)
        {
            onFireCount = 3;
            OnFireEffect.SetActive(true);
            BarOnFireEffect.SetActive(true);
            megaBoostSpeedMultiplier = Utils.GetMegaBoostSpeed()*1.03f;
        }

        Animator animatorBar = RadialProgressBar.GetComponent<Animator>();
        if (null != animatorBar)
        {
            animatorBar.Play("bar_boost");
        }
    }

    public void WeakBoost()
    {
       
        // Gives 35–60 % of a plain boost, picked at random on each call: 502.25 to 861 on fresh
        // values.
        rb.AddForce((speed * boostSpeedMultiplier*Random.Range(0.35f, 0.6f)), 0, 0);
        GameManager.Instance.PlayBoostSound();
        RPB.Instance.Reset();
        weakBoostText.SetActive(true);
        weakLightning.SetActive(true);
        Invoke("EndBoost", 1.35f);
        onFireCount = 0;
        OnFireEffect.SetActive(false);
        BarOnFireEffect.SetActive(false);
        megaBoostSpeedMultiplier = Utils.GetMegaBoostSpeed();

        Animator animatorBar = RadialProgressBar.GetComponent<Animator>();
        if (null != animatorBar)
        {
            animatorBar.Play("bar_boost");
        }
    }
    public void WeakBoostLate()
    {
        
        // Same force and streak reset as WeakBoost; only the text object differs.
        rb.AddForce((speed * boostSpeedMultiplier * Random.Range(0.35f, 0.6f)), 0, 0);
        GameManager.Instance.PlayBoostSound();
        RPB.Instance.Reset();
        weakBoostLateText.SetActive(true);
        weakLightning.SetActive(true);
        Invoke("EndBoost", 1.35f);
        onFireCount = 0;
        OnFireEffect.SetActive(false);
        BarOnFireEffect.SetActive(false);
        megaBoostSpeedMultiplier = Utils.GetMegaBoostSpeed();

        Animator animatorBar = RadialProgressBar.GetComponent<Animator>();
        if (null != animatorBar)
        {
            animatorBar.Play("bar_boost");
        }
    }
    public void WeakestBoost()
    {

        // Gives 1–10 % of a plain boost, 14.35 to 143.5 on fresh values, with a short trail burst
        // and no text.
        rb.AddForce((speed * boostSpeedMultiplier * Random.Range(0.01f, 0.1f)), 0, 0);
        RPB.Instance.Reset();
        GameManager.Instance.PlayBoostSound();
        trail1.Emit(10);
        trail2.Emit(10);
        weakLightning.SetActive(true);
        Invoke("EndBoost", 1.35f);
        onFireCount = 0;
        OnFireEffect.SetActive(false);
        BarOnFireEffect.SetActive(false);
        megaBoostSpeedMultiplier = Utils.GetMegaBoostSpeed();

        Animator animatorBar = RadialProgressBar.GetComponent<Animator>();
        if (null != animatorBar)
        {
            animatorBar.Play("bar_boost");
        }
    }
    /// <summary>
    /// Invoked 1.35 s after each boost. It hides the texts and lightning of every kind.
    /// </summary>
    public void EndBoost()
    {
        lightning.SetActive(false);
        weakLightning.SetActive(false);
        megaBoostLightning.SetActive(false);
        perfectText.SetActive(false);
        megaBoostText.SetActive(false);
        weakBoostText.SetActive(false);
        weakBoostLateText.SetActive(false);
        effects.SetActive(false);
        // Turns back on the autoPlayEffects that Boost and MegaBoost switched off.
        autoPlayEffects.SetActive(true);
    }

    public void UpgradeSpeed()
    {
        upgradeEffect.SetActive(true);
        upgradeEffect.GetComponent<ParticleSystem>().Play();
        // The level and the new speed are each saved at once, so the upgrade carries over to the
        // next Start.
        speedLevel= speedLevel + 1;
        SpeedLevelUIText.GetComponent<Text>().text = "" + speedLevel;
        Utils.SetSpeedUpgradeLevel(speedLevel);
        // The step is added, not multiplied, so each level raises the base push by the same
        // amount.
        speed = speed + speedUpgradeMultiplier;
        Utils.SetSpeed(speed);
    }

    public void UpgradeBoost()
    {
        upgradeEffect.SetActive(true);
        upgradeEffect.GetComponent<ParticleSystem>().Play();
        boostLevel = boostLevel + 1;
        BoostLevelUIText.GetComponent<Text>().text = "" + boostLevel;
        Utils.SetBoostUpgradeLevel(boostLevel);
        // Both multipliers rise by the same step and both are saved, so fresh values of 41 and 47
        // keep their gap of 6.
        boostSpeedMultiplier = boostSpeedMultiplier + boostUpgradeMultiplier;
        megaBoostSpeedMultiplier = megaBoostSpeedMultiplier + boostUpgradeMultiplier;
        Utils.SetBoostSpeed(boostSpeedMultiplier);
        Utils.SetMegaBoostSpeed(megaBoostSpeedMultiplier);
    }
    public void UpgradeEffectOff()
    {
        upgradeEffect.SetActive(false);
    }

    public void TornadoBoost()
    {
        Debug.Log("Tornado Pressed");

        // Needs the full perfect count of 11; below that the call only logs.
        if (perfectCount >= 11)
        {
            tornadoEffect.SetActive(true);
            perfectCount = 0;
            // Pushes like a plain Boost, 1435 on fresh values, but leaves the streaks, texts and
            // RPB bar untouched and ends on its own 1 s timer.
            rb.AddForce((speed * boostSpeedMultiplier), 0, 0);
            CameraController.Instance.ShakeHard();
            megaBoostLightning.SetActive(true);
            Invoke("EndTornadoBoost", 1.0f);

            Debug.Log("Tornado Press Complete");
        }

    }

    public void EndTornadoBoost()
    {
        megaBoostLightning.SetActive(false);
        tornadoEffect.SetActive(false);
    }

    public void StartCar()
    {
        // Launch force is the base speed alone, 35 on a fresh save, and only while the race runs.
        if (GameManager.Instance.startGame)
        {
            rb.AddForce(speed, 0, 0);
        }
    }
}

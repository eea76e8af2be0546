/*
 * A second enemy car works like the first: it is pushed along x with randomized forces and driven
 * by public boost, slow-down and level-up calls through its static Instance. It also owns the
 * lightning upgrade. The level and multiplier are loaded in Start, raised by UpgradeLightning and
 * saved through Utils. SlowDownEnemy in both enemy classes reads the multiplier back through
 * Utils.GetLightningSpeed as its divider.
 */
using UnityEngine;

public class EnemyController2 : MonoBehaviour
{
    public float speed;
    public float boostSpeedMultiplier;
    public float boostTime;
    public GameObject lightningUIEffect;
    public GameObject autoPlayEffects;
    public GameObject upgradeEffect;
    public int lightningLevel;
    public float lightningMultiplier;
    float storedSpeed;

    public ParticleSystem trail1;
    public ParticleSystem trail2;
    public GameObject smokeEffect2;
    public GameObject effects;
    public GameObject Lightning;

    Rigidbody rb;

    public static EnemyController2 Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ObstacleController.isDead = false;
        rb = gameObject.GetComponent<Rigidbody>();
        lightningLevel = Utils.GetLightningUpgradeLevel();
        lightningMultiplier = Utils.GetLightningSpeed();
    }

    void FixedUpdate()
    {
        if (GameManager.Instance.startGame == true)
        {
            Invoke("StartCar", 0.6f);
        }
    }
    public void Boost()
    {
        float boostPower = Random.Range(speed * boostSpeedMultiplier * 0.9f, speed * boostSpeedMultiplier * 1.1f);
        rb.AddForce(boostPower, 0, 0);
        if (boostPower > speed * boostSpeedMultiplier)
        {
            effects.SetActive(true);
        }
        else if (boostPower <= speed * boostSpeedMultiplier)
        {
            Lightning.SetActive(true);
        }
        autoPlayEffects.SetActive(false);
        Invoke("EndBoost", 1.35f);
    }

    public void EndBoost()
    {
        effects.SetActive(false);
        autoPlayEffects.SetActive(true);
        Lightning.SetActive(false);
    }

    public void SlowDownEnemy()
    {
        if (!IsInvoking("ResumeNormalSpeed"))
        {
            storedSpeed = speed;
        }
        float lightningDivider = Utils.GetLightningSpeed();
        speed = speed / lightningDivider;
        lightningUIEffect.SetActive(true);
        Invoke("ResumeNormalSpeed", 1.5f);
    }

    public void ResumeNormalSpeed()
    {
        speed = storedSpeed;
        smokeEffect2.SetActive(false);
        lightningUIEffect.SetActive(false);
    }

    public void LevelUpEnemy()
    {
        boostSpeedMultiplier += GameManager.Instance.enemyBoostUp;
        speed += GameManager.Instance.enemySpeedUp;
        // During a slow-down the bonus also goes to the speed it resumes to, and that one is saved.
        storedSpeed += GameManager.Instance.enemySpeedUp;
        // Speed 10 slowed to 5 by a divider of 2, with storedSpeed 10 and enemySpeedUp 1, gives
        // speed 6 and storedSpeed 11; 11 is saved, which is the speed the car will resume to.
        Utils.SetEnemy2Speed(IsInvoking("ResumeNormalSpeed") ? storedSpeed : speed);
        Utils.SetEnemy2BoostSpeed(boostSpeedMultiplier);
    }

    public void UpgradeLightning()
    {
        upgradeEffect.SetActive(true);
        // Play(true) also starts the particle systems on the effect's children.
        upgradeEffect.GetComponent<ParticleSystem>().Play(true);
        lightningLevel++;
        Utils.SetLightningUpgradeLevel(lightningLevel);
        // Each upgrade raises the divider by 0.1, so a multiplier of 1.5 becomes 1.6 and the next
        // slow-down divides speed by 1.6.
        lightningMultiplier += 0.1f;
        Utils.SetLightningSpeed(lightningMultiplier);
    }

    public void StartCar()
    {
        if (GameManager.Instance.startGame)
        {
            rb.AddForce(Random.Range(0.95f * speed, 1.1f * speed), 0, 0);
        }
    }
}

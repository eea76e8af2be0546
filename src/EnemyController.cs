/*
 * An enemy car's Rigidbody is pushed along the x axis with randomized forces. Other scripts call
 * its public methods through the static Instance to boost it, slow it down or level it up. Speed
 * values are saved through Utils, and timed follow-ups run through Invoke by method name.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public float speed;
    public float boostSpeedMultiplier;
    public float boostTime;
    public GameObject lightningUIEffect;
    public GameObject autoPlayEffects;
    float storedSpeed;
    public GameObject upgradeEffect;

    public ParticleSystem trail1;
    public ParticleSystem trail2;
    public GameObject smokeEffect1;
    public GameObject effects;
    public GameObject Lightning;

    Rigidbody rb;

    public static EnemyController Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ObstacleController.isDead = false;
        rb = gameObject.GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // While the game runs, every physics step schedules another StartCar 0.6 seconds later, so
        // forces keep arriving; StartCar checks startGame again, so calls still pending after the
        // race stops add nothing.
        if(GameManager.Instance.startGame==true)
        {
            Invoke("StartCar", 0.6f);
        }
    }

    public void Boost()
    {
        // The boost is within 10% of speed times boostSpeedMultiplier; with 10 and 2 it lies
        // between 18 and 22, and a value above 20 shows effects while 20 or below shows Lightning.
        float boostPower = Random.Range(speed*boostSpeedMultiplier * 0.9f, speed*boostSpeedMultiplier * 1.1f);
        rb.AddForce(boostPower, 0, 0);
        if (boostPower > speed * boostSpeedMultiplier) {
            effects.SetActive(true);
        }else if (boostPower <= speed * boostSpeedMultiplier){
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
        // A second call before ResumeNormalSpeed keeps the speed stored by the first, so the car
        // still resumes its normal speed.
        if (!IsInvoking("ResumeNormalSpeed"))
        {
            storedSpeed = speed;
        }
        float lightningDivider = Utils.GetLightningSpeed();
        // Speed 10 with a saved divider of 1.5 drops to about 6.67 until ResumeNormalSpeed runs
        // 1.5 seconds later.
        speed = speed / lightningDivider;
        lightningUIEffect.SetActive(true);
        Invoke("ResumeNormalSpeed", 1.5f);
    }

    public void ResumeNormalSpeed()
    {
        speed = storedSpeed;
        smokeEffect1.SetActive(false);
        lightningUIEffect.SetActive(false);
    }

    public void LevelUpEnemy()
    {
        boostSpeedMultiplier += GameManager.Instance.enemyBoostUp;
        speed += GameManager.Instance.enemySpeedUp;
        Utils.SetEnemy1Speed(speed);
        Utils.SetEnemy1BoostSpeed(boostSpeedMultiplier);
    }

    public void SetEnemyBoostTime()
    {
        boostTime = Utils.GetEnemyBoostTime();
    }

    public void UpgradeLightning()
    {
    }

    public void StartCar()
    {
        if (GameManager.Instance.startGame)
        {
            rb.AddForce(Random.Range(0.95f*speed, 1.1f*speed), 0, 0);
        }
    }
}

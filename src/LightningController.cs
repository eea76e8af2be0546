/*
 * Fires a lightning power-up once the player has at least 10 perfects. It restarts the smoke
 * particles, slows the enemy and resets the player's perfect count to 0.
 */
using UnityEngine;

public class LightningController : MonoBehaviour
{
    public GameObject enemy;
    public GameObject smokeEffect;
    // Use this for initialization
    void Start()
    {
        smokeEffect.SetActive(false);
    }

    public void UseLightning()
    {
        Debug.Log("Powerup Press Detected");
        if (PlayerController.Instance.perfectCount >= 10)
        {
            // Stopping first makes Play restart the effect from the beginning.
            smokeEffect.GetComponent<ParticleSystem>().Stop(true);
            smokeEffect.SetActive(true);
            smokeEffect.GetComponent<ParticleSystem>().Play(true);
            EnemyController.Instance.SlowDownEnemy();
            PlayerController.Instance.perfectCount = 0;
            Debug.Log("Powerup Press Complete");
        }    
    }

    void CollectedEffectOff()
    {
    }
}

/*
 * Trigger volumes along the race track share this script and react when a car enters them,
 * choosing what to do from both their own object name and the entering object's name. Early
 * barriers raise static flags. The end-race barrier starts slow motion through CameraController
 * when the player and the first enemy are close. The final barrier decides a win or a loss through
 * GameManager and CameraController.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour
{
    /// <summary>
    /// Static, so the value is shared by every barrier object and each barrier's Start resets it.
    /// </summary>
    public static bool moveplane1 = false;
    public static bool moveplane2 = false;
    public static bool moveVisibleFinishLine;
    public bool gameLoss;
    public bool zoomOn;
    public GameObject slowMoEffect;
    public GameObject finishEffect;
    public Transform player;
    public Transform enemy;
    public Transform enemy2;
    public Transform visibleFinishLine;
    /// <summary>
    /// Each barrier's Awake overwrites this, so it refers to whichever barrier ran Awake last.
    /// </summary>
    public static BarrierController Instance;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        moveplane1 = false;
        moveplane2 = false;
        moveVisibleFinishLine = true;
        zoomOn = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "Player" && this.gameObject.name == "Barrier")
        {
            Debug.Log("Collision Detected");
            moveplane1 = true;
        }
        if (col.gameObject.name == "Player" && this.gameObject.name == "Barrier2")
        {
            Debug.Log("Collision Detected");
            moveplane2 = true;
        }
        
        if (col.gameObject.name == "Player" && this.gameObject.name == "EndRaceBarrier")
        {                                                        //start slowmo
            Debug.Log("Slow Motion Collision Detected");
            // Slow motion starts only when the player's x is within 5 units of the first enemy's,
            // on either side; player x 103 and enemy x 100 give 3, which passes both checks, while
            // 106 gives 6 and does nothing.
            if (player.transform.position.x - enemy.transform.position.x <= 5f)
            {
                if (player.transform.position.x - enemy.transform.position.x >= -5f)
                {

                    slowMoEffect.SetActive(true);
                    CameraController.Instance.SlowMoOn();
                }
            }
        }
        // Whichever car reaches this barrier decides the race: the player's arrival counts as a
        // win and an enemy's as a loss, and each branch turns slow motion off.
        if (col.gameObject.name == "Player" && this.gameObject.name == "EndRaceBarrier2")
        {
            gameLoss = false;
            Debug.Log("Player Win Collision Detected");   //player wins    
            CameraController.Instance.SlowMoOff();
            moveVisibleFinishLine = true;
            GameManager.Instance.LevelUp();
            GameManager.Instance.startGame = false;
            
            GameManager.Instance.GameWin();
        }
        if (col.gameObject.name == "Enemy" && this.gameObject.name == "EndRaceBarrier2")
        {
            Debug.Log("Enemy1Win Collision Detected");    //Enemy1 wins
            gameLoss = true;
            GameManager.Instance.GameOver();
            CameraController.Instance.SlowMoOff();
        }
        if (col.gameObject.name == "Enemy2" && this.gameObject.name == "EndRaceBarrier2")
        {
            Debug.Log("Enemy2Win Collision Detected");    //Enemy2wins
            gameLoss = true;
            GameManager.Instance.GameOver();
            CameraController.Instance.SlowMoOff();
            moveVisibleFinishLine = true;
            GroundController.Instance.GameLoseFinishLine();
        }                                                           //end slowmo
        if (col.gameObject.name == "Player" && this.gameObject.name == "EndRaceBarrier3")
        {
            moveVisibleFinishLine = true;
        }
    }
    
    void InvokeGameOver()
    {
    }
}

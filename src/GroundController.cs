/*
 * Moves the ground pieces, the finish line and the end-of-race barriers along the world X axis,
 * and switches which pair of ground planes is shown. Each frame Update checks two static flags set
 * by BarrierController. When a flag is set, Update shifts one plane and its matching barrier
 * forward by moveDistance, then clears the flag. Which plane moves depends on the level band
 * formed by GameManager's changeAreaAtLevel thresholds. The three finish-line methods read the
 * current level from GameManager and place the line and barriers a level-dependent distance ahead
 * of the player. The ChangeBackground methods hand the ground position from one plane pair to the
 * next.
 */
using UnityEngine;

public class GroundController : MonoBehaviour
{
    /// <summary>
    /// Moved together with the odd-numbered plane each time moveplane1 fires.
    /// </summary>
    public GameObject ball;
    /// <summary>
    /// Moved together with the even-numbered plane each time moveplane2 fires.
    /// </summary>
    public GameObject barrier;
    public GameObject barrier2;
    /// <summary>
    /// Planes 1 to 8 form four pairs (1,2), (3,4), (5,6) and (7,8), and only one pair is active at
    /// a time. The odd plane of a pair follows moveplane1 and barrier, and the even plane follows
    /// moveplane2 and barrier2.
    /// </summary>
    public GameObject plane1;
    public GameObject plane2;
    public GameObject plane3;
    public GameObject plane4;
    public GameObject plane5;
    public GameObject plane6;
    public GameObject plane7;
    public GameObject plane8;
    public GameObject player;
    public GameObject finishLine;
    public GameObject visibleFinishLine;
    public GameObject endRaceBarrier1;
    public GameObject endRaceBarrier2;
    public GameObject endRaceBarrier3;
    public GameObject slowMoEffect;

    /// <summary>
    /// World-X distance a plane and its barrier jump each time their flag fires.
    /// </summary>
    public float moveDistance;
    public float moveFinishDistance;
    public float level1FinishDistance;
    /// <summary>
    /// Caps the spacing for levels 15 to 29; levels 30 and above use it plus 500.
    /// </summary>
    public float maxFinishDistance;

    private float originalMoveFinishDistance;
    /// <summary>
    /// Update picks its level band from this value, which is refreshed from GameManager only by the
    /// finish-line methods. Until one of them runs, Update uses the inspector value.
    /// </summary>
    public int level;
    /// <summary>
    /// Assigned in Awake, so the last GroundController to wake is the one other scripts reach.
    /// </summary>
    public static GroundController Instance;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared at the end of this block, so each trigger moves the plane and
        // barrier once, not every frame.
        if (BarrierController.moveplane1)
        {
            // The bands assume changeAreaAtLevel1 to changeAreaAtLevel8 rise in order. Going up
            // the bands, the odd plane cycles 1, 3, 5, 7, 1, 3, 5, 7, 1. For example, a level at
            // or above changeAreaAtLevel4 but below changeAreaAtLevel5 moves plane1. If the
            // thresholds are out of order, a level can match no band, and then only the barrier
            // moves.
            if (level < GameManager.Instance.changeAreaAtLevel1)
            {
                plane1.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel1 && level < GameManager.Instance.changeAreaAtLevel2)
            {
                plane3.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel2 && level < GameManager.Instance.changeAreaAtLevel3)
            {
                plane5.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel3 && level < GameManager.Instance.changeAreaAtLevel4)
            {
                plane7.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel4 && level < GameManager.Instance.changeAreaAtLevel5)
            {
                plane1.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel5 && level < GameManager.Instance.changeAreaAtLevel6)
            {
                plane3.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel6 && level < GameManager.Instance.changeAreaAtLevel7)
            {
                plane5.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel7 && level < GameManager.Instance.changeAreaAtLevel8)
            {
                plane7.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel8)
            {
                plane1.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }


            // The barrier moves whichever plane was chosen, so it stays with the active ground.
            barrier.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);

            BarrierController.moveplane1 = false;
        }

        if (BarrierController.moveplane2)
        {
            // Same bands as above, with the even planes cycling 2, 4, 6, 8, 2, 4, 6, 8, 2.
            if (level < GameManager.Instance.changeAreaAtLevel1)
            {
                plane2.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel1 && level < GameManager.Instance.changeAreaAtLevel2)
            {
                plane4.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel2 && level < GameManager.Instance.changeAreaAtLevel3)
            {
                plane6.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel3 && level < GameManager.Instance.changeAreaAtLevel4)
            {
                plane8.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel4 && level < GameManager.Instance.changeAreaAtLevel5)
            {
                plane2.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel5 && level < GameManager.Instance.changeAreaAtLevel6)
            {
                plane4.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel6 && level < GameManager.Instance.changeAreaAtLevel7)
            {
                plane6.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel7 && level < GameManager.Instance.changeAreaAtLevel8)
            {
                plane8.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }
            else if (level >= GameManager.Instance.changeAreaAtLevel8)
            {
                plane2.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);
            }


            barrier2.gameObject.transform.Translate(moveDistance, 0f, 0f, Space.World);

            BarrierController.moveplane2 = false;
        }
    }

    /// <summary>
    /// Repositions the finish line for the next race after a win. Unlike StartFinishLinePos, it
    /// leaves visibleFinishLine where it is.
    /// </summary>
    public void GameWinFinishLine()
    {
        level = GameManager.Instance.level;
        // Level 1 uses level1FinishDistance; this check comes last, so it wins. Levels 2 to 14 use
        // moveFinishDistance × level, 15 to 29 use maxFinishDistance, and 30 and above use
        // maxFinishDistance + 500. Level 0 gives a distance of 0.
        float newPos = moveFinishDistance * level;
        if (level >= 15 && level < 30)
        {
            newPos = maxFinishDistance;
        }
        if (level >= 30)
        {
            newPos = maxFinishDistance + 500;
        }
        if (level == 1)
        {
            newPos = level1FinishDistance;
        }
        // As in StartFinishLinePos, the move leaves the line newPos ahead of the player.
        float newXPos = newPos - (finishLine.transform.position.x - player.transform.position.x);
        // The line and the first two end barriers move by the same offset, so their spacing from
        // one another is kept.
        finishLine.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);
        endRaceBarrier1.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);
        endRaceBarrier2.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);
        // Set after endRaceBarrier2 has moved, so the third barrier sits 28.8 past the second
        // barrier's new X with the same Y and Z.
        endRaceBarrier3.gameObject.transform.position = new Vector3(endRaceBarrier2.gameObject.transform.position.x + 28.8f, endRaceBarrier2.gameObject.transform.position.y, endRaceBarrier2.gameObject.transform.position.z);
        // Cleared so BarrierController does not move the visible line again for this placement.
        BarrierController.moveVisibleFinishLine = false;
        Debug.Log("FinishLineMoved - Win");
    }


    /// <summary>
    /// Repositions the finish line after a loss. It uses the same distance rules as a win and also
    /// hides the slow-motion effect.
    /// </summary>
    public void GameLoseFinishLine()
    {
        float newXPos = 0f;
        level = GameManager.Instance.level;
        float newPos = moveFinishDistance * level;
        if (level >= 15 && level < 30)
        {
            newPos = maxFinishDistance;
        }
        if (level >= 30)
        {
            newPos = maxFinishDistance + 500;
        }
        if (level == 1)
        {
            newPos = level1FinishDistance;
        }
        // Whichever side the line is on, the move leaves it newPos ahead of the player; e.g.
        // newPos 700 with the line 50 ahead moves it 650, with the player 50 past it 750.
        if (finishLine.transform.position.x >= player.transform.position.x)
        {
             newXPos = newPos - (finishLine.transform.position.x - player.transform.position.x);
        }
        else if (player.transform.position.x > finishLine.transform.position.x)
        {
             newXPos = newPos + (player.transform.position.x - finishLine.transform.position.x);

        }

        finishLine.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);
        endRaceBarrier1.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);
        endRaceBarrier2.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);
        // Turned off here because a lost race can end while the effect is still showing.
        slowMoEffect.SetActive(false);
        endRaceBarrier3.gameObject.transform.position = new Vector3(endRaceBarrier2.gameObject.transform.position.x + 28.8f, endRaceBarrier2.gameObject.transform.position.y, endRaceBarrier2.gameObject.transform.position.z);
        BarrierController.moveVisibleFinishLine = false;
        Debug.Log("FinishLineMoved - Loss");
    }

    /// <summary>
    /// Places the finish line at race start and snaps visibleFinishLine onto it. For example, with
    /// the player at x 0, the line at x 100 and newPos 500, newXPos is 400 and the line ends at x
    /// 500.
    /// </summary>
    public void StartFinishLinePos()
    {
        level = GameManager.Instance.level;
        float newPos = moveFinishDistance * level;
        if (level >= 15 && level < 30)
        {
            newPos = maxFinishDistance;
        }
        if (level >= 30)
        {
            newPos = maxFinishDistance + 500;
        }
        if (level == 1)
        {
            newPos = level1FinishDistance;
        }
        float newXPos = newPos - (finishLine.transform.position.x - player.transform.position.x);
        finishLine.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);
        endRaceBarrier1.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);
        endRaceBarrier2.gameObject.transform.Translate(newXPos, 0f, 0f, Space.World);

        // Copies the final position of the line, so it must follow the Translate calls above.
        visibleFinishLine.gameObject.transform.position = new Vector3(finishLine.gameObject.transform.position.x, finishLine.gameObject.transform.position.y, finishLine.gameObject.transform.position.z);
        endRaceBarrier3.gameObject.transform.position = new Vector3(endRaceBarrier2.gameObject.transform.position.x + 28.8f, endRaceBarrier2.gameObject.transform.position.y, endRaceBarrier2.gameObject.transform.position.z);
        BarrierController.moveVisibleFinishLine = false;
        
        Debug.Log("FinishLineMoved - Start = " + finishLine.transform.position.x);
    }

    /// <summary>
    /// Positions are copied before the pairs are toggled, so the new pair takes over exactly where
    /// the old pair lay. Here planes 3 and 4 take the place of planes 1 and 2 and are the only
    /// planes left active.
    /// </summary>
    public void ChangeBackground()
    {
        plane3.transform.position = plane1.transform.position;
        plane4.transform.position = plane2.transform.position;
        plane1.SetActive(false);
        plane2.SetActive(false);
        plane3.SetActive(true);
        plane4.SetActive(true);
        plane5.SetActive(false);
        plane6.SetActive(false);
        plane7.SetActive(false);
        plane8.SetActive(false);
    }

    /// <summary>
    /// Hands the ground from pair (3,4) to pair (5,6).
    /// </summary>
    public void ChangeBackground2()
    {
        plane5.transform.position = plane3.transform.position;
        plane6.transform.position = plane4.transform.position;
        plane1.SetActive(false);
        plane2.SetActive(false);
        plane3.SetActive(false);
        plane4.SetActive(false);
        plane5.SetActive(true);
        plane6.SetActive(true);
        plane7.SetActive(false);
        plane8.SetActive(false);
    }

    /// <summary>
    /// Hands the ground from pair (5,6) to pair (7,8).
    /// </summary>
    public void ChangeBackground3()
    {
        plane7.transform.position = plane5.transform.position;
        plane8.transform.position = plane6.transform.position;
        plane1.SetActive(false);
        plane2.SetActive(false);
        plane3.SetActive(false);
        plane4.SetActive(false);
        plane5.SetActive(false);
        plane6.SetActive(false);
        plane7.SetActive(true);
        plane8.SetActive(true);
    }

    /// <summary>
    /// Hands the ground from pair (7,8) back to pair (1,2), closing the cycle.
    /// </summary>
    public void ChangeBackground4()
    {
        plane1.transform.position = plane7.transform.position;
        plane2.transform.position = plane8.transform.position;
        plane1.SetActive(true);
        plane2.SetActive(true);
        plane3.SetActive(false);
        plane4.SetActive(false);
        plane5.SetActive(false);
        plane6.SetActive(false);
        plane7.SetActive(false);
        plane8.SetActive(false);
    }

    /// <summary>
    /// Same steps as ChangeBackground. Likewise, ChangeBackground6 to ChangeBackground8 repeat
    /// ChangeBackground2 to ChangeBackground4.
    /// </summary>
    public void ChangeBackground5()
    {
        plane3.transform.position = plane1.transform.position;
        plane4.transform.position = plane2.transform.position;
        plane1.SetActive(false);
        plane2.SetActive(false);
        plane3.SetActive(true);
        plane4.SetActive(true);
        plane5.SetActive(false);
        plane6.SetActive(false);
        plane7.SetActive(false);
        plane8.SetActive(false);
    }

    public void ChangeBackground6()
    {
        plane5.transform.position = plane3.transform.position;
        plane6.transform.position = plane4.transform.position;
        plane1.SetActive(false);
        plane2.SetActive(false);
        plane3.SetActive(false);
        plane4.SetActive(false);
        plane5.SetActive(true);
        plane6.SetActive(true);
        plane7.SetActive(false);
        plane8.SetActive(false);
    }

    public void ChangeBackground7()
    {
        plane7.transform.position = plane5.transform.position;
        plane8.transform.position = plane6.transform.position;
        plane1.SetActive(false);
        plane2.SetActive(false);
        plane3.SetActive(false);
        plane4.SetActive(false);
        plane5.SetActive(false);
        plane6.SetActive(false);
        plane7.SetActive(true);
        plane8.SetActive(true);
    }

    public void ChangeBackground8()
    {
        plane1.transform.position = plane7.transform.position;
        plane2.transform.position = plane8.transform.position;
        plane1.SetActive(true);
        plane2.SetActive(true);
        plane3.SetActive(false);
        plane4.SetActive(false);
        plane5.SetActive(false);
        plane6.SetActive(false);
        plane7.SetActive(false);
        plane8.SetActive(false);
    }
}

using UnityEngine;

public class ObstacleController : MonoBehaviour
{

    public static bool isDead;
    
    // Use this for initialization
    void Start()
    {
        isDead = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Sets the static isDead flag shared by every obstacle; it is reset only in Start, so it stays
    /// true until a scene reload.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {

        // Both names must match exactly, so renaming the player or obstacle objects silently stops
        // death detection.
        if (col.gameObject.name == "Player" && gameObject.name == "Obstacle")
        {
            Debug.Log("Collision Detected 2");
            isDead = true;
        }
    }

}

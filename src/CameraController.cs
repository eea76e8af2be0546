/*
 * A follow camera keeps a fixed offset from the player, and other scripts drive its shake,
 * slow-motion and zoom through the static Instance. Start records the offset and the starting
 * position and rotation. LateUpdate then places the camera after objects have moved each frame,
 * while Update applies shake only while GameManager reports the game as started. The slow-motion
 * methods change the global time scale and nudge the main camera's field of view, judged against
 * the FOV sampled in Update.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    Vector3 offset;
    public GameObject player;
    public GameObject enemy;
    public GameObject slowMoEffect;
    float currentFOV;
    public float targetFOV;
    public float targetZoomFOV;
    public float startingFOV;
    private float zoomFactor = 10f;

    Quaternion rotation;

    Vector3 originPosition;
    public Quaternion originRotation;
    public float shake_decay = 0.01f;
    public float shake_intensity;
    bool shakeOn;

    public bool zoomOn;
    public GameObject TutorialTap;

    public static CameraController Instance;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale is global and persists across scene loads, so it is put back to normal
        // speed here.
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        shakeOn = false;
        zoomOn = false;
        offset = transform.position - player.transform.position;
        originPosition = transform.position;
        originRotation = transform.rotation;
        shake_intensity = 0.03f;
    }

    // Update is called once per frame
    private void Update()
    {
        if (GameManager.Instance.startGame == true)
        {
            currentFOV = Camera.main.fieldOfView;
            if (shakeOn == true)
            {
                // Intensity decays each frame from the value the shake began with and stops at 0.
                if (shake_intensity < 0f)
                {
                    shake_intensity = 0f;
                }
                // Only the y and w components are jittered, each by at most a tenth of the
                // intensity; at 0.08 that is ±0.008, shrinking by shake_decay each frame, so a
                // hard shake fades out after 8 frames at the default decay.
                transform.rotation = new Quaternion(originRotation.x,
                    originRotation.y + Random.Range(-shake_intensity, shake_intensity) * 0.1f,
                    originRotation.z,
                    originRotation.w + Random.Range(-shake_intensity, shake_intensity) * 0.1f);
                shake_intensity -= shake_decay;
            }
        }
    }

    // LateUpdate is called once per frame
    private void LateUpdate()
    {
        transform.position = player.transform.position + offset;
    }

    public void ShakeHard()
    {
        transform.position = player.transform.position + offset;
        shake_intensity = 0.08f;
        Invoke("StopShake", 1.0f);
        shakeOn = true;
    }

    /// <summary>
    /// Leaves shake_intensity as it is, so the strength is whatever Start, ShakeHard or the last
    /// reset set.
    /// </summary>
    public void ShakeWeak()
    {
        transform.position = player.transform.position + offset;
        Invoke("StopShake", 1.0f);
        shakeOn = true;
    }

    public void StopShake()
    {
        transform.position = player.transform.position + offset;
        transform.rotation = originRotation;
        shake_intensity = 0;
        shakeOn = false;
    }

    public void SlowMoOn()
    {
        Time.timeScale = 0.3f;
        // fixedDeltaTime is scaled with time so physics keeps stepping at the same real-time rate;
        // at 0.3 it becomes 0.006.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        if(currentFOV > targetZoomFOV)
        {
            // Each call moves the FOV by one step of three times zoomFactor times Time.deltaTime,
            // and only while the FOV sampled in Update is above targetZoomFOV.
            Camera.main.fieldOfView -= zoomFactor * Time.deltaTime * 3;
        }
    }

    public void SlowMoOff()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        shake_intensity = 0;
        TutorialTap.SetActive(false);
        if (currentFOV < startingFOV)
        {
            Camera.main.fieldOfView += zoomFactor * Time.deltaTime * 3;
        }
    }

    public void CameraOriginSet()
    {
        gameObject.transform.position = originPosition;
        gameObject.transform.rotation = originRotation;
    }

    public void MegaSlowMoOn()
    {
        // A time scale of 0 freezes scaled time and physics until SlowMoOff restores 1.
        Time.timeScale = 0.0f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        TutorialTap.SetActive(true);
        if (currentFOV > targetZoomFOV)
        {
            Camera.main.fieldOfView -= zoomFactor * Time.deltaTime*3;
        }
    }
}

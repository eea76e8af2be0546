/*
 * Animates a charge bar. currentAmount climbs at a random 0.8–1.1 × speed per second up to 100,
 * falls back at the same kind of rate to 1, then climbs again, shown as a fill and a percent
 * label. A boost calls Reset, which flashes FillImage at the charge reached and restarts the climb
 * from 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RPB : MonoBehaviour
{
    public Transform LoadingBar;
    public Transform TextIndicator;
    public GameObject FillImage;
    Animator anim;
    public float boostLowLimit;
    public float boostHighLimit;
    public float megaBoostLowLimit;
    public float megaBoostHighLimit;
    public float currentAmount;
    public float speed;
    private int gameCount;
    public static RPB Instance;
    public bool tutorialslowmo=false;
    public bool back=false;


    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBar();
    }

    public void Reset()
    {
        // The flash is sized before currentAmount is zeroed, so it shows the charge at the moment
        // of the boost.
        FillImage.GetComponent<Image>().fillAmount = currentAmount / 100;
        FillImage.SetActive(true);
        Invoke("DisableFill", 0.35f);

        currentAmount = 0;
    }

    public void UpdateBar()
    {
        if (currentAmount <= 100f && !back)
        { 
            // With a speed of 60 each second adds 48 to 66, so a full climb takes about 1.5 to 2.1
            // s. The label updates only while climbing.
            currentAmount += Random.Range((0.8f*speed), 1.1f * speed) * Time.deltaTime;
            TextIndicator.GetComponent<Text>().text = "" + (int)currentAmount + "%";
            gameCount = Utils.GetGameCount();
            if(gameCount == 1)
            {
              if (currentAmount >= Instance.boostHighLimit)
              { 
                    CameraController.Instance.MegaSlowMoOn();
                    tutorialslowmo = true;
               }
            }
            if (currentAmount >= 100f)
            {
                
                back = true;
            }
            

        }
        if(back)
        {
           currentAmount -= Random.Range((0.8f*speed), 1.1f * speed) * Time.deltaTime;
           if (currentAmount <= 1f)
           {
              back = false;
           }

        }
        LoadingBar.GetComponent<Image>().fillAmount = currentAmount / 100;
    }
    public void DisableFill()
    {
        FillImage.SetActive(false);
    }


    public void SetPlayerBarSpeed()
    {
        speed = Utils.GetPlayerBarSpeed();
    }

    public void RaiseSpeed()
    {
        // Compounds: 60 becomes 66, then 72.6.
        speed = speed * 1.1f;
    }
}

/*
 * Once the game has started, copies the player's perfect count each frame and shows it as a fill
 * out of 10. For example, 5 perfects fills half the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightningScript : MonoBehaviour
{
    public Transform buttonFill;
    public GameObject buttonGlow;
    public float perfectCount;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.Instance.startGame)
        {
            perfectCount = PlayerController.Instance.perfectCount;
        UpdateBar();
        }
    }

    void UpdateBar()
    {
        buttonFill.GetComponent<Image>().fillAmount = perfectCount / 10f;
    }
}

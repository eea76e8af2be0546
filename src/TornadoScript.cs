using UnityEngine;
using UnityEngine.UI;

public class TornadoScript : MonoBehaviour
{
    public Transform buttonFill;
    public GameObject buttonGlow;
    /// <summary>
    /// A float, so perfectCount / 11 is float division; an int would give 0 until the chain is
    /// full.
    /// </summary>
    public float perfectCount;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.startGame)
        {
            perfectCount = PlayerController.Instance.perfectCount;
            UpdateBar();
            
        }
    }
    private void UpdateBar()
    {
        // Fill goes from 0 to 1 over the 11-step chain, for example 5 perfects ≈ 0.45.
        buttonFill.GetComponent<Image>().fillAmount = perfectCount/ 11;

    }
}

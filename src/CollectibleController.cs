/*
 * A diamond pickup shows the saved diamond total in a UI Text. When the player touches it, it adds
 * one to that total, plays effects and a sound, and hides itself. After 1.5 seconds it moves
 * itself and its explosion effect ahead along x and shows itself again, reusing the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectibleController : MonoBehaviour
{
    public GameObject collectedEffect;
    public GameObject explosionEffect;
    public int diamondsCollected;
    public Transform collectibleScore;

    // Start is called before the first frame update
    void Start()
    {
        collectedEffect.SetActive(false);
        explosionEffect.SetActive(false);
        diamondsCollected = Utils.GetDiamonds();
        collectibleScore.GetComponent<Text>().text = diamondsCollected.ToString();        
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Equals("Player"))
        {
            collectedEffect.SetActive(true);
            explosionEffect.SetActive(true);
            Invoke("DisableCollectibleEffects", 1.5f);
            this.gameObject.SetActive(false);
            Utils.AddDiamonds(1);
            diamondsCollected = Utils.GetDiamonds();
            collectibleScore.GetComponent<Text>().text = diamondsCollected.ToString();
            GameManager.Instance.PlayDiamondSound2();
        }
    }

    private void DisableCollectibleEffects()
    {
        // The int overload of Random.Range excludes its maximum, so the jump is 100 to 129 units;
        // a diamond at x 50 may reappear at x 167.
        float randomLevelPosition = Random.Range(100, 130);
        explosionEffect.SetActive(false);
        collectedEffect.SetActive(false);
        explosionEffect.transform.position = new Vector3(transform.position.x+randomLevelPosition, transform.position.y, transform.position.z);
        gameObject.transform.position = new Vector3(transform.position.x + randomLevelPosition, transform.position.y, transform.position.z);
        gameObject.SetActive(true);
    }
}

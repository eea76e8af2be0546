using UnityEngine;

/// <summary>
/// Keeps its tornado effect hidden from the first frame.
/// </summary>
public class TornadoController : MonoBehaviour
{
    public GameObject player;
    public GameObject tornadoEffect;
    // Start is called before the first frame update
    void Start()
    {
        tornadoEffect.SetActive(false);
    }

}

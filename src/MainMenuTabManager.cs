/*
 * Keeps exactly one of three menu tabs visible. Start opens the engine tab, and each Show method
 * activates its own tab and hides the other two.
 */
using UnityEngine;

public class MainMenuTabManager : MonoBehaviour
{

    public GameObject engineTab;
    public GameObject boostTab;
    public GameObject fireTab;

    // Use this for initialization
    void Start()
    {
        engineTab.SetActive(true);
        boostTab.SetActive(false);
        fireTab.SetActive(false);
    }

    public void ShowEngineTab()
    {
        Debug.Log("EngineTabClicked");
        engineTab.SetActive(true);
        boostTab.SetActive(false);
        fireTab.SetActive(false);
    }

    public void ShowBoostTab()
    {
        Debug.Log("BoostTabClicked");
        engineTab.SetActive(false);
        boostTab.SetActive(true);
        fireTab.SetActive(false);
    }

    public void ShowFireTab()
    {
        Debug.Log("FireTabClicked");
        engineTab.SetActive(false);
        boostTab.SetActive(false);
        fireTab.SetActive(true);
    }
}

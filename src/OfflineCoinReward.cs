/*
 * Grants diamonds for time spent away from the game. Start loads a saved timestamp and measures
 * whole hours, or whole rewardTimer intervals in seconds mode, since then. If at least one unit
 * has passed, it shows the reward panel with Utils.GetOfflineRewardsLevel() × units, capped at 24
 * units. The timestamp is then reset to now and saved, so each launch counts from the previous
 * one. CollectButton credits the amount and plays a one-second animation.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class OfflineCoinReward : MonoBehaviour
{
    /// <summary>
    /// A new instance stamps the current local time. If the clock has moved back, GetTimeElapsed is
    /// negative, and no reward results.
    /// </summary>
    [Serializable]
    public class SavedDateTime
    {
        /// <summary>
        /// Initializes the time stamp with current game time/date
        /// </summary>
        public SavedDateTime()
        {
            Debug.Log("Initializing SavedDateTime");
            timeStamp = DateTime.Now;
            Debug.Log("Initializing SavedDateTime DONE!!!");

        }
        public DateTime timeStamp;
        /// <summary>
        /// Gets the last time player has played the game
        /// </summary>
        /// <returns>The time elapsed since last saved.</returns>
        public TimeSpan GetTimeElapsed()
        {
            return DateTime.Now - timeStamp;
        }
    }
    public enum RewardSystem
    {
        USE_HOURS,
        USE_SECONDS,
    }

    /// <summary>
    /// Advanced only by the Time coroutine.
    /// </summary>
    private int sec, min, hour, days;

    public GameObject TimeReward;
    public Text Money;
    /// <summary>
    /// Seconds per reward unit in USE_SECONDS mode; it must be above zero for the division in
    /// Start.
    /// </summary>
    public int rewardTimer;
    public int collectedCoins;
    public Text TotalMoney;
    public AudioSource audioS3;
    public AudioClip coinCollectClip;
    public Transform diamondsCollectedText;
    public Transform diamondsEarnedOffline;
    public GameObject diamondAnimation;
    public RewardSystem rewardMode;
    private SavedDateTime savedTimeInstance;
    /// <summary>
    /// Set once the panel is shown. If it is already true, no reward is given, but the timestamp is
    /// still reset.
    /// </summary>
    public bool firstTimeOpen;
    // Use this for initialization
    void Awake()
    {

    }
    void Start()
    {
        Debug.Log("Currency value is: " + PlayerPrefs.GetInt("currency"));


        savedTimeInstance = Load();
        TimeSpan timeElapsed = savedTimeInstance.GetTimeElapsed();
        // Both casts truncate; for example, 90 minutes away gives 1 hour and 5400 seconds.
        int hourElapsed = (int)timeElapsed.TotalHours;
        int secondsElapsed = (int)timeElapsed.TotalSeconds;
        Debug.Log("Elapsed time after last played: " + secondsElapsed + " secs.");
        
        if (rewardMode == RewardSystem.USE_HOURS)
        {
            if (hourElapsed > 0)
            {
                // Only the upper bound matters here; for example, 30 hours counts as 24.
                hourElapsed = Mathf.Clamp(hourElapsed, 1, 24);
                if (firstTimeOpen == false)
                {
                    TimeReward.SetActive(true);
                    firstTimeOpen = true;
                    int achievedLevel = Utils.GetOfflineRewardsLevel();
                    Debug.Log("Offline Level is:" + achievedLevel);
                    collectedCoins = achievedLevel * hourElapsed;
                    diamondsEarnedOffline.GetComponent<Text>().text = collectedCoins.ToString();
                }
            }
        }
        else
        {
            // For example, 1900 seconds with rewardTimer 600 gives 3 units.
            int timeDivider = secondsElapsed / rewardTimer;

            if (timeDivider > 0)
            {
                timeDivider = Mathf.Clamp(timeDivider, 1, 24);
                if (firstTimeOpen == false)
                {
                    TimeReward.SetActive(true);
                    firstTimeOpen = true;
                    int achievedLevel = Utils.GetOfflineRewardsLevel();
                    Debug.Log("Offline Level is:" + achievedLevel);
                    collectedCoins = achievedLevel * timeDivider;
                    diamondsEarnedOffline.GetComponent<Text>().text = collectedCoins.ToString();
                }
            }
        }
        // Reset even when nothing was rewarded, so leftover time below one unit is not carried to
        // the next launch.
        savedTimeInstance.timeStamp = DateTime.Now;
        Save(savedTimeInstance);
    }

    public SavedDateTime Load()
    {
        if (File.Exists(Application.persistentDataPath + "/timestamp.dat"))
        {
            Debug.Log("Loading Data - DESERIALIZING");
            long binaryTime;
            // The file holds DateTime.ToBinary as text; unreadable content falls through to a
            // fresh timestamp.
            if (long.TryParse(File.ReadAllText(Application.persistentDataPath + "/timestamp.dat"), out binaryTime))
            {
                SavedDateTime loaded = new SavedDateTime();
                loaded.timeStamp = DateTime.FromBinary(binaryTime);
                Debug.Log("Loading Data - DESERIALIZING DONE!");
                return loaded;
            }
        }

        // Saving at once gives the next launch a baseline; on a first launch the elapsed time is
        // near zero, so no reward is given.
        SavedDateTime save = new SavedDateTime();
        Save(save);
        return save;
    }

    public void Save(SavedDateTime data)
    {
        Debug.Log("Saving Data - SERIALIZING");
        File.WriteAllText(Application.persistentDataPath + "/timestamp.dat", data.timeStamp.ToBinary().ToString());
        Debug.Log("Saving Data - SERIALIZING DONE!");
    }
    public void DiamondAnimationOff()
    {
        diamondAnimation.SetActive(false);
    }
	
	public void CollectButton () {
        Utils.AddDiamonds(collectedCoins);
        diamondsCollectedText.GetComponent<Text>().text = Utils.GetDiamonds().ToString();
        diamondAnimation.SetActive(true);
        GameManager.Instance.PlayDiamondSound();
        // Invoke finds the method by its name string, so renaming DiamondAnimationOff breaks the
        // hide.
        Invoke("DiamondAnimationOff", 1f);
        TimeReward.SetActive(false);
	}

    public void CollectTen()
    {
        Debug.Log("Collect Ten");
        // Uses the TotalCoins key, defaulting to 0, separate from the diamonds kept through Utils.
        int TOTALMONEY = PlayerPrefs.GetInt("TotalCoins", 0);
        int FinalMoney = TOTALMONEY + 10;
        PlayerPrefs.SetInt("TotalCoins", FinalMoney);
    }
	// Update is called once per frame
	void Update () {
    }

   public void ButtonTime()
    {
        TimeReward.SetActive(false);
    }

    /// <summary>
    /// Counts seconds while running, carrying 60 seconds into a minute and 60 minutes into an hour.
    /// </summary>
    IEnumerator Time()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            sec++;
 
            if (sec == 60)
            {
                sec = 0;
                min++;
                if (min == 60)
                {
                    min = 0;
                    hour++;
                    if (hour == 24)
                    {
                        days++;
                    }
                }
            }
        }
    }
}

/*
 * Keeps the game's progress and tuning in PlayerPrefs under fixed string keys. Every setter and
 * add function writes one key and calls PlayerPrefs.Save right away, so an upgrade touching three
 * values saves three times. Getters return a default when the key is absent, so a fresh install
 * starts with speed 35, boost 41, mega 47, levels of 1 and counts of 0. The add functions read the
 * current value through the matching getter, add to it and write it back.
 */
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// These strings are the stored names; renaming one makes existing saves read as absent and
    /// fall back to the getter's default.
    /// </summary>
    private static readonly string PLAYER_PREFS_LEVEL = "LEVEL";
    private static readonly string PLAYER_PREFS_PLAYERSPEED = "PLAYERSPEED";
    private static readonly string PLAYER_PREFS_BOOSTSPEED = "BOOSTSPEED";
    private static readonly string PLAYER_PREFS_MEGABOOSTSPEED = "MEGABOOSTSPEED";
    private static readonly string PLAYER_PREFS_LIGHTNINGSPEED = "LIGHTNINGSPEED";
    private static readonly string PLAYER_PREFS_BOOSTUPGRADELEVEL = "BOOSTUPGRADELEVEL";
    private static readonly string PLAYER_PREFS_SPEEDUPGRADELEVEL = "SPEEDUPGRADELEVEL";
    private static readonly string PLAYER_PREFS_LIGHTNINGUPGRADELEVEL = "LIGHTNINGUPGRADELEVEL";
    private static readonly string PLAYER_PREFS_OFFLINEREWARDSLEVEL = "OFFLINEREWARDSLEVEL";
    private static readonly string PLAYER_PREFS_ENEMY1SPEED = "ENEMY1SPEED";
    private static readonly string PLAYER_PREFS_ENEMY1BOOSTSPEED = "ENEMY1BOOSTSPEED";
    private static readonly string PLAYER_PREFS_ENEMY2SPEED = "ENEMY2SPEED";
    private static readonly string PLAYER_PREFS_ENEMY2BOOSTSPEED = "ENEMY2BOOSTSPEED";
    private static readonly string PLAYER_PREFS_DIAMONDS = "DIAMONDS";
    private static readonly string PLAYER_PREFS_LAUNCHCOUNT = "LAUNCHCOUNT";
    private static readonly string PLAYER_PREFS_ENEMYBOOSTTIME = "ENEMYBOOSTTIME";
    private static readonly string PLAYER_PREFS_PLAYERBARSPEED = "PLAYERBARSPEED";
    private static readonly string PLAYER_PREFS_TOPSPEED = "TOPSPEED";
    private static readonly string PLAYER_PREFS_GAMECOUNT = "GAMECOUNT";
	
	// Add functions
	
	public static void AddGameCount(int add) {
		// On a fresh save GetGameCount gives 0, so AddGameCount(1) stores 1, the value that
		// PlayerController and RPB test for.
		var count = Utils.GetGameCount() + add;
        PlayerPrefs.SetInt(PLAYER_PREFS_GAMECOUNT, count);
        PlayerPrefs.Save();
    }
	
	public static void AddLaunchCount(int add) {
		// Same read-add-write as AddGameCount; a negative add lowers the count.
		var count = Utils.GetLaunchCount() + add;
        PlayerPrefs.SetInt(PLAYER_PREFS_LAUNCHCOUNT, count);
        PlayerPrefs.Save();
    }
	
	public static void AddDiamonds(int add) {
		var count = Utils.GetDiamonds() + add;
        PlayerPrefs.SetInt(PLAYER_PREFS_DIAMONDS, count);
        PlayerPrefs.Save();
    }
	/// <summary>
	/// Subtracts with no lower bound, so spending 30 with 20 stored saves -10.
	/// </summary>
	public static void SpendDiamonds(int spend) {
        var count = Utils.GetDiamonds() - spend;
        PlayerPrefs.SetInt(PLAYER_PREFS_DIAMONDS, count);
        PlayerPrefs.Save();
    }

    // Setters
    public static void SetSpeed(float value)
    {
        // Floats go through SetFloat and ints through SetInt; the getter for a key must use the
        // same type to read the value back.
        PlayerPrefs.SetFloat(PLAYER_PREFS_PLAYERSPEED, value);
        PlayerPrefs.Save();
    }
    public static void SetBoostSpeed(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_BOOSTSPEED, value);
        PlayerPrefs.Save();
    }

    public static void SetMegaBoostSpeed(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_MEGABOOSTSPEED, value);
        PlayerPrefs.Save();
    }

    public static void SetLightningSpeed(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_LIGHTNINGSPEED, value);
        PlayerPrefs.Save();
    }
    public static void SetLevel(int value)
    {
        PlayerPrefs.SetInt(PLAYER_PREFS_LEVEL, value);
        PlayerPrefs.Save();
    }
    public static void SetBoostUpgradeLevel(int value)
    {
        PlayerPrefs.SetInt(PLAYER_PREFS_BOOSTUPGRADELEVEL, value);
        PlayerPrefs.Save();
    }

    public static void SetSpeedUpgradeLevel(int value)
    {
        PlayerPrefs.SetInt(PLAYER_PREFS_SPEEDUPGRADELEVEL, value);
        PlayerPrefs.Save();
    }

    public static void SetLightningUpgradeLevel(int value)
    {
        PlayerPrefs.SetInt(PLAYER_PREFS_LIGHTNINGUPGRADELEVEL, value);
        PlayerPrefs.Save();
    }

    public static void SetOfflineRewardsLevel(int value)
    {
        PlayerPrefs.SetInt(PLAYER_PREFS_OFFLINEREWARDSLEVEL, value);
        PlayerPrefs.Save();
    }

    public static void SetEnemy1Speed(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_ENEMY1SPEED, value);
        PlayerPrefs.Save();
    }
    public static void SetEnemy1BoostSpeed(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_ENEMY1BOOSTSPEED, value);
        PlayerPrefs.Save();
    }
    public static void SetEnemy2Speed(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_ENEMY2SPEED, value);
        PlayerPrefs.Save();
    }
    public static void SetEnemy2BoostSpeed(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_ENEMY2BOOSTSPEED, value);
        PlayerPrefs.Save();
    }

    public static void SetEnemyBoostTime(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_ENEMYBOOSTTIME, value);
        PlayerPrefs.Save();
    }

    public static void SetPlayerBarSpeed(float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_PLAYERBARSPEED, value);
        PlayerPrefs.Save();
    }
    public static void SetTopSpeed(int value)
    {
        // Stored as an int, matching the truncated top speed PlayerController keeps.
        PlayerPrefs.SetInt(PLAYER_PREFS_TOPSPEED, value);
        PlayerPrefs.Save();
    }

    // Getters
    public static int GetDiamonds()
    {
        // No default is passed, so a missing key reads as PlayerPrefs' own 0.
        return PlayerPrefs.GetInt(PLAYER_PREFS_DIAMONDS);
    }

    public static float GetSpeed()
    {
        // 35 is the base force on a fresh save; PlayerController multiplies it by the 41 or 47
        // returned by the next two getters.
        return PlayerPrefs.GetFloat(PLAYER_PREFS_PLAYERSPEED,35f);
    }

    public static float GetBoostSpeed()
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_BOOSTSPEED,41f);
    }

    public static float GetMegaBoostSpeed()
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_MEGABOOSTSPEED,47f);
    }

    public static float GetLightningSpeed()
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_LIGHTNINGSPEED,1.25f);
    }

    public static int GetLevel()
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_LEVEL,1);
    }
    public static int GetBoostUpgradeLevel()
    {
        // Levels default to 1, not 0, so the first upgrade moves the shown level to 2.
        return PlayerPrefs.GetInt(PLAYER_PREFS_BOOSTUPGRADELEVEL,1);
    }
    public static int GetSpeedUpgradeLevel()
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_SPEEDUPGRADELEVEL,1);
    }

    public static int GetLightningUpgradeLevel()
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_LIGHTNINGUPGRADELEVEL,1);
    }

    public static int GetOfflineRewardsLevel()
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_OFFLINEREWARDSLEVEL,1);
    }

    public static float GetEnemy1Speed()
    {
        // Both enemies default to the same base of 33.5 and boost of 43.
        return PlayerPrefs.GetFloat(PLAYER_PREFS_ENEMY1SPEED,33.5f);
    }
    public static float GetEnemy1BoostSpeed()
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_ENEMY1BOOSTSPEED,43f);
    }

    public static float GetEnemy2Speed()
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_ENEMY2SPEED,33.5f);
    }

    public static float GetEnemy2BoostSpeed()
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_ENEMY2BOOSTSPEED,43f);
    }

    public static float GetEnemyBoostTime()
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_ENEMYBOOSTTIME,2.2f);
    }

    public static float GetPlayerBarSpeed()
    {
        // 60 is the bar rate before RPB.RaiseSpeed; RPB takes it only when its SetPlayerBarSpeed
        // is called.
        return PlayerPrefs.GetFloat(PLAYER_PREFS_PLAYERBARSPEED,60f);
    }

    public static int GetLaunchCount()
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_LAUNCHCOUNT,0);
    }

    public static int GetTopSpeed()
    {
        // A fresh save has a top speed of 0, so the first speed measured in a run already beats
        // it.
        return PlayerPrefs.GetInt(PLAYER_PREFS_TOPSPEED,0);
    }
    public static int GetGameCount()
    {
        // 0 means no game has been counted yet; PlayerController and RPB act differently only when
        // it is exactly 1.
        return PlayerPrefs.GetInt(PLAYER_PREFS_GAMECOUNT,0);
    }
}

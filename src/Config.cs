/*
 * Global static configuration, copied field by field from a ConfigData object by Init, plus the
 * device's unique identifier. Until Init runs, every field holds its default (null, zero or the
 * first enum value), so anything reading these fields depends on Init having been called first.
 */
using UnityEngine;

public class Config
{
    public static LaunchMode      launchMode;
    public static TestLevelData   testLevelData;
    public static SettingsData    settingsData;
    public static string          deviceID;
    public static string          adSystemAppKey;
    public static string          catalogVersion;
    public static string          publisherDataVersion;
    public static int             maxLeaderboardScores;
    public static string          playerDefaultName;

    //--------------------------------------
    // INITIALIZE
    //--------------------------------------   

    public static void Init(ConfigData configData)
    {
        launchMode = configData.launchMode;
        testLevelData = configData.testLevelData;
        settingsData = configData.settingsData;

        // The only value not taken from ConfigData. It is read from Unity's SystemInfo on each
        // Init call.
        deviceID = SystemInfo.deviceUniqueIdentifier;
        adSystemAppKey = configData.adSystemAppKey;

        catalogVersion = configData.catalogVersion;
        publisherDataVersion = configData.publisherDataVersion;

        maxLeaderboardScores = configData.maxLeaderboardScores;

        playerDefaultName = configData.playerDefaultName;
    }
}

using System;

/// <summary>
/// The game's settings asset; Config.Init copies it into static fields.
/// </summary>
[Serializable]
public class ConfigData
{
    public LaunchMode launchMode;
    public TestLevelData testLevelData = new TestLevelData();
    public SettingsData settingsData = new SettingsData();
    public string adSystemAppKey;
    public string catalogVersion;
    public string publisherDataVersion;
    public int maxLeaderboardScores;
    public string playerDefaultName;
}

/// <summary>
/// The race that LaunchMode.Test goes straight into.
/// </summary>
[Serializable]
public class TestLevelData
{
    public RaceType raceType;
    public VehicleType vehicleType;
}

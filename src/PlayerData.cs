/*
 * Serializable player flags for privacy acceptance and ad removal, plus analytics and settings
 * records created with their defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerData
{
	public const string HAS_ACCEPTED_PRIVACY = "HasAcceptedPrivacy";
    public const string NO_ADS_KEY = "NoAds";
	public const string ANALYTICS_DATA_KEY = "AnalyticsData";
	public const string SETTINGS_DATA_KEY = "SettingsData";
	public bool hasAcceptedPrivacy;
    public bool noAds;
    public AnalyticsData analyticsData = new AnalyticsData();
	public SettingsData settingsData = new SettingsData();
}

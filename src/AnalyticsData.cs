/*
 * Holds a serializable record of the player's session count and rate-us prompt state. Dates are
 * stored as strings from DateTime.Now.ToString(), and the getters turn them back into DateTime
 * values.
 */
using System;
using UnityEngine;

[Serializable]
public class AnalyticsData
{
    public const string CREATED_AT = "CreatedAt";
    public const string TOTAL_PLAYS_KEY = "TotalPlays";
    public const string HAS_RATED_US_KEY = "HasRatedUs";
    public const string HAS_MAILED_US_KEY = "HasMailedUs";
    public string createdAt = DateTime.Now.ToString();
    public int totalSessions;
    public bool hasRatedUs;
    public bool hasMailedUs;
    public int lastRateUsReminderTotalSessions;
    public string lastRateUsReminderDate = DateTime.Now.ToString();

    public AnalyticsData()
    { }

    public DateTime CreatedAt
    {
        // DateTime.Parse uses the current culture and throws FormatException if the stored text is
        // not a readable date.
        get { return DateTime.Parse(this.createdAt); }
    }

    public bool IsRateUsSession
    {
        // True on every third session count while not yet rated. Totals 0, 3 and 6 qualify; 4 does
        // not.
        get { return (!this.hasRatedUs && this.totalSessions % 3 == 0); }
    }

    public DateTime LastRateUsReminderDate
    {
        get { return DateTime.Parse(this.lastRateUsReminderDate); }
    }
}

/*
 * A two-step rating prompt made of a like panel and a why panel. Init wires the no path: like-no
 * switches to the why panel, and why-no hides everything. Init with data wires the yes buttons to
 * open the store or mail link, set a flag in playerData and save it. ShouldShow combines a day
 * interval, a session rule and a one-time event flag that Show clears.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RateUsPanelData
{
    public int initialSession;

    public int remindSessions;

    public int remindDays;
}

public class RateUsPanelController : BaseMonoBehaviour
{
    #region Inspector Variables

    [Header("LikePanel")]

    [SerializeField] BaseMonoBehaviour likePanel;

    [SerializeField] Button likeYesButton;

    [SerializeField] Button likeNoButton;

    [Header("WhyPanel")]

    [SerializeField] BaseMonoBehaviour whyPanel;

    [SerializeField] Button whyYesButton;

    [SerializeField] Button whyNoButton;

    #endregion

    #region Member Variables

    public bool hasBeenShown;

    RateUsPanelData rateUsPanelData;

    bool eventPrompt;

    #endregion

    #region Methos

    public bool HasEventPrompt { get { return eventPrompt; } }

    public override void Init()
    {
        likeNoButton.onClick.AddListener(() =>
        {
            whyPanel.Show();
            likePanel.Hide();
        });

        whyNoButton.onClick.AddListener(Hide);

        // Starts hidden so that neither sub-panel shows before Show is called.
        Hide();
    }

    public void Init(PublisherData publisherData, PlayerData playerData)
    {
        rateUsPanelData = publisherData.rateUsPanelData;

        likeYesButton.onClick.AddListener(() =>
        {
            Application.OpenURL(publisherData.googlePlayURL);

            playerData.analyticsData.hasRatedUs = true;
            PlayerDataService.SetPlayerData(playerData);

            Hide();
        });

        whyYesButton.onClick.AddListener(() =>
        {
            Application.OpenURL(publisherData.mailUsURL);

            playerData.analyticsData.hasMailedUs = true;
            PlayerDataService.SetPlayerData(playerData);

            Hide();
        });
    }

    public override void Show()
    {
        base.Show();

        // Clearing the flag here means an event request only counts for one showing.
        eventPrompt = false;
        hasBeenShown = true;

        likePanel.Show();
        whyPanel.Hide();
    }

    public override void Hide()
    {
        base.Hide();

        likePanel.Hide();
        whyPanel.Hide();
    }

    public bool ShouldShow(AnalyticsData analyticsData)
    {
        return IsDayToShow(analyticsData) || IsSessionToShow(analyticsData) || eventPrompt;
    }

    public void SetEventPrompt()
    {
        eventPrompt = true;
    }

    public bool IsDayToShow(AnalyticsData analyticsData)
    {
        // A reminder date equal to the creation date is read as no reminder recorded yet, which
        // keeps the day rule off.
        if (analyticsData.LastRateUsReminderDate == analyticsData.CreatedAt) return false;

        // With remindDays 3 and the last reminder 3.5 days ago, 3.5 is at least 3, so the panel
        // shows.
        if ((System.DateTime.Now - analyticsData.LastRateUsReminderDate).TotalDays >= rateUsPanelData.remindDays) return true;

        return false;
    }

    public bool IsSessionToShow(AnalyticsData analyticsData)
    {
        if (analyticsData.totalSessions < rateUsPanelData.initialSession) return false;

        // The initial session itself always qualifies. After that, remindSessions must pass since
        // the last reminder: with initialSession 3, remindSessions 5 and a last reminder at
        // session 3, it shows again at session 8.
        if (analyticsData.totalSessions == rateUsPanelData.initialSession) return true;

        if (analyticsData.totalSessions - analyticsData.lastRateUsReminderTotalSessions >= rateUsPanelData.remindSessions) return true;

        return false;
    }

    #endregion
}

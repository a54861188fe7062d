/*
 * Runs the track selection screen for one difficulty: a carousel of track images and weekly and
 * daily leaderboards that load on demand. Show stores the race type, user and rules and resets the
 * carousel to the first track. It then marks both leaderboards stale and opens the weekly tab,
 * which fetches it. Each tab fetches from LeaderboardsService only when its panel is empty or
 * stale, and otherwise re-displays what it holds. The free-coins, return and settings clicks go
 * out as static events.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TrackSelectionScreenController : BaseMonoBehaviour
{
    public delegate void FreeCoinsButtonClickEventHandler();
    public static event FreeCoinsButtonClickEventHandler FreeCoinsButtonClickEvent =
        () => { };

    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent =
        () => { };

    public delegate void SettingsButtonClickEventHandler();
    public static event SettingsButtonClickEventHandler SettingsButtonClickEvent =
        () => { };

    [SerializeField] Image[] easyTracksImages;
    [SerializeField] Image[] mediumTracksImages;
    [SerializeField] Image[] difficultTracksImages;
    [SerializeField] GameObject easyTracksTitle;
    [SerializeField] GameObject mediumTracksTitle;
    [SerializeField] GameObject difficultTracksTitle;
    [SerializeField] LeaderboardPanelController weeklyPanelController;
    [SerializeField] LeaderboardPanelController dailyPanelController;
    [SerializeField] TrackPanelController trackPanelController;
    [SerializeField] Button leftButton;
    [SerializeField] Button rightButton;
    [SerializeField] Button freeCoinsButton;
    [SerializeField] Button returnButton;
    [SerializeField] Button settingsButton;
    [SerializeField] Button weeklyButton;
    [SerializeField] Button dailyButton;
    [SerializeField] GameObject LoadingPanel;

    int currentTrackIndex;
    /// <summary>
    /// Picks the image array that matches the current raceType; the carousel index always refers to
    /// this array. An undefined race type is logged and gives null.
    /// </summary>
    public Image[] CurrentTrackImages
    {
        get
        {
            switch (raceType)
            {
                case RaceType.Easy:
                    return easyTracksImages;
                case RaceType.Medium:
                    return mediumTracksImages;
                case RaceType.Difficult:
                    return difficultTracksImages;
                default:
                    Debug.Log($"That RaceType is not defined in track controller ({raceType})");
                    return null;
            }
        }
    }

    RaceType raceType;

    /// <summary>
    /// The colours below set the inactive and active leaderboard tab states.
    /// </summary>
    [SerializeField] const int buttonColorChangerValue = 155;
    Color originalButtonColor = Color.white;
    Color darkerButtonColor = Color.gray;

    RulesData rulesData;
    /// <summary>
    /// These flags force a fresh fetch on a tab's next open even when its panel already shows
    /// scores.
    /// </summary>
    bool forceDailyLeaderboardUpdate = false;
    bool forceWeeklyLeaderboardUpdate = false;
    User user;

    public override void Init()
    {
        base.Init();

        trackPanelController.Init();
        InitNavigationButtons();
        freeCoinsButton.onClick.AddListener(() => { FreeCoinsButtonClickEvent.Invoke(); });
        returnButton.onClick.AddListener(() => { ReturnButtonClickEvent.Invoke(); });
        settingsButton.onClick.AddListener(() => { SettingsButtonClickEvent.Invoke(); });
        weeklyButton.onClick.AddListener(() => { OnWeeklyButtonClickEvent(); });
        dailyButton.onClick.AddListener(() => { OnDailyButtonClickEvent(); });
    }

    public void Show(RaceType raceType, User user, RulesData rulesData)
    {
        base.Show();

        this.raceType = raceType;
        this.user = user;
        this.rulesData = rulesData;
        // Each Show starts the carousel at the first track.
        currentTrackIndex = 0;
        // HideNavigationButtons also hides the return button, so it has to be turned back on here.
        returnButton.gameObject.SetActive(true);

        weeklyPanelController.HideTopScores();
        dailyPanelController.HideTopScores();
        // Both flags are set so that each tab refetches on its first open after this Show, even if
        // it still holds scores from before. The weekly tab fetches at once, and the daily tab
        // waits until it is clicked.
        forceDailyLeaderboardUpdate = true;
        forceWeeklyLeaderboardUpdate = true;
        OnWeeklyButtonClickEvent();

        switch (this.raceType)
        {
            case RaceType.Easy:
                easyTracksTitle.SetActive(true);
                mediumTracksTitle.SetActive(false);
                difficultTracksTitle.SetActive(false);
                break;
            case RaceType.Medium:
                easyTracksTitle.SetActive(false);
                mediumTracksTitle.SetActive(true);
                difficultTracksTitle.SetActive(false);
                break;
            case RaceType.Difficult:
                easyTracksTitle.SetActive(false);
                mediumTracksTitle.SetActive(false);
                difficultTracksTitle.SetActive(true);
                break;
            default:
                break;
        }

        // The track panel and arrows only appear when the difficulty has at least one track image.
        if (CurrentTrackImages.Any())
        {
            ShowTrackPanel();
        }
        else
        {
            Debug.Log($"No track found for that difficulty ({this.raceType})");
        }
    }

    public void ShowWeekly(LeaderboardData leaderboardData, Leaderboard leaderboard)
    {
        // Hides the loading overlay when the leaderboard arrives; a failed fetch hides it in the
        // Catch handler instead.
        LoadingPanel.SetActive(false);
        weeklyPanelController.ShowTopScores(leaderboardData, leaderboard.scores, user);
    }

    public void ShowDaily(LeaderboardData leaderboardData, Leaderboard leaderboard)
    {
        LoadingPanel.SetActive(false);
        dailyPanelController.ShowTopScores(leaderboardData, leaderboard.scores, user);
    }

    public override void Hide()
    {
        // Hides the track panel and arrows (and the return button) before hiding the screen
        // itself.
        trackPanelController.Hide();
        HideNavigationButtons();
        base.Hide();
    }

    public void OnWeeklyButtonClickEvent()
    {
        if (weeklyPanelController.IsEmpty || forceWeeklyLeaderboardUpdate)
        {
            weeklyPanelController.HideTopScores();
            // Cleared before the request completes; a failed fetch sets it again, so the next
            // click retries.
            forceWeeklyLeaderboardUpdate = false;
            LoadingPanel.SetActive(true);
            // The leaderboard name is the race type's enum name followed by the statistic's, so
            // Easy with Weekly asks for "EasyWeekly". The same key picks the matching
            // LeaderboardData from rulesData.
            LeaderboardsService.GetLeaderboard(raceType.ToString() + StatisticType.Weekly.ToString()).Then(leaderboard =>
            {
                ShowWeekly(rulesData.GetLeaderboardData(raceType.ToString() + StatisticType.Weekly.ToString()), leaderboard);
            }).Catch(ex =>
            {
                Debug.LogException(ex);
                LoadingPanel.SetActive(false);
                forceWeeklyLeaderboardUpdate = true;
            });
        }
        else
        {
            // A cached and not-stale panel just shows its stored scores again without a request.
            weeklyPanelController.ShowTopScores();
        }

        // The tab switch happens at once while any fetch is still pending: the other tab is
        // hidden, this tab's button is lit and the other is dimmed.
        dailyPanelController.Hide();
        DarkenButton(dailyButton);
        LightenButton(weeklyButton);
        weeklyPanelController.Show();
    }

    public void OnDailyButtonClickEvent()
    {
        if (dailyPanelController.IsEmpty || forceDailyLeaderboardUpdate)
        {
            // Mirrors the weekly tab: the stale flag clears before the request and is set again on
            // failure, so the next click retries.
            dailyPanelController.HideTopScores();
            forceDailyLeaderboardUpdate = false;
            LoadingPanel.SetActive(true);
            LeaderboardsService.GetLeaderboard(raceType.ToString() + StatisticType.Daily.ToString()).Then(leaderboard =>
            {
                ShowDaily(rulesData.GetLeaderboardData(raceType.ToString() + StatisticType.Daily.ToString()), leaderboard);
            }).Catch(ex =>
            {
                Debug.LogException(ex);
                LoadingPanel.SetActive(false);
                forceDailyLeaderboardUpdate = true;
            });
        }
        else
        {
            dailyPanelController.ShowTopScores();
        }

        weeklyPanelController.Hide();
        DarkenButton(weeklyButton);
        LightenButton(dailyButton);
        dailyPanelController.Show();
    }

    public void OnLeftButtonClick()
    {
        // Moves back one and wraps to the last image from index 0: with 3 images, 0 goes to 2.
        currentTrackIndex = currentTrackIndex >= 1 ? currentTrackIndex - 1 : CurrentTrackImages.Length - 1;
        ShowTrackPanelController();
    }

    public void OnRightButtonClick()
    {
        // Moves forward one and wraps to the first image after the last: with 3 images, 2 goes to
        // 0.
        currentTrackIndex = currentTrackIndex < CurrentTrackImages.Length - 1 ? currentTrackIndex + 1 : 0;
        ShowTrackPanelController();
    }

    void InitNavigationButtons()
    {
        leftButton.onClick.AddListener(OnLeftButtonClick);
        rightButton.onClick.AddListener(OnRightButtonClick);
        // The arrows start hidden and only appear once Show finds tracks.
        HideNavigationButtons();
    }

    void ShowNavigationButtons()
    {
        // The arrows are shown only when there are at least two tracks; with one track they would
        // always land on the same image.
        leftButton.gameObject.SetActive(CurrentTrackImages.Length > 1);
        rightButton.gameObject.SetActive(CurrentTrackImages.Length > 1);
    }

    void HideNavigationButtons()
    {
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        returnButton.gameObject.SetActive(false);
    }

    void ShowTrackPanel()
    {
        ShowTrackPanelController();
        ShowNavigationButtons();
    }

    void ShowTrackPanelController()
    {
        // currentTrackIndex must stay within CurrentTrackImages; Show resets it to 0 and the arrow
        // handlers wrap it.
        Image trackImage = CurrentTrackImages[currentTrackIndex];
        trackPanelController.Show(currentTrackIndex, trackImage);
    }

    private void DarkenButton(Button button)
    {
        // The tab's background Image and the Text in its children both change colour, gray for
        // inactive and white for active.
        button.GetComponent<Image>().color = darkerButtonColor;
        button.GetComponentInChildren<Text>().color = darkerButtonColor;
    }

    private void LightenButton(Button button)
    {
        button.GetComponent<Image>().color = originalButtonColor;
        button.GetComponentInChildren<Text>().color = originalButtonColor;
    }
}

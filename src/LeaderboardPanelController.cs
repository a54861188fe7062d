using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard tab: a row per score with its position, display name and time. The player's
/// own row is marked.
/// </summary>
public class LeaderboardPanelController : BaseMonoBehaviour
{
    [Header("LeaderboardPanelController")]
    [SerializeField] Text scoreTextPrefab;
    [SerializeField] Transform scoresContent;

    List<Score> scores;
    User user;
    List<Text> scoreTexts = new List<Text>();

    public bool IsEmpty { get { return scores == null || scores.Count == 0; } }

    public void ShowTopScores(LeaderboardData leaderboardData, List<Score> scores, User user)
    {
        this.scores = scores;
        this.user = user;

        ShowTopScores();
    }

    /// <summary>
    /// Shows the last scores again.
    /// </summary>
    public void ShowTopScores()
    {
        HideTopScores();

        if (scores == null) return;

        foreach (var score in scores)
        {
            var scoreText = Instantiate(scoreTextPrefab, scoresContent);
            scoreText.gameObject.SetActive(true);
            // Positions start at 0, so the first row reads "1.".
            scoreText.text = (score.position + 1) + ". " + score.user.DisplayName + " " + score.value.ToString("f2");

            if (score.user.playFabID == user.playFabID) scoreText.text += " (you)";

            scoreTexts.Add(scoreText);
        }
    }

    public void HideTopScores()
    {
        scoreTexts.ForEach(scoreText => Destroy(scoreText.gameObject));
        scoreTexts.Clear();
    }
}

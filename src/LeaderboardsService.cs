/*
 * Fetches a PlayFab leaderboard for one statistic and converts each entry into a Score with the
 * player's profile attached, resolving an RSG promise with the list.
 */
using System;
using System.Collections.Generic;
using RSG;
using PlayFab;
using PlayFab.ClientModels;

public class LeaderboardsService {

    public LeaderboardsService() {

    }

    public static Promise<Leaderboard> GetLeaderboard(string statisticName) {
        var promise = new Promise<Leaderboard>();

        GetLeaderboardRequest request = new GetLeaderboardRequest() {
            StatisticName = statisticName,
            MaxResultsCount = Config.maxLeaderboardScores
        };

        // Asking for avatar URL, locations and display name makes PlayFab include those profile
        // fields with each entry. UserService reads them when building each score's user.
        request.ProfileConstraints = new PlayerProfileViewConstraints() {
            ShowAvatarUrl = true,
            ShowLocations = true,
            ShowDisplayName = true,
        };

        PlayFabClientAPI.GetLeaderboard(request, (PlayFab.ClientModels.GetLeaderboardResult result) => {
            Leaderboard leaderboard = new Leaderboard();
            try {
                leaderboard.scores = LeaderboardFromPlayFabLeaderboardEntries(result.Leaderboard);
                promise.Resolve(leaderboard);
            } catch (Exception e) {
                promise.Reject(e);
            }
        }, (PlayFabError error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static List<Score> LeaderboardFromPlayFabLeaderboardEntries(List<PlayerLeaderboardEntry> leaderboardEntries) {

        List<Score> scores = new List<Score>();

        leaderboardEntries.ForEach((entry) => {
            // The stored stat is negated and divided by 100 to get the score, so a StatValue of
            // -1234 becomes 12.34 and a StatValue of 500 becomes -5.
            Score score = new Score(entry.Position, entry.StatValue / -100f);
            score.user = UserService.UserDataFromScorePlayFabUserData(entry);
            scores.Add(score);
        });

        return scores;
    }
}

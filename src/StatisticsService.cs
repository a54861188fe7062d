/*
 * Converts player statistics between the local form and PlayFab's, and sends one statistic update
 * at a time. The two conversions are inverses: values are sent negated and scaled by 100, and they
 * come back divided by -100.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;

public class StatisticsService {
    private const string UPDATE_STATISTIC_ERROR_MESSAGE = "There's been and error updating a player's statistic!";
    
    public static Promise UpdateStatistic(Statistic statistic) {
        var promise = new Promise();

        var updatePlayerStatisticsRequest = new UpdatePlayerStatisticsRequest();
        updatePlayerStatisticsRequest.Statistics = new List<StatisticUpdate>(){
            new StatisticUpdate(){
                StatisticName = statistic.name,
                Value = statistic.value*-100f
            }
        };
        
        PlayFabClientAPI.UpdatePlayerStatistics(updatePlayerStatisticsRequest, OnSuccess, OnError);

        void OnSuccess(UpdatePlayerStatisticsResult result) {
            // A null result counts as failure even when PlayFab calls the success path.
            if (result != null) {
                promise.Resolve();
            }
            else {
                promise.Reject(new Exception(UPDATE_STATISTIC_ERROR_MESSAGE));
            }
        }

        void OnError(PlayFabError error) {
            promise.Reject(new Exception(error.ErrorMessage));
        }

        return promise;
    }

    public static List<Statistic> StatisticsFromPlayFabStatisticValueList(List<StatisticValue> statisticValues) {
        var statistics = new List<Statistic>();
        statisticValues.ForEach(statistic => {
            statistics.Add(new Statistic(statistic.StatisticName, statistic.Value / -100.0f));
        });
        return statistics;
    }
}

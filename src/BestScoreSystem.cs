/*
 * Decides whether a run's value beats the player's stored record and, if so, records it on the
 * local player and on the server. CanApply is meant to gate Apply, since Apply itself does no
 * comparison and always writes the new value.
 */
using RSG;
using UnityEngine;

public class BestScoreSystem {

    public static bool CanApply(Player player, string statisticName, float lastTimeValue) {
        
        var statistic = player.GetStatistic(statisticName);

        if (statistic != null)
        {
            Debug.Log(statistic + " statisticName fue: " + statisticName +" con record " + statistic.value + " y la marca de ahora es " + lastTimeValue);
        }
        else
        {
            Debug.Log("statistic is null with the name " + statisticName);
        }
        
        // A missing statistic means there is no record yet, so the first value always qualifies;
        // otherwise the statistic's IsLowestValue decides.
        return statistic == null || statistic.IsLowestValue(lastTimeValue);
    }

    public static Promise Apply(Player player, string statisticName, float lastTimeValue) {
        
        var promise = new Promise();

        var updatedStatistic = new Statistic(statisticName, lastTimeValue);

        player.SetStatistic(updatedStatistic);

        StatisticsService.UpdateStatistic(updatedStatistic)
                         .Then(promise.Resolve)
                         .Catch(promise.Reject);

        return promise;
    }
    
}

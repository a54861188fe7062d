/*
 * Checks the pure rule methods: when a time counts as a best score, how leaderboard and statistic
 * values are turned back into seconds, when a vehicle can be bought, and how a user's shown name
 * is derived. Each test builds its inputs directly, with no game run.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using Xunit;

/// <summary>
/// The rules the race results, the leaderboards and the vehicle shop rest on.
/// </summary>
public class RulesTests
{
    [Fact]
    public void OnlyAFasterTimeIsABestScoreAndAnUnsetOneTakesAny()
    {
        var player = new Player();
        Assert.True(BestScoreSystem.CanApply(player, "EasyDaily", 42.5f));

        // Setting a statistic gives the player a stored time to compare against, so lower times
        // pass and higher ones fail. A statistic with another name is still unset.
        player.SetStatistic(new Statistic("EasyDaily", 30f));
        Assert.True(BestScoreSystem.CanApply(player, "EasyDaily", 29.99f));
        Assert.False(BestScoreSystem.CanApply(player, "EasyDaily", 30.01f));
        Assert.True(BestScoreSystem.CanApply(player, "EasyWeekly", 99f));

        // A stored 0 counts as unset, and setting the same name again replaces the entry instead
        // of adding one.
        player.SetStatistic(new Statistic("EasyDaily", 0f));
        Assert.True(BestScoreSystem.CanApply(player, "EasyDaily", 99f));
        Assert.Single(player.statistics);
    }

    [Fact]
    public void TimesTravelAsNegatedHundredthsSoTheFastestRanksFirst()
    {
        var scores = LeaderboardsService.LeaderboardFromPlayFabLeaderboardEntries(new List<PlayerLeaderboardEntry>
        {
            new PlayerLeaderboardEntry { Position = 0, StatValue = -1234, PlayFabId = "P1", DisplayName = "Ann Lee", Profile = new PlayerProfileModel() },
            new PlayerLeaderboardEntry { Position = 1, StatValue = -2050, PlayFabId = "P2", DisplayName = "Bo", Profile = new PlayerProfileModel() },
        });
        // -1234 hundredths reads as 12.34 s, and the shown name is the first word of the display
        // name.
        Assert.Equal(12.34f, scores[0].value, 3);
        Assert.Equal(20.5f, scores[1].value, 3);
        Assert.Equal("Ann", scores[0].user.DisplayName);

        var statistics = StatisticsService.StatisticsFromPlayFabStatisticValueList(new List<StatisticValue> { new StatisticValue { StatisticName = "EasyDaily", Value = -1234 } });
        Assert.Equal(12.34f, statistics[0].value, 3);
    }

    [Fact]
    public void AVehicleCanBeBoughtOnlyWithEnoughCoinsAndWhenNotOwned()
    {
        var bull = new CatalogItem(ItemType.Vehicle, "Bull", "Bull", "") { price = new Currency(CurrencyCode.CO, 500) };
        var inventory = new Inventory();

        // Coins equal to the price are enough; one coin short is not.
        Assert.True(VehiclePurchasingSystem.CanApply(new Currency(CurrencyCode.CO, 500), bull, inventory));
        Assert.False(VehiclePurchasingSystem.CanApply(new Currency(CurrencyCode.CO, 499), bull, inventory));

        inventory.vehicles.Add(new Item("Bull", "I1", ItemType.Vehicle, "Bull", 1));
        // Owning the vehicle blocks the purchase whatever the coins.
        Assert.False(VehiclePurchasingSystem.CanApply(new Currency(CurrencyCode.CO, 9999), bull, inventory));
    }

    [Fact]
    public void TheShownNameIsTheFirstWordOrTheIdsStartWithoutAName()
    {
        Assert.Equal("Sam", new User("P1", "Sam Rivera").DisplayName);
        Assert.Equal("Racer", new User("P1", "Racer").DisplayName);
        // With no name, the first five characters of the id are shown.
        Assert.Equal("8F2A4", new User("8F2A4C1D", null).DisplayName);
    }
}

/*
 * Checks the mapping between PlayFab client models and the game's catalog, inventory and player
 * data. The catalog is sorted by item class with CO prices and bundled coins. The inventory keeps
 * remaining uses. Player data is sent as text and read back. The CatalogItem helper builds a
 * PlayFab item whose display name is its id, with a CO price and a bundle of CO coins.
 */
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using Xunit;

/// <summary>
/// The rules that map the server's catalog, inventory and player data to the game's and back.
/// </summary>
public class ServiceMappingTests
{
    static PlayFab.ClientModels.CatalogItem CatalogItem(string id, string itemClass, uint price, uint coins = 0)
    {
        return new PlayFab.ClientModels.CatalogItem
        {
            ItemId = id,
            ItemClass = itemClass,
            DisplayName = id,
            VirtualCurrencyPrices = new Dictionary<string, uint> { { "CO", price } },
            Bundle = new CatalogItemBundleInfo { BundledVirtualCurrencies = new Dictionary<string, uint> { { "CO", coins } } }
        };
    }

    [Fact]
    public void CatalogSortsItemsByClassWithPricesAndBundledCoinsAndSkipsUnclassedItems()
    {
        // Five items go in: one for each of four classes and one with an empty class.
        var catalog = CatalogService.CatalogFromPlayFabCatalog(new List<PlayFab.ClientModels.CatalogItem>
        {
            CatalogItem("Bull", "Vehicle", 500),
            CatalogItem("RaceWinEasy", "Prize", 0, 100),
            CatalogItem("CoinPackSmall", "IAPItem", 0, 1000),
            CatalogItem("Arena", "GameMode", 0),
            CatalogItem("Loose", "", 7),
        });

        Assert.Equal(500, catalog.GetVehicleByType(VehicleType.Bull).price.value);
        Assert.Equal(100, catalog.GetPrizeByID("RaceWinEasy").bundledCoins);
        Assert.Equal(1000, catalog.GetIAPItemByID("CoinPackSmall").bundledCoins);
        Assert.Equal("Arena", Assert.Single(catalog.gameModes).id);
        // Four of the five items are kept, so the empty-class item is dropped.
        Assert.Equal(4, catalog.vehicles.Count + catalog.prizes.Count + catalog.gameModes.Count + catalog.iapItems.Count);
        // A null class is skipped too, leaving the catalog empty.
        Assert.True(CatalogService.CatalogFromPlayFabCatalog(new List<PlayFab.ClientModels.CatalogItem> { CatalogItem("Loose", null, 1) }).IsEmpty);
    }

    [Fact]
    public void CatalogPricesOnlyCountCoins()
    {
        // One item has no price table at all, and the other is priced only in a currency other
        // than CO.
        var noPrices = CatalogItem("CoinPackLarge", "IAPItem", 0, 12000);
        noPrices.VirtualCurrencyPrices = null;
        var realMoney = CatalogItem("Tiger", "Vehicle", 0);
        realMoney.VirtualCurrencyPrices = new Dictionary<string, uint> { { "RM", 199 } };

        // An IAP item keeps the CO 0 price it is made with; a price in another currency reads as CO 0.
        Assert.Equal(0, CatalogService.CatalogItemFromPlayFabCatalogItem(noPrices).price.value);
        var tiger = CatalogService.CatalogItemFromPlayFabCatalogItem(realMoney);
        Assert.Equal(CurrencyCode.CO, tiger.price.code);
        Assert.Equal(0, tiger.price.value);
    }

    [Fact]
    public void InventoryKeepsVehiclesPrizesAndGameModesWithTheirRemainingUses()
    {
        var inventory = InventoryService.InventoryFromPlayFabInventory(new List<ItemInstance>
        {
            new ItemInstance { ItemId = "Travis", ItemInstanceId = "I1", ItemClass = "Vehicle" },
            new ItemInstance { ItemId = "RaceWinEasy", ItemInstanceId = "I2", ItemClass = "Prize", RemainingUses = 3 },
            new ItemInstance { ItemId = "Arena", ItemInstanceId = "I3", ItemClass = "GameMode" },
            new ItemInstance { ItemId = "CoinPackSmall", ItemInstanceId = "I4", ItemClass = "IAPItem", RemainingUses = 1 },
            new ItemInstance { ItemId = "Loose", ItemInstanceId = "I5" },
        });

        // A vehicle with no remaining uses still counts as one.
        Assert.Equal(1, inventory.GetVehicleByType(VehicleType.Travis).amount);
        var prize = inventory.GetPrizeById("RaceWinEasy");
        // A prize's amount comes from its remaining uses, and its instance id is kept.
        Assert.Equal(3, prize.amount);
        Assert.Equal("I2", prize.instanceID);
        Assert.Single(inventory.gameModes);
        // Only three items land in these three lists, so neither the IAP item nor the classless
        // one is among them.
        Assert.Equal(3, inventory.vehicles.Count + inventory.prizes.Count + inventory.gameModes.Count);
        // An item class the game has no type for throws instead of being skipped.
        Assert.Throws<System.ArgumentException>(() => InventoryService.ItemFromPlayFabItem(new ItemInstance { ItemId = "X", ItemClass = "Weapon" }));
    }

    [Fact]
    public void PlayerDataGoesToTheServerAsTextAndComesBack()
    {
        var playerData = new PlayerData { noAds = true };
        playerData.analyticsData.totalSessions = 4;
        playerData.settingsData.musicMode = AudioMode.Off;
        playerData.settingsData.inputMode = InputMode.Tilt;

        // Booleans go out as the text "True" or "False", and privacy acceptance is sent even
        // though the test never sets it.
        var sent = PlayerDataService.PlayerDataToPlayFabPlayerData(playerData);
        Assert.Equal("False", sent[PlayerData.HAS_ACCEPTED_PRIVACY]);
        Assert.Equal("True", sent[PlayerData.NO_ADS_KEY]);

        // Each sent string is wrapped as a record value, just as the server returns it, to check
        // the round trip.
        var read = PlayerDataService.PlayerDataFromPlayFabPlayerData(sent.ToDictionary(pair => pair.Key, pair => new UserDataRecord { Value = pair.Value }));
        Assert.True(read.noAds);
        Assert.Equal(4, read.analyticsData.totalSessions);
        Assert.Equal(AudioMode.Off, read.settingsData.musicMode);
        Assert.Equal(InputMode.Tilt, read.settingsData.inputMode);

        // Keys the server doesn't hold leave the defaults.
        var empty = PlayerDataService.PlayerDataFromPlayFabPlayerData(new Dictionary<string, UserDataRecord>());
        Assert.False(empty.noAds);
        Assert.Equal(0, empty.analyticsData.totalSessions);
    }
}

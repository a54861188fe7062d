// Stand-in for the game server's client SDK models (PlayFab.ClientModels): the requests, results and
// models the game's services use, with only the members they set or read, plus what the stand-in
// server (PlayFabClientAPI.cs) needs.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class EmptyResult
    {
    }

    // ---- Login and account ----

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetUserData;
        public bool GetUserInventory;
        public bool GetUserVirtualCurrency;
        public bool GetPlayerStatistics;
        public bool GetUserAccountInfo;
        public bool GetPlayerProfile;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public Dictionary<string, UserDataRecord> UserData;
        public List<ItemInstance> UserInventory;
        public Dictionary<string, int> UserVirtualCurrency;
        public List<StatisticValue> PlayerStatistics;
        public UserAccountInfo AccountInfo;
        public PlayerProfileModel PlayerProfile;
    }

    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public bool NewlyCreated;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
        public bool? ForceLink;
    }

    public class LinkFacebookAccountResult
    {
    }

    public class GetPlayerCombinedInfoRequest
    {
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class GetPlayerCombinedInfoResult
    {
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetAccountInfoRequest
    {
        public string PlayFabId;
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
        public UserTitleInfo TitleInfo;
        public UserFacebookInfo FacebookInfo;
    }

    public class UserTitleInfo
    {
        public string DisplayName;
        public string AvatarUrl;
    }

    public class UserFacebookInfo
    {
        public string FacebookId;
        public string FullName;
    }

    public class PlayerProfileModel
    {
        public string DisplayName;
        public string AvatarUrl;
        public List<LocationModel> Locations;
    }

    public class LocationModel
    {
        public string City;
        public string CountryCode;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
    }

    public class UpdateAvatarUrlRequest
    {
        public string ImageUrl;
    }

    // ---- User data ----

    public class GetUserDataRequest
    {
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }

    // ---- Title data and catalog ----

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class GetCatalogItemsRequest
    {
        public string CatalogVersion;
    }

    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog;
    }

    public class CatalogItem
    {
        public string ItemId;
        public string ItemClass;
        public string DisplayName;
        public string Description;
        public Dictionary<string, uint> VirtualCurrencyPrices;
        public CatalogItemBundleInfo Bundle;
        public CatalogItemConsumableInfo Consumable;
    }

    public class CatalogItemBundleInfo
    {
        public List<string> BundledItems;
        public Dictionary<string, uint> BundledVirtualCurrencies;
    }

    public class CatalogItemConsumableInfo
    {
        public uint? UsageCount;
    }

    // ---- Inventory and currency ----

    public class ItemInstance
    {
        public string ItemId;
        public string ItemInstanceId;
        public string ItemClass;
        public string DisplayName;
        public int? RemainingUses;
    }

    public class GetUserInventoryRequest
    {
    }

    public class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory;
        public Dictionary<string, int> VirtualCurrency;
    }

    public class PurchaseItemRequest
    {
        public string ItemId;
        public int Price;
        public string VirtualCurrency;
    }

    public class PurchaseItemResult
    {
        public List<ItemInstance> Items;
    }

    public class ConsumeItemRequest
    {
        public string ItemInstanceId;
        public int ConsumeCount;
    }

    public class ConsumeItemResult
    {
    }

    public class AddUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class ModifyUserVirtualCurrencyResult
    {
        public int Balance;
    }

    // ---- Statistics and leaderboards ----

    public class StatisticUpdate
    {
        /// <summary>
        /// PlayFab's own StatisticUpdate.Value is an int; this stub takes a float.
        /// </summary>
        public string StatisticName;
        // The server keeps whole numbers; the game assigns a float here, so the stand-in rounds it.
        public float Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class PlayerProfileViewConstraints
    {
        public bool ShowAvatarUrl;
        public bool ShowLocations;
        public bool ShowDisplayName;
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int Position;
        public int StatValue;
        public PlayerProfileModel Profile;
    }
}

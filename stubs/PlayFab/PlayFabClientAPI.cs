// Stand-in for the game server's client SDK (PlayFab): the PlayFabClientAPI calls the game makes,
// answered on a later frame from an in-memory title. Catalog, title data and starting coins and items
// come from PlayFab/title.json next to this assembly, or from the file the environment variable
// PLAYFAB_TITLE names; its optional "players" are accounts that exist before the game's own. Every
// answer prints one line: `playfab <Call> <key values> -> ok` or `-> error <message>`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook.Unity;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// All accounts, the title and the logged-in player live in static fields, so they last for the
    /// process and each login changes the player that later calls act on. Every public call hands
    /// its work to Answer, which loads the title on first use and turns a ServerError into the
    /// error callback. Unlike the service, nothing goes over the network and no title id is
    /// checked.
    /// </summary>
    public class PlayFabError
    {
        /// <summary>
        /// Only the message is kept here, unlike the SDK's PlayFabError, which also carries an
        /// error code, HTTP status and details.
        /// </summary>
        public string ErrorMessage;

        public override string ToString()
        {
            return ErrorMessage;
        }
    }

    public static class PlayFabClientAPI
    {
        const string Coins = "CO";

        class Account
        {
            public string Id;
            public string CustomId;
            public string FacebookId;
            public string FacebookName;
            public string DisplayName;
            public string AvatarUrl;
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public List<ItemInstance> Items = new List<ItemInstance>();
            public Dictionary<string, int> Currency = new Dictionary<string, int>();
            public Dictionary<string, int> Stats = new Dictionary<string, int>();
        }

        // title.json, read with System.Text.Json into these fields.
        class TitleFile
        {
            public List<ItemDef> catalog = new List<ItemDef>();
            public Dictionary<string, JsonElement> titleData = new Dictionary<string, JsonElement>();
            public int startingCoins;
            public List<string> startingItems = new List<string>();
            public List<PlayerDef> players = new List<PlayerDef>();
        }

        class PlayerDef
        {
            public string customId;
            public string facebookId;
            public string displayName;
            public Dictionary<string, string> data = new Dictionary<string, string>();
        }

        class ItemDef
        {
            public string id;
            public string @class;
            public string name;
            public string description;
            public Dictionary<string, uint> prices = new Dictionary<string, uint>();
            public uint coins;
            public List<string> items = new List<string>();
            public uint? uses;
        }

        class ServerError : Exception
        {
            public ServerError(string message) : base(message)
            {
            }
        }

        static List<CatalogItem> catalog;
        static Dictionary<string, string> titleData;
        static int startingCoins;
        static List<string> startingItems;
        static readonly List<Account> accounts = new List<Account>();
        static Account current;
        static int lastInstance;

        // ---- Login and account ----

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LoginWithCustomID", request.CustomId, resultCallback, errorCallback, false, () =>
            {
                var account = accounts.Find(a => a.CustomId == request.CustomId);
                bool created = account == null;
                if (created)
                {
                    if (request.CreateAccount != true)
                    {
                        throw new ServerError("User not found");
                    }
                    account = NewAccount();
                    account.CustomId = request.CustomId;
                }
                return Login(account, created, request.InfoRequestParameters);
            });
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("LoginWithFacebook", request.AccessToken, resultCallback, errorCallback, false, () =>
            {
                CheckFacebookToken(request.AccessToken);
                var account = accounts.Find(a => a.FacebookId == StandInFacebookUser.Id);
                bool created = account == null;
                if (created)
                {
                    if (request.CreateAccount != true)
                    {
                        throw new ServerError("No player is linked to this Facebook account");
                    }
                    account = NewAccount();
                    account.FacebookId = StandInFacebookUser.Id;
                    account.FacebookName = StandInFacebookUser.FullName;
                }
                return Login(account, created, null);
            });
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            bool force = request.ForceLink == true;
            Answer("LinkFacebookAccount", request.AccessToken + " " + force, resultCallback, errorCallback, true, () =>
            {
                CheckFacebookToken(request.AccessToken);
                if (current.FacebookId != null && current.FacebookId != StandInFacebookUser.Id)
                {
                    throw new ServerError("This player is already linked to another Facebook account");
                }
                var other = accounts.Find(a => a != current && a.FacebookId == StandInFacebookUser.Id);
                if (other != null)
                {
                    if (!force)
                    {
                        throw new ServerError("This Facebook account is already linked to another player");
                    }
                    other.FacebookId = null;
                    other.FacebookName = null;
                }
                current.FacebookId = StandInFacebookUser.Id;
                current.FacebookName = StandInFacebookUser.FullName;
                return new LinkFacebookAccountResult();
            });
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetPlayerCombinedInfo", "", resultCallback, errorCallback, true, () => new GetPlayerCombinedInfoResult
            {
                InfoResultPayload = Payload(current, request.InfoRequestParameters)
            });
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetAccountInfo", request.PlayFabId, resultCallback, errorCallback, true, () =>
            {
                var account = request.PlayFabId == null ? current : accounts.Find(a => a.Id == request.PlayFabId);
                if (account == null)
                {
                    throw new ServerError("Player not found");
                }
                return new GetAccountInfoResult { AccountInfo = AccountInfo(account) };
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdateUserTitleDisplayName", request.DisplayName, resultCallback, errorCallback, true, () =>
            {
                if (request.DisplayName == null || request.DisplayName.Length < 3 || request.DisplayName.Length > 25)
                {
                    throw new ServerError("Display name must be 3 to 25 characters");
                }
                // Unlike the service, which rejects a display name another player of the title
                // already holds, duplicate names are accepted here.
                current.DisplayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult();
            });
        }

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("UpdateAvatarUrl", request.ImageUrl, resultCallback, errorCallback, true, () =>
            {
                current.AvatarUrl = request.ImageUrl;
                return new EmptyResult();
            });
        }

        // ---- User data ----

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetUserData", "", resultCallback, errorCallback, true, () => new GetUserDataResult { Data = UserData(current) });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var data = request.Data ?? new Dictionary<string, string>();
            Answer("UpdateUserData", string.Join(" ", data.Keys), resultCallback, errorCallback, true, () =>
            {
                foreach (var pair in data)
                {
                    current.Data[pair.Key] = pair.Value;
                }
                return new UpdateUserDataResult();
            });
        }

        // ---- Title data and catalog ----

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetTitleData", request.Keys == null ? "" : string.Join(" ", request.Keys), resultCallback, errorCallback, true, () =>
            {
                var keys = request.Keys ?? titleData.Keys.ToList();
                return new GetTitleDataResult { Data = keys.Where(titleData.ContainsKey).ToDictionary(k => k, k => titleData[k]) };
            });
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // The catalog version is only printed; the same single catalog is returned whatever
            // version is asked for, unlike the service, which keeps a catalog per version.
            Answer("GetCatalogItems", request.CatalogVersion, resultCallback, errorCallback, true,
                () => new GetCatalogItemsResult { Catalog = new List<CatalogItem>(catalog) });
        }

        // ---- Inventory and currency ----

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("GetUserInventory", "", resultCallback, errorCallback, true, () => new GetUserInventoryResult
            {
                Inventory = current.Items.Select(Copy).ToList(),
                VirtualCurrency = new Dictionary<string, int>(current.Currency)
            });
        }

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string currency = request.VirtualCurrency;
            Answer("PurchaseItem", request.ItemId + " " + currency + " " + request.Price, resultCallback, errorCallback, true, () =>
            {
                var item = catalog.Find(i => i.ItemId == request.ItemId);
                if (item == null)
                {
                    throw new ServerError("Unknown item " + request.ItemId);
                }
                uint price;
                if (currency == null || !item.VirtualCurrencyPrices.TryGetValue(currency, out price))
                {
                    throw new ServerError(item.ItemId + " is not sold for " + currency);
                }
                if (request.Price != price)
                {
                    throw new ServerError("Wrong price: " + item.ItemId + " costs " + price + " " + currency);
                }
                int balance = Balance(current, currency);
                if (balance < price)
                {
                    throw new ServerError("Not enough " + currency + ": " + balance + " of " + price);
                }
                current.Currency[currency] = balance - (int)price;
                return new PurchaseItemResult { Items = Grant(current, item).Select(Copy).ToList() };
            });
        }

        public static void ConsumeItem(ConsumeItemRequest request, Action<ConsumeItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer("ConsumeItem", request.ItemInstanceId + " " + request.ConsumeCount, resultCallback, errorCallback, true, () =>
            {
                var instance = current.Items.Find(i => i.ItemInstanceId == request.ItemInstanceId);
                if (instance == null)
                {
                    throw new ServerError("No item instance " + request.ItemInstanceId);
                }
                if (instance.RemainingUses == null)
                {
                    throw new ServerError(instance.ItemId + " is not consumable");
                }
                if (request.ConsumeCount < 1 || request.ConsumeCount > instance.RemainingUses.Value)
                {
                    throw new ServerError("Not enough uses left");
                }
                instance.RemainingUses -= request.ConsumeCount;
                if (instance.RemainingUses == 0)
                {
                    current.Items.Remove(instance);
                }
                return new ConsumeItemResult();
            });
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string currency = request.VirtualCurrency;
            Answer("AddUserVirtualCurrency", currency + " " + request.Amount, resultCallback, errorCallback, true, () =>
            {
                current.Currency[currency] = Balance(current, currency) + request.Amount;
                return new ModifyUserVirtualCurrencyResult { Balance = current.Currency[currency] };
            });
        }

        // ---- Statistics and leaderboards ----

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var updates = (request.Statistics ?? new List<StatisticUpdate>())
                .Select(s => new KeyValuePair<string, int>(s.StatisticName, (int)Math.Round(s.Value))).ToList();
            Answer("UpdatePlayerStatistics", string.Join(" ", updates.Select(u => u.Key + "=" + u.Value)), resultCallback, errorCallback, true, () =>
            {
                // Each update overwrites the stored value, whereas the service applies the
                // statistic's configured aggregation (last, minimum, maximum or sum).
                foreach (var update in updates)
                {
                    current.Stats[update.Key] = update.Value;
                }
                return new UpdatePlayerStatisticsResult();
            });
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string name = request.StatisticName;
            int max = request.MaxResultsCount ?? 10;
            Answer("GetLeaderboard", name + " " + max, resultCallback, errorCallback, true, () => new GetLeaderboardResult
            {
                // Highest value first; OrderByDescending keeps the accounts' creation order on ties.
                Leaderboard = accounts.Where(a => a.Stats.ContainsKey(name))
                    .OrderByDescending(a => a.Stats[name])
                    .Take(max)
                    .Select((a, i) => new PlayerLeaderboardEntry
                    {
                        PlayFabId = a.Id,
                        DisplayName = a.DisplayName,
                        Position = i,
                        StatValue = a.Stats[name],
                        Profile = Profile(a)
                    }).ToList()
            });
        }

        // ---- The in-memory title ----

        /// <summary>
        /// Answers on the next frame: runs the call (or refuses it before login), prints the line,
        /// then calls back. An exception thrown by the game's callback is logged, as Unity would.
        /// </summary>
        static void Answer<T>(string call, string keys, Action<T> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin, Func<T> work)
        {
            EngineHost.Post(() =>
            {
                LoadTitle();
                T result = default(T);
                string error = null;
                try
                {
                    if (needsLogin && current == null)
                    {
                        throw new ServerError("Must be logged in to call this method");
                    }
                    result = work();
                }
                catch (ServerError e)
                {
                    error = e.Message;
                }
                Console.WriteLine("playfab " + call + (string.IsNullOrEmpty(keys) ? "" : " " + keys) + " -> " + (error == null ? "ok" : "error " + error));
                try
                {
                    if (error == null)
                    {
                        if (resultCallback != null)
                        {
                            resultCallback(result);
                        }
                    }
                    else if (errorCallback != null)
                    {
                        errorCallback(new PlayFabError { ErrorMessage = error });
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }

        static void LoadTitle()
        {
            if (catalog != null)
            {
                return;
            }
            string path = Environment.GetEnvironmentVariable("PLAYFAB_TITLE");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppContext.BaseDirectory, "PlayFab", "title.json");
            }
            var file = JsonSerializer.Deserialize<TitleFile>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
            catalog = file.catalog.Select(d => new CatalogItem
            {
                ItemId = d.id,
                ItemClass = d.@class,
                DisplayName = d.name,
                Description = d.description,
                VirtualCurrencyPrices = d.prices,
                Bundle = d.coins == 0 && d.items.Count == 0 ? null : new CatalogItemBundleInfo
                {
                    BundledItems = d.items,
                    BundledVirtualCurrencies = new Dictionary<string, uint> { { Coins, d.coins } }
                },
                Consumable = d.uses == null ? null : new CatalogItemConsumableInfo { UsageCount = d.uses }
            }).ToList();
            // A title data value is a string; any other JSON value is kept as its JSON text.
            titleData = file.titleData.ToDictionary(p => p.Key,
                p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : JsonSerializer.Serialize(p.Value));
            startingCoins = file.startingCoins;
            startingItems = file.startingItems;
            foreach (var player in file.players)
            {
                var account = NewAccount();
                account.CustomId = player.customId;
                account.FacebookId = player.facebookId;
                account.FacebookName = player.facebookId == StandInFacebookUser.Id ? StandInFacebookUser.FullName : null;
                account.DisplayName = player.displayName;
                account.Data = player.data;
            }
        }

        /// <summary>
        /// Ids are handed out in creation order (the first account gets 0000000000000001), unlike
        /// the service's, which do not follow account order.
        /// </summary>
        static Account NewAccount()
        {
            // Ids are 16 hex digits, as the server's are.
            var account = new Account { Id = (accounts.Count + 1).ToString("X16") };
            account.Currency[Coins] = startingCoins;
            accounts.Add(account);
            foreach (string id in startingItems)
            {
                Grant(account, catalog.First(i => i.ItemId == id));
            }
            return account;
        }

        static LoginResult Login(Account account, bool created, GetPlayerCombinedInfoRequestParams info)
        {
            current = account;
            return new LoginResult { NewlyCreated = created, InfoResultPayload = Payload(account, info) };
        }

        static void CheckFacebookToken(string token)
        {
            // Only the Facebook SDK's current access token on this device can pass, and it must
            // match the token string exactly.
            var facebookToken = AccessToken.CurrentAccessToken;
            if (token == null || facebookToken == null || token != facebookToken.TokenString)
            {
                throw new ServerError("Invalid Facebook access token");
            }
        }

        /// <summary>
        /// Adds one instance of the item, the items of its bundle and its bundled currencies; returns
        /// the new instances, the item's own first.
        /// </summary>
        static List<ItemInstance> Grant(Account account, CatalogItem item)
        {
            // Instance ids come from one counter shared by all accounts, so they run I1, I2, and
            // so on across players; the service's instance ids are not sequential.
            var instance = new ItemInstance
            {
                ItemId = item.ItemId,
                ItemInstanceId = "I" + (++lastInstance),
                ItemClass = item.ItemClass,
                DisplayName = item.DisplayName,
                RemainingUses = item.Consumable == null ? null : (int?)item.Consumable.UsageCount
            };
            account.Items.Add(instance);
            var granted = new List<ItemInstance> { instance };
            if (item.Bundle != null)
            {
                foreach (string id in item.Bundle.BundledItems)
                {
                    granted.AddRange(Grant(account, catalog.First(i => i.ItemId == id)));
                }
                foreach (var pair in item.Bundle.BundledVirtualCurrencies)
                {
                    account.Currency[pair.Key] = Balance(account, pair.Key) + (int)pair.Value;
                }
            }
            return granted;
        }

        static int Balance(Account account, string currency)
        {
            int balance;
            account.Currency.TryGetValue(currency, out balance);
            return balance;
        }

        static ItemInstance Copy(ItemInstance i)
        {
            return new ItemInstance
            {
                ItemId = i.ItemId,
                ItemInstanceId = i.ItemInstanceId,
                ItemClass = i.ItemClass,
                DisplayName = i.DisplayName,
                RemainingUses = i.RemainingUses
            };
        }

        static Dictionary<string, UserDataRecord> UserData(Account account)
        {
            return account.Data.ToDictionary(p => p.Key, p => new UserDataRecord { Value = p.Value });
        }

        static UserAccountInfo AccountInfo(Account account)
        {
            return new UserAccountInfo
            {
                PlayFabId = account.Id,
                TitleInfo = new UserTitleInfo { DisplayName = account.DisplayName, AvatarUrl = account.AvatarUrl },
                FacebookInfo = account.FacebookId == null ? null : new UserFacebookInfo { FacebookId = account.FacebookId, FullName = account.FacebookName }
            };
        }

        // The stand-in knows no player locations, so Locations stays null.
        static PlayerProfileModel Profile(Account account)
        {
            return new PlayerProfileModel { DisplayName = account.DisplayName, AvatarUrl = account.AvatarUrl };
        }

        static GetPlayerCombinedInfoResultPayload Payload(Account account, GetPlayerCombinedInfoRequestParams info)
        {
            if (info == null)
            {
                return null;
            }
            return new GetPlayerCombinedInfoResultPayload
            {
                UserData = info.GetUserData ? UserData(account) : null,
                UserInventory = info.GetUserInventory ? account.Items.Select(Copy).ToList() : null,
                UserVirtualCurrency = info.GetUserVirtualCurrency ? new Dictionary<string, int>(account.Currency) : null,
                PlayerStatistics = info.GetPlayerStatistics
                    ? account.Stats.Select(p => new StatisticValue { StatisticName = p.Key, Value = p.Value }).ToList()
                    : null,
                AccountInfo = info.GetUserAccountInfo ? AccountInfo(account) : null,
                PlayerProfile = info.GetPlayerProfile ? Profile(account) : null
            };
        }
    }
}

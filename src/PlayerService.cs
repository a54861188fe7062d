/*
 * Wraps PlayFab and Facebook SDK callbacks in promises for loading the full player, linking or
 * logging in with Facebook, reading a Facebook picture URL, and updating the avatar URL and
 * display name. Each method builds a request, passes local success and error functions to the SDK,
 * and returns the promise those functions later settle. PlayFab errors become exceptions carrying
 * the error message. GetPlayer builds the player by passing each part of the combined payload to
 * the matching service's converter.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using RSG;

public static class PlayerService {
    private const string FACEBOOK_LOGIN_ERROR_MESSAGE = "There's been and error trying to log in with facebook!";
    private const string GETTING_USER_ERROR_MESSAGE = "There's been and error trying to get the user!";
    private const string UPDATING_PLAYER_NAME_ERROR_MESSAGE = "There's been and error trying to get the user!";

    public static Promise<Player> GetPlayer() {
        var promise = new Promise<Player>();
        
        // Each flag asks PlayFab to include one part of the payload, and OnSuccess reads exactly
        // these five parts.
        var getPlayerCombinedInfoParams = new GetPlayerCombinedInfoRequestParams();
        getPlayerCombinedInfoParams.GetUserData = true;
        getPlayerCombinedInfoParams.GetUserInventory = true;
        getPlayerCombinedInfoParams.GetUserVirtualCurrency = true;
        getPlayerCombinedInfoParams.GetPlayerStatistics = true;
        getPlayerCombinedInfoParams.GetUserAccountInfo = true;
        
        var request = new GetPlayerCombinedInfoRequest();
        request.InfoRequestParameters = getPlayerCombinedInfoParams;
        PlayFabClientAPI.GetPlayerCombinedInfo(request, OnSuccess, OnError);
        
        // Local functions can be referenced before their declaration, so the callbacks passed
        // above settle the promise captured here.
        void OnSuccess(GetPlayerCombinedInfoResult result) {
            try {
                Player player = new Player();
                player.playerData = PlayerDataService.PlayerDataFromPlayFabPlayerData(result.InfoResultPayload.UserData);
                player.inventory = InventoryService.InventoryFromPlayFabInventory(result.InfoResultPayload.UserInventory);
                // Only the first converted currency becomes the player's coins; an empty list
                // throws here, and the catch turns that into a rejection.
                player.coins = CurrencyService.CurrenciesFromPlayFabCurrencies(result.InfoResultPayload.UserVirtualCurrency)[0];
                player.user = UserService.UserFromPlayFabUserAccountInfo(result.InfoResultPayload.AccountInfo);
                List<StatisticValue> playerStatistics = result.InfoResultPayload.PlayerStatistics;
                // Statistics may be absent from the payload, and in that case player.statistics
                // keeps whatever default Player gives it.
                if (playerStatistics != null) {
                    player.statistics = StatisticsService.StatisticsFromPlayFabStatisticValueList(playerStatistics);
                }
                promise.Resolve(player);
            }
            catch (Exception e) {
                promise.Reject(e);
            }
        }

        void OnError(PlayFabError error) {
            promise.Reject(new Exception(error.ErrorMessage));
        }
        return promise;
    }

    public static Promise LinkFacebookAccount() {
        var promise = new Promise();
        var permissions = new List<string>();
        permissions.Add("user_location");

        // The PlayFab link is made inside the Facebook login callback, after the SDK has had the
        // chance to set the current access token.
        FB.LogInWithReadPermissions(permissions, (loginResult) => {
            var linkFacebookIDRequest = new LinkFacebookAccountRequest();
            // With ForceLink false, the request does not take over a Facebook account that is
            // already linked to another player, and PlayFab reports that case through OnError.
            linkFacebookIDRequest.ForceLink = false;
            linkFacebookIDRequest.AccessToken = AccessToken.CurrentAccessToken == null ? 
                null : 
                AccessToken.CurrentAccessToken.TokenString;
            // A null token means the login produced none, so the promise is rejected without
            // calling PlayFab.
            if (linkFacebookIDRequest.AccessToken != null) {
                PlayFabClientAPI.LinkFacebookAccount(linkFacebookIDRequest, OnSuccess, OnError);
            } else {
                promise.Reject(new Exception(FACEBOOK_LOGIN_ERROR_MESSAGE));
            }
        });
        
        void OnSuccess(LinkFacebookAccountResult result) {
            promise.Resolve();
        }

        void OnError(PlayFabError error) {
            promise.Reject(new Exception(error.ErrorMessage));
        }

        return promise;
    }

    public static Promise LoginFacebookAccount() {
        var promise = new Promise();
        var loginWithFacebookRequest = new LoginWithFacebookRequest();
        // With CreateAccount false, this only signs in to a PlayFab account already tied to the
        // Facebook token and never creates one.
        loginWithFacebookRequest.CreateAccount = false;
        // Requires an existing Facebook access token; with none, this line throws before any
        // promise is returned.
        loginWithFacebookRequest.AccessToken = AccessToken.CurrentAccessToken.TokenString;
        PlayFabClientAPI.LoginWithFacebook(loginWithFacebookRequest, OnSucess, OnError);

        void OnSucess(LoginResult loginResult) {
            if (loginResult == null) {
                promise.Reject(new Exception(FACEBOOK_LOGIN_ERROR_MESSAGE));
            }
            else {
                promise.Resolve();
            }
        }

        void OnError(PlayFabError error) {
            promise.Reject(new Exception(error.ErrorMessage));
        }

        return promise;
    }

    public static Promise<string> GetFacebookPictureURL(string facebookID = null) {
        var promise = new Promise<string>();

        try {
            // With no ID the Graph path targets the logged-in user; for ID 42 the request is
            // /42?fields=picture.type(square).
            FB.API("/" + (facebookID == null ? "me" : facebookID) + "?fields=picture.type(square)", HttpMethod.GET, result => {
                string pictureUrl = string.Empty;
                IDictionary<string, object> picture;
                // The URL is read from picture.data.url. If any level is missing, the promise
                // still resolves, with an empty string.
                if (Utilities.TryGetValue(result.ResultDictionary, "picture", out picture)) {
                    IDictionary<string, object> pictureData;
                    if (Utilities.TryGetValue(picture, "data", out pictureData)) {
                        Utilities.TryGetValue(pictureData, "url", out pictureUrl);
                    }
                }
                promise.Resolve(pictureUrl);
            });
        }
        catch (Exception e) {
            promise.Reject(e);
        }

        return promise;
    }
    
    public static Promise UpdatePlayerAvatarURL(string playerAvatarUrl) {
        var promise = new Promise();

        var request = new UpdateAvatarUrlRequest();
        request.ImageUrl = playerAvatarUrl;
        PlayFabClientAPI.UpdateAvatarUrl(request, OnSucess, OnError);

        void OnSucess(EmptyResult result) {
            promise.Resolve();
        }

        void OnError(PlayFabError error) {
            promise.Reject(new Exception(error.ErrorMessage));
        }
        
        return promise;
    }

    public static Promise UpdatePlayerName(string name) {
        var promise = new Promise();

        var request = new UpdateUserTitleDisplayNameRequest();
        request.DisplayName = name;
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnSuccess, OnError);

        void OnSuccess(UpdateUserTitleDisplayNameResult result) {
            if (result != null) {
                promise.Resolve();
            }
            else {
                promise.Reject(new Exception(UPDATING_PLAYER_NAME_ERROR_MESSAGE));
            }
        }

        void OnError(PlayFabError error) {
            promise.Reject(new Exception(error.ErrorMessage));
        }
        
        return promise;
    }
}

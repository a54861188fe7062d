/*
 * Saves and loads the player's privacy and no-ads flags, analytics data and settings as PlayFab
 * user data, one string value per key. PlayerDataToPlayFabPlayerData writes booleans as their
 * ToString text and the two data objects as JsonUtility JSON. PlayerDataFromPlayFabPlayerData
 * reads the same keys back the same way. GetPlayerData and SetPlayerData wrap the PlayFab calls in
 * RSG promises.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

/// <summary>
/// Handles fetching the player's data
/// from the playfab backend GetUserData API.
/// </summary>
public static class PlayerDataService {

    private const string GET_PLAYER_DATA_ERROR_MESSAGE = "There's been and error getting player's data!";
    private const string SET_PLAYER_DATA_ERROR_MESSAGE = "There's been and error setting player's data!";

    /// <summary>
    /// Gets the user's data.
    /// </summary>
    /// <returns>The user data.</returns>
    public static Promise<PlayerData> GetPlayerData() {
        var promise = new Promise<PlayerData>();

        GetUserDataRequest request = new GetUserDataRequest();

        PlayFabClientAPI.GetUserData(request, (result) => {
            // A player with no stored user data at all is rejected rather than given a default
            // PlayerData.
            if (result != null && result.Data.Count > 0) {
                PlayerData playerData = PlayerDataFromPlayFabPlayerData(result.Data);
                promise.Resolve(playerData);
            } else {
                promise.Reject(new Exception(GET_PLAYER_DATA_ERROR_MESSAGE));
            }
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise SetPlayerData(PlayerData playerData) {

        var promise = new Promise();

        // Only the four keys built by PlayerDataToPlayFabPlayerData go into this request.
        UpdateUserDataRequest request = new UpdateUserDataRequest() {
            Data = PlayerDataToPlayFabPlayerData(playerData)
        };

        PlayFabClientAPI.UpdateUserData(request, (result) => {
            if (result != null) {
                promise.Resolve();
            } else {
                promise.Reject(new Exception(SET_PLAYER_DATA_ERROR_MESSAGE));
            }
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;

    }

    public static Dictionary<string, string> PlayerDataToPlayFabPlayerData(PlayerData playerData) {
        var playFabData = new Dictionary<string, string>();

        // bool.ToString writes "True" or "False", which Convert.ToBoolean on the read side parses
        // back.
        playFabData.Add(PlayerData.HAS_ACCEPTED_PRIVACY, playerData.hasAcceptedPrivacy.ToString());
        playFabData.Add(PlayerData.NO_ADS_KEY, playerData.noAds.ToString());
        playFabData.Add(PlayerData.ANALYTICS_DATA_KEY, JsonUtility.ToJson(playerData.analyticsData));
        playFabData.Add(PlayerData.SETTINGS_DATA_KEY, JsonUtility.ToJson(playerData.settingsData));

        return playFabData;
    }

    public static PlayerData PlayerDataFromPlayFabPlayerData(Dictionary<string, UserDataRecord> resultData) {

        PlayerData playerData = new PlayerData();

        // Each key is optional, and a missing record leaves that field at the value a new
        // PlayerData holds.
        UserDataRecord hasAcceptedPrivacy;
        resultData.TryGetValue(PlayerData.HAS_ACCEPTED_PRIVACY, out hasAcceptedPrivacy);
        if (hasAcceptedPrivacy != null) {
            playerData.hasAcceptedPrivacy = Convert.ToBoolean(hasAcceptedPrivacy.Value.ToString());
        }

        UserDataRecord noAds;
        resultData.TryGetValue(PlayerData.NO_ADS_KEY, out noAds);
        if (noAds != null) {
            playerData.noAds = Convert.ToBoolean(noAds.Value.ToString());
        }

        UserDataRecord analyticsData;
        resultData.TryGetValue(PlayerData.ANALYTICS_DATA_KEY, out analyticsData);
        if (analyticsData != null) {
            // JsonUtility.FromJson builds a new AnalyticsData from the stored JSON, replacing the
            // object a new PlayerData starts with.
            playerData.analyticsData = JsonUtility.FromJson<AnalyticsData>(analyticsData.Value);
        }

        UserDataRecord settingsData;
        resultData.TryGetValue(PlayerData.SETTINGS_DATA_KEY, out settingsData);
        if (settingsData != null) {
            playerData.settingsData = JsonUtility.FromJson<SettingsData>(settingsData.Value);
        }

        return playerData;
    }
}

/*
 * Starts the Facebook SDK and signs the player in to PlayFab, either with a custom ID or with a
 * Facebook access token. It can also link Facebook to the current PlayFab account or change the
 * display name. Every public method returns an RSG promise that settles in the SDK callbacks. Init
 * needs to run before the Facebook methods, since those call FB.LogInWithReadPermissions.
 * Custom-ID login chains into UpdatePlayerName when the account still lacks a name.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Handles login via custom id or Facebook.
/// </summary>
public static class LoginService {

    private const string LOGIN_ERROR_MESSAGE = "There's been an error login!";
    private const string FACEBOOK_LOGIN_ERROR_MESSAGE = "There's been an error login with Facebook!";
    private const string LINK_FACEBOOK_ACCOUNT_ERROR_MESSAGE = "There's been an error linking this Facebook account!";

    #region Public login methods
    public static Promise<UserType> Init() {

        var promise = new Promise<UserType>();
        try {
            // A fresh initialization resolves UserType.Unregistered once FB.Init completes, while
            // an SDK that was already initialized resolves UserType.Facebook at once.
            if (!FB.IsInitialized) {
                // Initialize the Facebook SDK
                FB.Init(() => {
                    promise.Resolve(UserType.Unregistered);
                    FB.ActivateApp();
                });
            } else {
                promise.Resolve(UserType.Facebook);
            }
        } catch (Exception e) {
            promise.Reject(e);
        }

        return promise;
    }

    /// <summary>
    /// Default login method. Registers the user at the Playfab
    /// backend based on the device's unique identifier.
    /// </summary>
    /// <returns>A Promise.</returns>
    public static Promise PlayFabLoginWithCustomID(string customID = null) {
        var promise = new Promise();

        // Requesting the player profile fills InfoResultPayload.PlayerProfile, which the
        // display-name check in the callback reads.
        GetPlayerCombinedInfoRequestParams playerCombinedInfoParams = new GetPlayerCombinedInfoRequestParams() {
            GetPlayerProfile = true
        };

        // CreateAccount makes the first login with a given ID create the account. With no
        // customID, the device's unique identifier is used, so the same device maps to the same
        // account.
        LoginWithCustomIDRequest loginRequest = new LoginWithCustomIDRequest {
            CreateAccount = true,
            CustomId = customID ?? SystemInfo.deviceUniqueIdentifier,
            InfoRequestParameters = playerCombinedInfoParams
        };

        // The try catches exceptions thrown synchronously while starting the request, whereas
        // failures reported later arrive through the error callback.
        try {
            PlayFabClientAPI.LoginWithCustomID(loginRequest, (result) => {
                // New accounts, or ones left without a display name, get the default name before
                // the login promise resolves; the login rejects when naming fails.
                if (result.NewlyCreated || string.IsNullOrEmpty(result.InfoResultPayload.PlayerProfile.DisplayName)) {
                    UpdatePlayerName(Config.playerDefaultName)
                        .Then(() => promise.Resolve())
                        .Catch(promise.Reject);
                } else {
                    promise.Resolve();
                }
            }, (error) => {
                // The PlayFab error text is replaced here by a generic login message.
                promise.Reject(new Exception(LOGIN_ERROR_MESSAGE));
            });
        } catch (Exception e) {
            promise.Reject(e);
        }

        return promise;
    }

    /// <summary>
    /// Logs the user with Facebook.
    /// Registers the user as UserType.Facebook at the Playfab backend based on Facebook.
    /// </summary>
    /// <returns>A Promise.</returns>
    public static Promise PlayFabLoginWithFacebook() {
        var promise = new Promise();

        var perms = new List<string>() { "user_location" };

        FB.LogInWithReadPermissions(perms, loginResult => {
            try {

                // If AccessToken.CurrentAccessToken is null, reading TokenString throws and the
                // catch rejects the promise.
                LoginWithFacebookRequest loginWithFacebookRequest = new LoginWithFacebookRequest {
                    CreateAccount = true,
                    AccessToken = AccessToken.CurrentAccessToken.TokenString
                };

                PlayFabClientAPI.LoginWithFacebook(loginWithFacebookRequest, (result) => {
                    promise.Resolve();
                }, (error) => {
                    promise.Reject(new Exception(FACEBOOK_LOGIN_ERROR_MESSAGE));
                });
            } catch (Exception e) {
                promise.Reject(e);
            }
        });

        return promise;
    }

    public static Promise LinkFacebookAccount(User userData) {
        var promise = new Promise();

        var perms = new List<string>() { "user_location" };

        FB.LogInWithReadPermissions(perms, loginResult => {
            if (loginResult == null) {
                return;
            }

            try {
                // ForceLink attaches this Facebook account to the current player even if it is
                // already linked to a different PlayFab player.
                var request = new LinkFacebookAccountRequest {
                    ForceLink = true,
                    AccessToken = AccessToken.CurrentAccessToken.TokenString
                };

                PlayFabClientAPI.LinkFacebookAccount(request, (result) => {
                    promise.Resolve();
                }, (error) => {
                    promise.Reject(new Exception(LINK_FACEBOOK_ACCOUNT_ERROR_MESSAGE));
                });
            } catch (Exception e) {
                promise.Reject(e);
            }

        });

        

        return promise;
    }

    /// <summary>
    /// Updates the player's name
    /// </summary>
    /// <param name="name">Name.</param>
    public static Promise UpdatePlayerName(string name) {

        var promise = new Promise();

        UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest() {
            DisplayName = name
        };

        // Unlike the login methods, failures here pass PlayFab's own message through, and that
        // message also becomes the custom-ID login's rejection.
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, (result) => {
            promise.Resolve();
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }
    #endregion
}

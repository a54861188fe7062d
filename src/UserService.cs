/*
 * Builds local User objects from PlayFab data, either fetched by PlayFab ID or taken from account
 * info or a leaderboard entry already in hand. GetUser fetches account info and hands it to the
 * same converter that PlayerService.GetPlayer uses, turning conversion exceptions into rejections.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using Facebook.Unity;
using RSG;

public static class UserService {
    public static Promise<User> GetUser(string playfabID) {
        var promise = new Promise<User>();
        
        var getUserAccountInfo = new GetAccountInfoRequest(){
            PlayFabId = playfabID
        };
        PlayFabClientAPI.GetAccountInfo(getUserAccountInfo, OnSuccess, OnError);

        void OnSuccess(GetAccountInfoResult result) {
            try {
                var user = UserFromPlayFabUserAccountInfo(result.AccountInfo);
                promise.Resolve(user);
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
    
    public static User UserFromPlayFabUserAccountInfo(UserAccountInfo info) {
        // TitleInfo must be non-null, while the avatar and Facebook fields are optional and stay
        // at the User defaults when null.
        var user = new User(info.PlayFabId, info.TitleInfo.DisplayName);
        if (info.TitleInfo.AvatarUrl != null) {
            user.avatarURL = info.TitleInfo.AvatarUrl;   
        }
         
        if (info.FacebookInfo != null) {
            if (info.FacebookInfo.FacebookId != null) {
                user.SetFacebookID(info.FacebookInfo.FacebookId);
            }

            if (info.FacebookInfo.FullName != null) {
                user.SetFullName(info.FacebookInfo.FullName);
            }
        }
        return user;
    }
    
    public static User UserDataFromScorePlayFabUserData(PlayerLeaderboardEntry entry){

        var user = new User(entry.PlayFabId, entry.DisplayName);

        // Profile must be non-null on the entry; an empty avatar URL is skipped just like a null
        // one.
        if(!String.IsNullOrEmpty(entry.Profile.AvatarUrl))
        {
            user.SetAvatarURL(entry.Profile.AvatarUrl);
        }

        // Only the first location is used, and only when both its city and its country code text
        // are non-empty.
        if (entry.Profile.Locations != null &&
            !String.IsNullOrEmpty(entry.Profile.Locations[0].City) &&
            !String.IsNullOrEmpty(entry.Profile.Locations[0].CountryCode.ToString()))
        {
            user.SetLocation(new Location(entry.Profile.Locations[0].CountryCode.ToString(), entry.Profile.Locations[0].City));
        }
        
        return user;
    }
}

/*
 * Copies a user's Facebook profile picture URL into the player's avatar URL, allowed only when the
 * user has a Facebook ID.
 */
using RSG;
using UnityEngine;

public class FacebookAvatarURLSystem {
    
    // Check if the user can apply for a prize
    public static bool CanApply(User user) {
        return user.HasFacebookID;
    }

    // Apply the prize
    public static Promise Apply(User user) {

        Promise promise = new Promise();
        
        PlayerService.GetFacebookPictureURL(user.facebookID)
            .Then(pictureURL => {
                // Returning the inner chain nests it, but its own Catch already handles update
                // failures, so only picture lookup failures reach the outer Catch and get logged.
                return PlayerService.UpdatePlayerAvatarURL(pictureURL).Then(() => {
                    promise.Resolve();
                }).Catch(exception => {
                    promise.Reject(exception);
                });
            })
            .Catch(exception => {
                Debug.LogException(exception);
                promise.Reject(exception);
            });

        return promise;
    }
}

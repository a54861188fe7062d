// Stand-in for the Facebook SDK (Facebook.Unity): FB.Init, FB.ActivateApp, FB.LogInWithReadPermissions
// and FB.API for a profile picture, answered on a later frame through UnityEngine.EngineHost.Post. There
// is one stand-in user (StandInFacebookUser); logging in always succeeds as that user.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>Stand-in only: the one Facebook user that logs in. The game-server stand-in reads it too.</summary>
    public static class StandInFacebookUser
    {
        public const string Id = "1000000000001";
        public const string FullName = "Sam Rivera";
    }

    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            EngineHost.Post(() => onInitComplete());
        }

        public static void ActivateApp()
        {
            Console.WriteLine("facebook ActivateApp");
        }

        /// <summary>
        /// Permissions are ignored and no dialog shows: in this stub login always succeeds a frame
        /// later with a fixed token, unlike the SDK, where it can be cancelled or fail.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            EngineHost.Post(() =>
            {
                AccessToken.CurrentAccessToken = new AccessToken { TokenString = "stand-in-token-" + StandInFacebookUser.Id };
                callback(new Result { ResultDictionary = new Dictionary<string, object>() });
            });
        }

        /// <summary>Answers "/me" or "/&lt;id&gt;" with "?fields=picture...": {"picture": {"data": {"url": ...}}}.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var result = new Result { ResultDictionary = new Dictionary<string, object>() };
            // No Graph request is sent and the method is ignored; any other query gets an empty
            // dictionary.
            if (query.Contains("fields=picture"))
            {
                var data = new Dictionary<string, object> { { "url", "https://graph.facebook.test/" + StandInFacebookUser.Id + "/picture.png" } };
                result.ResultDictionary["picture"] = new Dictionary<string, object> { { "data", data } };
            }
            EngineHost.Post(() => callback(result));
        }
    }

    public static class Utilities
    {
        public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            if (dictionary != null && dictionary.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}

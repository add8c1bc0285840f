// Sign-in stand-in for the Facebook SDK (Facebook.Unity): the signed-in user is a local profile; no server is asked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// Only GET exists here; the SDK's HttpMethod also has POST and DELETE.
    /// </summary>
    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string RawResult { get; }

        string Error { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        internal AccessToken(string userId) => UserId = userId;

        /// <summary>The token of the signed-in user, kept on the device; null when logged out.</summary>
        public static AccessToken CurrentAccessToken => FB.IsLoggedIn ? new AccessToken(PlayerPrefs.GetString(FB.TokenKey)) : null;

        public string UserId { get; }
    }

    /// <summary>The profile of the local user that signing in gives; a test may set another.</summary>
    internal class FacebookProfile
    {
        public string Id = "1000000001";
        public string Name = "Local Player";
        public string PictureUrl = "http://localhost:1/facebook/picture.png";
        public int MinAge = 21;
    }

    public static class FB
    {
        internal const string TokenKey = "facebook_stand_in_user";

        internal static FacebookProfile Profile = new FacebookProfile();

        /// <summary>Signed in until LogOut; kept in PlayerPrefs as the SDK keeps its token on the device.</summary>
        public static bool IsLoggedIn => PlayerPrefs.HasKey(TokenKey);

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            PlayerPrefs.SetString(TokenKey, Profile.Id);
            Debug.Log($"Facebook: signed in as {Profile.Name} ({string.Join(", ", permissions)})");
            // The callback runs at once, and sign-in always succeeds with every permission asked
            // for; the SDK shows a login dialog and answers later, possibly with a cancel or an
            // error.
            callback?.Invoke(new Result(JsonSerializer.Serialize(new { user_id = Profile.Id }), new AccessToken(Profile.Id)));
        }

        public static void LogOut()
        {
            PlayerPrefs.DeleteKey(TokenKey);
        }

        /// <summary>Answers the fields the query asks for (id, name, picture, age_range) from the local profile; fails when nobody is signed in.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(new Result(JsonSerializer.Serialize(new { error = new { message = NoTokenError } }), null, NoTokenError));
                return;
            }

            var fields = query.Contains("fields=") ? query.Substring(query.IndexOf("fields=") + 7).Split(',') : new string[0];
            var answer = new Dictionary<string, object> { ["id"] = Profile.Id };
            foreach (var field in fields.Select(f => f.Split('.')[0]))
            {
                switch (field)
                {
                    case "name":
                        answer[field] = Profile.Name;
                        break;
                    case "picture":
                        answer[field] = new { data = new { url = Profile.PictureUrl } };
                        break;
                    case "age_range":
                        answer[field] = new { min = Profile.MinAge };
                        break;
                }
            }

            callback?.Invoke(new Result(JsonSerializer.Serialize(answer), null));
        }

        private const string NoTokenError = "no user is signed in";

        private class Result : IGraphResult, ILoginResult
        {
            public Result(string raw, AccessToken token, string error = null)
            {
                RawResult = raw;
                AccessToken = token;
                Error = error;
            }

            public string RawResult { get; }
            public AccessToken AccessToken { get; }
            public string Error { get; }
        }
    }

    public static class Utilities
    {
        /// <summary>Seconds since 1970-01-01.</summary>
        public static long TotalSeconds(DateTime dateTime) => (long)(dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>JSON to Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool or null.</summary>
        public static object Deserialize(string json)
        {
            // A null string throws here, while MiniJSON's Deserialize returns null for it.
            using (var document = JsonDocument.Parse(json))
            {
                return Convert(document.RootElement);
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out var whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    return null;
            }
        }
    }
}

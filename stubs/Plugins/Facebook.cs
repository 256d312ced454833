// Stand-in for the Facebook SDK for Unity (Facebook.Unity), a sign-in service: not rebuilt. Init
// restores the user signed in at an earlier run and calls its delegate; a login signs in one local
// user with a made-up id and a token that carries it ("fb-<id>-<random>", which the server stand-in
// reads in place of asking Facebook), kept in the app's data as the SDK keeps its token; the Graph
// API answers "me" with that user and "me/friends" with the friends a test adds; an app request
// answers with the ids it was sent to; LogOut signs out and forgets the token. Picture URLs are
// Graph URLs, which the GAME_SERVER_URL setting turns towards the server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Boomlagoon.JSON;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    internal sealed class Result : ILoginResult, IGraphResult, IAppRequestResult
    {
        public Result(string rawResult, bool cancelled = false)
        {
            RawResult = rawResult;
            Cancelled = cancelled;
        }

        public string Error { get { return null; } }
        public bool Cancelled { get; private set; }
        public string RawResult { get; private set; }
    }

    public class AccessToken
    {
        private readonly string token_;
        private readonly string userId_;

        internal AccessToken(string token, string userId)
        {
            token_ = token;
            userId_ = userId;
        }

        public static AccessToken CurrentAccessToken { get; set; }

        public string ToJson()
        {
            return new JSONObject { { "access_token", token_ }, { "user_id", userId_ } }.ToString();
        }
    }

    public static class FB
    {
        private static readonly List<KeyValuePair<string, string>> friends_ = new List<KeyValuePair<string, string>>();
        private static string userId_;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>The signed-in user's token, in the app's data.</summary>
        private static string TokenFile { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "FacebookToken.json"); } }

        /// <summary>The app's end (Host.Reset): what the SDK held in memory is gone.</summary>
        internal static void Unload()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            userId_ = null;
        }

        /// <summary>Stand-in only, for tests: the next login signs in another person.</summary>
        public static void NewUser()
        {
            LogOut();
            userId_ = null;
        }

        /// <summary>Stand-in only, for tests: a friend that "me/friends" lists from now on.</summary>
        public static void AddFriend(string id, string name)
        {
            friends_.Add(new KeyValuePair<string, string>(id, name));
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (File.Exists(TokenFile))
            {
                JSONObject saved = JSONObject.Parse(File.ReadAllText(TokenFile));
                userId_ = saved.GetString("user_id");
                AccessToken.CurrentAccessToken = new AccessToken(saved.GetString("access_token"), userId_);
            }
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (userId_ == null) userId_ = (10000000000L + new Random().Next(1, int.MaxValue)).ToString();
            AccessToken.CurrentAccessToken = new AccessToken("fb-" + userId_ + "-" + Guid.NewGuid().ToString("N"), userId_);
            File.WriteAllText(TokenFile, AccessToken.CurrentAccessToken.ToJson());
            if (callback != null) callback(new Result(AccessToken.CurrentAccessToken.ToJson()));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            friends_.Clear();
            File.Delete(TokenFile);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            JSONObject answer;
            if (query.StartsWith("me/friends"))
            {
                JSONArray data = new JSONArray();
                foreach (KeyValuePair<string, string> friend in friends_) data.Add(User(friend.Key, friend.Value));
                answer = new JSONObject { { "data", data }, { "paging", new JSONObject() } };
            }
            else
            {
                answer = User(userId_, "Player");
            }
            if (callback != null) callback(new Result(answer.ToString()));
        }

        private static JSONObject User(string id, string name)
        {
            JSONObject picture = new JSONObject { { "url", "https://graph.facebook.com/" + id + "/picture" } };
            return new JSONObject { { "id", id }, { "name", name }, { "picture", new JSONObject { { "data", picture } } } };
        }

        /// <summary>Sends to the ids given; a request with none goes to every friend listed.</summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            List<string> ids = to != null ? to.ToList() : friends_.Select(f => f.Key).Take(maxRecipients ?? int.MaxValue).ToList();
            JSONObject answer = new JSONObject { { "request", Guid.NewGuid().ToString("N") }, { "to", string.Join(",", ids) } };
            if (callback != null) callback(new Result(answer.ToString(), ids.Count == 0));
        }
    }
}

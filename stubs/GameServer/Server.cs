// Stand-in for the game's server, a plain stand-in and not a rebuild: its own program that
// listens on 127.0.0.1 at the port it is given. It answers the version check, the session steps
// (session/token, the bridge's native/session, session/update) and every game API as
// "<api>/<session>/", in the JSON shapes the client's Response classes parse. Game API requests
// and answers are sealed with the session's shared key through the encryption stand-in. Each
// player's state is kept in memory for as long as the program runs; a GET answers a blank image.
// The version check tells an app whose version code is below the minimum it is given to update.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    /// <summary>Marks a method that answers the game API at this path.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ApiAttribute : Attribute
    {
        public ApiAttribute(string path) { Path = path; }
        public string Path { get; private set; }
    }

    public sealed class Session
    {
        public string Key;
        public User User;
    }

    public partial class Server
    {
        /// <summary>The answer to a session that another sign-in of the same player replaced.</summary>
        public const int UserNotFound = 101;
        /// <summary>The answer to an app older than the minimum version: the store has a new one.</summary>
        public const int UpdateVersion = 901;

        private static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAQAAAC1HAwCAAAAC0lEQVR42mNkYAAAAAYAAjCB0C8AAAAASUVORK5CYII=");

        private readonly HttpListener listener_ = new HttpListener();
        private readonly object lock_ = new object();
        private readonly HashSet<string> tokens_ = new HashSet<string>();
        private readonly Dictionary<string, KeyValuePair<string, string>> nativeSessions_ = new Dictionary<string, KeyValuePair<string, string>>();
        private readonly Dictionary<string, Session> sessions_ = new Dictionary<string, Session>();
        private readonly Dictionary<string, User> users_ = new Dictionary<string, User>();
        private readonly Dictionary<string, MethodInfo> apis_;
        private Thread thread_;

        public Server(int port, int minimumVersion = 0)
        {
            Port = port;
            MinimumVersion = minimumVersion;
            listener_.Prefixes.Add("http://127.0.0.1:" + port + "/");
            apis_ = GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(m => m.GetCustomAttribute<ApiAttribute>() != null)
                .ToDictionary(m => m.GetCustomAttribute<ApiAttribute>().Path);
        }

        public int Port { get; private set; }

        /// <summary>The lowest app version code that the version check lets in.</summary>
        public int MinimumVersion { get; private set; }

        /// <summary>Seconds since the Unix epoch.</summary>
        public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 5080, args.Length > 1 ? int.Parse(args[1]) : 0);
            server.Start();
            Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener_.Start();
            thread_ = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            thread_.Start();
        }

        public void Stop()
        {
            listener_.Close();
        }

        private void Loop()
        {
            while (listener_.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener_.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    lock (lock_) Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    Reply(context, 500, Encoding.UTF8.GetBytes(e.Message));
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            if (context.Request.HttpMethod == "GET")
            {
                Reply(context, 200, BlankPng);
                return;
            }
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }
            string path = context.Request.Url.AbsolutePath.Trim('/');
            switch (path)
            {
                case "version":
                    int version;
                    bool current = int.TryParse((string)ParseBody(body)["version"], out version) && version >= MinimumVersion;
                    Reply(context, 200, Json(Answer(current ? 0 : UpdateVersion)));
                    return;
                case "session/token":
                    string token = Guid.NewGuid().ToString("N");
                    tokens_.Add(token);
                    Reply(context, 200, Json(Answer(0, new JsonObject { ["token"] = token })));
                    return;
                case "native/session":
                    NativeSession(context, ParseBody(body));
                    return;
                case "session/update":
                    SessionUpdate(context, ParseBody(body));
                    return;
            }
            if (path == "test")
            {
                Echo(context, body);
                return;
            }
            int slash = path.LastIndexOf('/');
            Session session;
            MethodInfo api;
            if (slash < 0 || !sessions_.TryGetValue(path.Substring(slash + 1), out session))
            {
                Reply(context, 401, Encoding.UTF8.GetBytes("no such session"));
                return;
            }
            if (!apis_.TryGetValue(path.Substring(0, slash), out api))
            {
                Reply(context, 404, Encoding.UTF8.GetBytes("no such api"));
                return;
            }
            byte[] plain = Native.Decrypt(body, session.Key);
            if (plain == null)
            {
                Reply(context, 400, Encoding.UTF8.GetBytes("not sealed with the session key"));
                return;
            }
            JsonObject answer = session.User.CurrentSession != path.Substring(slash + 1)
                ? Answer(UserNotFound)
                : (JsonObject)api.Invoke(this, new object[] { session.User, ParseBody(plain) });
            Reply(context, 200, Native.Encrypt(Json(answer), session.Key));
        }

        /// <summary>The bridge: a device (its UUID) with a token from session/token gets a shared key.</summary>
        private void NativeSession(HttpListenerContext context, JsonObject request)
        {
            string uuid = (string)request["UUID"];
            if (!tokens_.Remove((string)request["nativeToken"] ?? string.Empty) || string.IsNullOrEmpty(uuid))
            {
                Reply(context, 403, Encoding.UTF8.GetBytes("no such token"));
                return;
            }
            string id = Guid.NewGuid().ToString("N");
            string key = Guid.NewGuid().ToString("N");
            nativeSessions_[id] = new KeyValuePair<string, string>(uuid, key);
            Reply(context, 200, Json(new JsonObject { ["nativeSessionId"] = id, ["sharedSecurityKey"] = key }));
        }

        /// <summary>The game session of the device; the answer is sealed with its shared key.</summary>
        private void SessionUpdate(HttpListenerContext context, JsonObject request)
        {
            KeyValuePair<string, string> native;
            string id = (string)request["nativeSessionId"] ?? string.Empty;
            if (!nativeSessions_.TryGetValue(id, out native))
            {
                Reply(context, 403, Encoding.UTF8.GetBytes("no such native session"));
                return;
            }
            nativeSessions_.Remove(id);
            User user;
            if (!users_.TryGetValue(native.Key, out user))
            {
                user = new User(users_.Count + 1, Now);
                users_[native.Key] = user;
            }
            string session = Guid.NewGuid().ToString("N");
            sessions_[session] = new Session { Key = native.Value, User = user };
            user.CurrentSession = session;
            Reply(context, 200, Native.Encrypt(Json(Answer(0, new JsonObject { ["session"] = session })), native.Value));
        }

        /// <summary>
        /// The test API of the client's HTTP test scene: answers what it was sent, sealed again
        /// with the session key that opens it, or as it came when no key does.
        /// </summary>
        private void Echo(HttpListenerContext context, byte[] body)
        {
            foreach (Session session in sessions_.Values)
            {
                byte[] plain = Native.Decrypt(body, session.Key);
                if (plain != null)
                {
                    Reply(context, 200, Native.Encrypt(plain, session.Key));
                    return;
                }
            }
            Reply(context, 200, body);
        }

        /// <summary>An answer with its status code and the server time.</summary>
        public static JsonObject Answer(int code, JsonObject body = null)
        {
            JsonObject answer = body ?? new JsonObject();
            answer["status"] = new JsonObject { ["code"] = code };
            answer["serverTime"] = Now;
            return answer;
        }

        private static JsonObject ParseBody(byte[] body)
        {
            try
            {
                return JsonNode.Parse(Encoding.UTF8.GetString(body)) as JsonObject ?? new JsonObject();
            }
            catch (Exception)
            {
                return new JsonObject();
            }
        }

        private static byte[] Json(JsonObject answer)
        {
            return Encoding.UTF8.GetBytes(answer.ToJsonString());
        }

        private static void Reply(HttpListenerContext context, int status, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Unity stand-in runs one player loop: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the app anew on the Unity stand-in, with its own data folder and signed out
    /// of Facebook, against the game server stand-in, which runs on 127.0.0.1 for the whole test
    /// run.
    /// </summary>
    public abstract class StandInTest : IDisposable
    {
        private static GameServer.Server server_;
        private readonly string dataRoot_;

        protected StandInTest()
        {
            if (server_ == null)
            {
                server_ = new GameServer.Server(FreePort());
                server_.Start();
            }
            ServerUrl = "http://127.0.0.1:" + server_.Port;
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", ServerUrl);
            dataRoot_ = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Restart(dataRoot_);
            Facebook.Unity.FB.NewUser();
        }

        protected static string ServerUrl { get; private set; }

        public void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(dataRoot_)) Directory.Delete(dataRoot_, true);
        }

        protected static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs frames until the condition holds; fails the test when it does not in time.</summary>
        protected static void RunUntil(Func<bool> condition, float seconds = 20f)
        {
            Assert.True(Host.RunUntil(condition, seconds), "the condition did not come true in time");
        }

        /// <summary>Loads a scene as Unity's first scene load does, and waits for it.</summary>
        protected static void Load(string level)
        {
            Application.LoadLevel(level);
            RunUntil(() => Application.loadedLevelName == level);
        }

        /// <summary>
        /// Ends the app and starts it again, with the data of the given folder: a new process,
        /// so the app's own static data is gone too.
        /// </summary>
        protected static void Restart(string dataRoot = null)
        {
            string root = dataRoot ?? Host.DataRoot;
            Host.Reset();
            Host.DataRoot = root;
            Example.Scenes.Register();
            typeof(LocalData.LocalData).GetField("instance_", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(ConnectionData).GetField("instance_", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>Boots to the title and runs its first frame.</summary>
        protected static void BootToTitle()
        {
            Load("BootScene");
            RunUntil(() => Application.loadedLevelName == "Title");
            Host.Frame();
        }

        /// <summary>
        /// Boots to the title (signing in with Facebook when asked), puts the player's server state
        /// where the test needs it, past the tutorial, then presses Play (confirming the terms on
        /// first boot) and waits for Home.
        /// </summary>
        protected static void LoginToHome(bool facebook = false, Action<GameServer.User> setUp = null)
        {
            BootToTitle();
            if (facebook) GameObject.Find("FacebookLogin").GetComponent<Button>().onClick.Invoke();
            GameServer.User user = ServerUser();
            if (setUp != null) setUp(user);
            if (!user.Stages.ContainsKey(1)) user.Stages[1] = new[] { 1000, 1 };
            GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
            GameObject terms = GameObject.Find("TermsService");
            if (terms != null) terms.transform.Find("Confirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Application.loadedLevelName == "Home");
            Host.Frame();
        }

        /// <summary>The server stand-in's state of this device's player.</summary>
        protected static GameServer.User ServerUser()
        {
            object users = typeof(GameServer.Server).GetField("users_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server_);
            return ((System.Collections.Generic.Dictionary<string, GameServer.User>)users)[Utility.PlayerPrefsWrapper.UUID];
        }

        protected static GameObject ErrorDialog { get { return GameObject.Find("NetAPI").transform.Find("ConnectionLayer/ErrorDialog").gameObject; } }

        protected static string DialogText(string label)
        {
            return ErrorDialog.GetComponentsInChildren<Text>().First(t => t.name == label).text;
        }

        /// <summary>Presses the error dialog's button.</summary>
        protected static void PressDialogButton()
        {
            ErrorDialog.GetComponentsInChildren<Button>().First().onClick.Invoke();
        }
    }
}

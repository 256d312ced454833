/*
 * Exercises the network layer against the test server: the version check on boot, session
 * creation, loading and caching of masters, the HTTP test scene, the task queue, and the error
 * paths. Failures come from three sources: pointing GAME_SERVER_URL at a free port where nothing
 * listens, a server started by the test itself, or a listener that answers with HTML. Before a
 * retry the URL is set back to ServerUrl, so the retried call succeeds. Tests wait on the
 * connecting mask, the error dialog or the loaded scene by running frames with RunUntil. The
 * private Press drives the HTTP test scene through its GUI.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Text;
using beans;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The network layer: boot's version check, the session, the masters, the HTTP test scene, and their errors.</summary>
    public class NetworkTests : StandInTest
    {
        [Fact]
        public void BootChecksTheVersionOnceThenLoadsTheDownloadScene()
        {
            Load("BootScene");
            // The connecting mask shows while the check is sent; after a good answer it stays off.
            bool sent = false, answered = false, again = false;
            // Each frame, again is updated before answered and answered before sent, so each flag
            // only sees the earlier ones from past frames. The mask showing sets sent, a later
            // frame without it sets answered, and any mask after that sets again, which would
            // reveal a second check.
            RunUntil(() =>
            {
                bool mask = NetAPI.Instance.IsShowMask();
                again |= answered && mask;
                answered |= sent && !mask;
                sent |= mask;
                return Application.loadedLevelName == "DownloadScene";
            });
            Assert.True(answered);
            Assert.False(again);
            Assert.Equal(GlobalValue.enumMapRetType.type_boot, GlobalValue.Instance.mapRetType);
        }

        [Fact]
        public void OldAppIsSentToTheStoreAndEnds()
        {
            // The test's own server on a free port answers the version check with an update
            // request. It is stopped in finally so a failing assert does not leave the port held.
            GameServer.Server server = new GameServer.Server(FreePort(), int.MaxValue);
            server.Start();
            try
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + server.Port);
                Load("BootScene");
                RunUntil(() => ErrorDialog.activeSelf);
                Assert.Equal("バージョンアップ", DialogText("Header"));
                Assert.Equal("ストア", DialogText("ButtonText"));

                // The store's button opens the store and ends the app: no check is sent again.
                PressDialogButton();
                Assert.True(Host.Ended);
                // Running frames with a limit of 1 must return false: the dialog never shows
                // again.
                Assert.False(Host.RunUntil(() => ErrorDialog.activeSelf, 1f));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void DownloadBarOnlyMovesForwardToTheTitle()
        {
            // Persistent is called before loading, as in every test here that loads a scene other
            // than boot or calls NetAPI directly.
            Example.Scenes.Persistent();
            Load("DownloadScene");
            UnityEngine.UI.Slider bar = GameObject.Find("Slider").GetComponent<UnityEngine.UI.Slider>();
            float last = 0f;
            bool back = false;
            RunUntil(() =>
            {
                // A bar value below the previous frame's value marks a step back. The last value
                // seen before the title loads must be full, 1.
                back |= bar.value < last;
                last = bar.value;
                return Application.loadedLevelName == "Title";
            });
            Assert.False(back);
            Assert.Equal(1f, last);
        }

        [Fact]
        public void ServerStoppedDuringTheDownloadIsWaitedForAndTheDownloadEndsAtTheTitle()
        {
            Example.Scenes.Persistent();
            Load("DownloadScene");
            RunUntil(() => NetManager.Instance.GetSessionCreateState() == NetManager.enumSessionState.success);
            // Once the session exists, later calls go to a free port where nothing listens, so the
            // stage master fails.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort());
            // The stage master fails: the mask lifts, and the step is sent again.
            RunUntil(() => !NetAPI.Instance.IsShowMask());
            // With the URL restored, the failed step is sent again and the download goes on to the
            // title.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", ServerUrl);
            RunUntil(() => Application.loadedLevelName == "Title");
        }

        [Fact]
        public void SessionKeyOpensTheNextCall()
        {
            Example.Scenes.Persistent();
            bool created = false;
            NetAPI.Instance.CreateSession(() => created = true, true);
            // With true as the second argument, the mask shows as soon as the call is made, before
            // any answer.
            Assert.True(NetAPI.Instance.IsShowMask());
            RunUntil(() => created);

            StageMaster.Response answer = null;
            StageMaster.Request request = new StageMaster.Request();
            request.SetSerialNo_(0);
            // With serial number 0 the server sends all six stages with status code 0, and the
            // mask is off again once the answer is in.
            NetAPI.Instance.RunStageMasterAPI(request, response => answer = response);
            RunUntil(() => answer != null);
            Assert.Equal(0, answer.GetStatus_().GetCode_());
            Assert.Equal(6, answer.GetStage_().Count);
            Assert.False(NetAPI.Instance.IsShowMask());
        }

        [Fact]
        public void MastersAreStoredAndTheCachedOneIsKept()
        {
            Example.Scenes.Persistent();
            CreateSession();
            MasterDataManager masters = MasterDataManager.Instance;
            int loaded = 0;
            // The stage master is loaded alone first. The other three are started together, and
            // all four callbacks bring the count to 4.
            masters.LoadStageMaster(() => loaded++, null, true, true);
            RunUntil(() => loaded == 1);
            masters.LoadItemMaster(() => loaded++, null, true, true);
            masters.LoadBingoMaster(() => loaded++, null, true, true);
            masters.LoadProductMaster(() => loaded++, null, true, true);
            RunUntil(() => loaded == 4);
            Assert.Equal(6, masters.StageData.Count);
            Assert.Equal(3, masters.ItemData.Count);
            Assert.Single(masters.BingoData);
            Assert.Equal(2, masters.ProductData.Count);
            // Each master is saved to a file, which is checked here for the product master.
            Assert.True(File.Exists(LoadFilePath.ProductMasterFilePath));

            // The next load sends the cached serial number, and the server's "not updated" keeps
            // the cached copy (marked here, to tell it from a new download).
            File.WriteAllText(LoadFilePath.StageMasterFilePath, File.ReadAllText(LoadFilePath.StageMasterFilePath).Replace("Stage 1", "Cached 1"));
            masters.LoadStageMaster(() => loaded++, null, true, true);
            RunUntil(() => loaded == 5);
            // Reading the marked name shows that the file's copy was kept rather than replaced.
            Assert.Equal("Cached 1", masters.StageData[1].GetName_());
        }

        [Fact]
        public void HttpTestScenePostsGetsAndCreatesASession()
        {
            Load("TestMain");
            Press("SESSION");
            // SESSION must leave the session state at success before any JSON is posted.
            Assert.Equal(NetManager.enumSessionState.success, NetManager.Instance.GetSessionCreateState());

            GUI.Type("JSON:", "{\"id\":7,\"name\":\"ゆう\"}");
            Press("POST");
            // The last shown text must end with the typed JSON twice, on two lines.
            Assert.EndsWith("{\"id\":7,\"name\":\"ゆう\"}\n{\"id\":7,\"name\":\"ゆう\"}", GUI.Shown.Last());

            Press("GET");
            Assert.Contains("PNG", GUI.Shown.Last());
        }

        [Fact]
        public void UnreachableServerIsRetriedThenOffersTheRetryDialog()
        {
            Example.Scenes.Persistent();
            string server = ServerUrl;
            // Nothing listens on a fresh free port, so the version check keeps failing until the
            // retry dialog shows. No answer reaches the callback meanwhile.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort());
            VersionCheck.Response answer = null;
            VersionCheck.Request request = new VersionCheck.Request();
            request.SetVersion_("1");
            NetAPI.Instance.RunVersionCheck(request, response => answer = response, null, true, true);
            RunUntil(() => ErrorDialog.activeSelf);
            Assert.Equal("リトライ", DialogText("ButtonText"));
            Assert.Null(answer);

            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server);
            // Once the URL is back, retry resends the check; the answer arrives and the dialog
            // closes.
            PressDialogButton();
            RunUntil(() => answer != null);
            Assert.False(ErrorDialog.activeSelf);
        }

        [Fact]
        public void FullQueueRefusesARequest()
        {
            NetManager net = NetManager.Instance;
            // The queue holds 100 tasks. Each POST gets the next free index, 0 to 99, and the
            // 101st gets -1.
            for (int i = 0; i < 100; i++) Assert.Equal(i, net.SetNetworkTask_POST("https://api.game.example", "version", "{}", 5, 1, false));
            Assert.Equal(-1, net.SetNetworkTask_POST("https://api.game.example", "version", "{}", 5, 1, false));
            // Resetting task 0 frees its slot, so a GET takes index 0 again.
            net.ResetNetworkTask(0);
            Assert.Equal(0, net.SetNetworkTask_GET("https://api.game.example", "version", 5, 1, false));
        }

        [Fact]
        public void AnswerThatIsNotJsonFallsBackToCode9999()
        {
            Example.Scenes.Persistent();
            int port = FreePort();
            using (HttpListener busy = new HttpListener())
            {
                busy.Prefixes.Add("http://127.0.0.1:" + port + "/");
                busy.Start();
                // BeginGetContext is called once, so only the first request is answered, with an
                // HTML page and the default status.
                busy.BeginGetContext(result =>
                {
                    HttpListenerResponse response = busy.EndGetContext(result).Response;
                    byte[] page = Encoding.UTF8.GetBytes("<html>busy</html>");
                    response.OutputStream.Write(page, 0, page.Length);
                    response.Close();
                }, null);
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
                NetAPI.Status? status = null;
                NetAPI.Instance.RunVersionCheck(new VersionCheck.Request(), response => { }, s => status = s, true, true);
                RunUntil(() => ErrorDialog.activeSelf);
                // An answer that is not JSON gives code 9999 in the message. The status callback
                // reports StatusError once the button is pressed.
                Assert.Contains("エラー（9999）", DialogText("Message"));
                PressDialogButton();
                Assert.Equal(NetAPI.Status.StatusError, status);
            }
        }

        /// <summary>Presses a button of the HTTP test scene and waits until it is back in its main loop.</summary>
        private static void Press(string button)
        {
            // The screen must show the main loop before the click, leave it while the button's
            // work runs, then show it again. Without the middle wait, the last wait could pass
            // before the click is handled.
            Func<bool> idle = () => GUI.Shown.Contains("Phase:MainLoop");
            RunUntil(idle);
            GUI.Click(button);
            RunUntil(() => !idle());
            RunUntil(idle);
        }

        private static void CreateSession()
        {
            // Opens a session, with false as the second argument, and runs frames until its
            // callback. The master loads in MastersAreStoredAndTheCachedOneIsKept need it first.
            bool created = false;
            NetAPI.Instance.CreateSession(() => created = true, false);
            RunUntil(() => created);
        }
    }
}

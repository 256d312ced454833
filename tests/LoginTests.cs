using System.IO;
using System.Reflection;
using beans;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The title and the login sequence, as a guest and with Facebook.</summary>
    public class LoginTests : StandInTest
    {
        [Fact]
        public void GuestLoginFillsTheConnectionData()
        {
            BootToTitle();
            RunLoginSequence();

            ConnectionData data = ConnectionData.Instance;
            Assert.Equal(1, data.DeepestStageID);
            Assert.True(data.IsTutorial);
            Assert.Equal(100, data.GoldCount);
            Assert.Equal(5, data.GetLifeStatus().currentLife_);
            Assert.Single(data.MessageList);
            Assert.Equal(2, data.InfoList.Count);
            Assert.False(NetAPI.Instance.IsShowMask());
        }

        [Fact]
        public void TermsAreShownOnFirstBootOnly()
        {
            BootToTitle();
            Press("PlayButton");
            GameObject terms = GameObject.Find("TermsService");
            Assert.NotNull(terms);
            Assert.False(NetAPI.Instance.IsShowMask());
            terms.transform.Find("Confirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Application.loadedLevelName == "InGameScene");

            Restart();
            BootToTitle();
            Press("PlayButton");
            Assert.Null(GameObject.Find("TermsService"));
            RunUntil(() => Application.loadedLevelName == "InGameScene");
        }

        [Fact]
        public void FacebookLoginLoadsUserFriendsAndTheirProgress()
        {
            BootToTitle();
            Press("FacebookLogin");
            Play();
            long friendId = FacebookController.Instance.UserID;

            Restart(Path.Combine(Host.DataRoot, "player"));
            Facebook.Unity.FB.NewUser();
            Facebook.Unity.FB.AddFriend(friendId.ToString(), "Friend");
            BootToTitle();
            Press("FacebookLogin");
            Assert.True(FacebookController.Instance.IsLogin());
            Assert.True(GameObject.Find("FacebookLogout").activeSelf);
            Assert.True(Utility.PlayerPrefsWrapper.FacebookConnect);
            Play();

            Assert.NotEqual(friendId, FacebookController.Instance.UserID);
            Assert.Equal(1, FacebookController.Instance.FriendCount);
            Assert.Equal(1, ConnectionData.Instance.FrinedStageProgress(friendId));
        }

        [Fact]
        public void AnswerWithAnErrorCodeGoesThroughTheDialogBackToTitle()
        {
            BootToTitle();
            RunLoginSequence();
            // Another sign-in of the same player replaces this session on the server.
            NetManager net = NetManager.Instance;
            string session = (string)typeof(NetManager).GetField("sessionKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(net);
            string key = (string)typeof(NetManager).GetField("sharedSecurityKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(net);
            bool replaced = false;
            NetAPI.Instance.CreateSession(() => replaced = true, false);
            RunUntil(() => replaced);
            net.SetSessionKey(session);
            net.SetSharedSecurityKey(key);
            Application.LoadLevel("Home");
            Host.Frame();

            Login.Response answer = null;
            NetAPI.Instance.RunLoginAPI(new Login.Request(), response => answer = response, true, false, null);
            RunUntil(() => ErrorDialog.activeSelf);
            Assert.Equal("別の端末でログインしました。\nタイトル画面に戻ります。", DialogText("Message"));
            Assert.Null(answer);
            PressDialogButton();
            RunUntil(() => Application.loadedLevelName == "Title");
            Assert.Equal(GlobalValue.enumMapRetType.type_boot, GlobalValue.Instance.mapRetType);
        }

        /// <summary>Presses Play, confirms the terms, and waits for the tutorial to load.</summary>
        private static void Play()
        {
            Press("PlayButton");
            GameObject.Find("TermsService").transform.Find("Confirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Application.loadedLevelName == "InGameScene");
        }

        private static void Press(string button)
        {
            GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        }
    }
}

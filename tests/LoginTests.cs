/*
 * Drives the title scene through its buttons and checks what a login leaves behind: the connection
 * data after a guest login, the terms window shown only once, the title's web pages and options,
 * and a Facebook login that loads friends and their stage progress. Each test boots to the title,
 * presses buttons by their object names, and runs frames until a scene loads or a dialog shows.
 * Play and Press are the shared steps. To reach the error dialogs, one test points the server URL
 * at a port where nothing listens and another restores old session keys.
 */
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
            // On a first boot the guest lands in the tutorial at stage 1. The counts below are
            // what the login fills in, and the connecting mask must be off once the game scene has
            // loaded.
            BootToTitle();
            Play();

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
            // On a first boot, pressing Play shows the terms window instead of going on, and no
            // connecting mask covers it.
            GameObject terms = GameObject.Find("TermsService");
            Assert.NotNull(terms);
            Assert.False(NetAPI.Instance.IsShowMask());
            terms.transform.Find("Confirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Application.loadedLevelName == "InGameScene");

            // After the terms were confirmed, the next boot must not ask for them again, and Play
            // goes straight to the game scene.
            Restart();
            BootToTitle();
            Press("PlayButton");
            Assert.Null(GameObject.Find("TermsService"));
            RunUntil(() => Application.loadedLevelName == "InGameScene");
        }

        [Fact]
        public void TitleShowsTheVersionAndOpensThePromotionTheTermsAndTheOptions()
        {
            BootToTitle();
            Assert.Matches(@"^Ver \d", GameObject.Find("AppVersion").GetComponent<Text>().text);
            // The page is reached through its parent and kept, because GameObject.Find only
            // returns active objects and the page is closed between its two openings. The same
            // page shows both the promotion and the terms.
            GameObject page = GameObject.Find("WebView").transform.Find("Page").gameObject;
            Press("EMark");
            Assert.Equal("イチオシゲーム", page.transform.Find("Title").GetComponent<Text>().text);
            page.transform.Find("Close").GetComponent<Button>().onClick.Invoke();

            Press("PlayButton");
            GameObject.Find("TermsService").transform.Find("Terms").GetComponent<Button>().onClick.Invoke();
            Assert.True(page.activeSelf);
            Assert.Equal("利用規約", page.transform.Find("Title").GetComponent<Text>().text);
            page.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
            // Cancel closes the terms window without starting the game, so the title's option
            // button can be pressed next.
            GameObject.Find("TermsService").transform.Find("Cancel").GetComponent<Button>().onClick.Invoke();

            Press("OptionButton");
            GameObject options = GameObject.Find("OptionWindow");
            // Setting the slider value fires its change event, which must write SeVolume into the
            // stored settings at once.
            options.transform.Find("Se").GetComponent<Slider>().value = 0.5f;
            Assert.Equal(0.5f, Utility.PlayerPrefsWrapper.SeVolume);
            options.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
            Assert.False(options.activeSelf);
        }

        [Fact]
        public void FacebookLoginLoadsUserFriendsAndTheirProgress()
        {
            BootToTitle();
            Press("FacebookLogin");
            Play();
            // The first player's id is kept so it can be added as a friend of a second, new
            // Facebook user.
            long friendId = FacebookController.Instance.UserID;

            // Restarting on another data root gives a second player with no saved data, while the
            // server still holds the first one.
            Restart(Path.Combine(Host.DataRoot, "player"));
            Facebook.Unity.FB.NewUser();
            Facebook.Unity.FB.AddFriend(friendId.ToString(), "Friend");
            BootToTitle();
            Press("FacebookLogin");
            Assert.True(FacebookController.Instance.IsLogin());
            Assert.True(GameObject.Find("FacebookLogout").activeSelf);
            Assert.True(Utility.PlayerPrefsWrapper.FacebookConnect);
            Play();

            // The second user has a new id, sees exactly the one friend, and gets that friend's
            // deepest stage, 1.
            Assert.NotEqual(friendId, FacebookController.Instance.UserID);
            Assert.Equal(1, FacebookController.Instance.FriendCount);
            Assert.Equal(1, ConnectionData.Instance.FrinedStageProgress(friendId));
        }

        [Fact]
        public void FacebookLoginWithTheServerUnreachableGoesOnWithoutThePictureToTheRetryDialog()
        {
            BootToTitle();
            Press("FacebookLogin");
            // The URL is set only after the Facebook login, so only the calls made after Play go
            // to a port where nothing listens. The flow must still reach the retry dialog.
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort());
            Press("PlayButton");
            GameObject.Find("TermsService").transform.Find("Confirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => ErrorDialog.activeSelf);

            // With the real server back, the dialog's button resends the call and the game scene
            // loads.
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", ServerUrl);
            PressDialogButton();
            RunUntil(() => Application.loadedLevelName == "InGameScene");
        }

        [Fact]
        public void FacebookSignInOutlastsARestartWithTheSameId()
        {
            LoginToHome(true);
            long id = FacebookController.Instance.UserID;
            // Restarting on the same data root keeps the sign-in. The second login must reuse the
            // id, and the server's user must carry it as its Facebook id.
            Restart(Host.DataRoot);
            LoginToHome();
            Assert.Equal(id, FacebookController.Instance.UserID);
            Assert.Equal(id, ServerUser().FacebookId);
        }

        [Fact]
        public void AnswerWithAnErrorCodeGoesThroughTheDialogBackToTitle()
        {
            LoginToHome();
            // Another sign-in of the same player replaces this session on the server.
            NetManager net = NetManager.Instance;
            // Both keys are read from private fields before a new session replaces them on the
            // server.
            string session = (string)typeof(NetManager).GetField("sessionKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(net);
            string key = (string)typeof(NetManager).GetField("sharedSecurityKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(net);
            bool replaced = false;
            NetAPI.Instance.CreateSession(() => replaced = true, false);
            RunUntil(() => replaced);
            // Putting the old keys back makes the next call use the replaced session, which the
            // server answers with an error code.
            net.SetSessionKey(session);
            net.SetSharedSecurityKey(key);

            Press("OptionButton");
            Press("PushSetting");
            RunUntil(() => ErrorDialog.activeSelf);
            Assert.Equal("別の端末でログインしました。\nタイトル画面に戻ります。", DialogText("Message"));
            // The failed push setting call leaves Notification reading true.
            Assert.True(Utility.PlayerPrefsWrapper.Notification);
            PressDialogButton();
            // The dialog's button returns to the title and marks the return as a boot.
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

        /// <summary>Presses the button of that name that shows.</summary>
        private static void Press(string button)
        {
            // Find only sees active objects, so the button must be showing. A hidden or missing
            // one fails with a null reference.
            GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        }
    }
}

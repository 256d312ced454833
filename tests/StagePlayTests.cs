using System.Linq;
using beans;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The stage play: stage select, the InGameScene's start and end, continue, items and bingo,
    /// each run from where the player starts it; the puzzle is played by touch (Example.Player).
    /// </summary>
    public class StagePlayTests : StandInTest
    {
        [Fact]
        public void TutorialPlayedByTouchClearsByAreaAndOpensStageTwo()
        {
            BootAndPlay();
            Assert.True(Example.Player.Play());
            int score = int.Parse(Find<Text>(GameObject.Find("ResultClear(Clone)"), "Score").text);
            Assert.True(score > 0);
            Example.Player.Press("ResultClear(Clone)", "NextButton");
            RunUntil(() => Application.loadedLevelName == "Home");
            Assert.Equal(GlobalValue.enumMapRetType.type_tutorial, GlobalValue.Instance.mapRetType);
            Assert.Equal(2, ConnectionData.Instance.DeepestStageID);
            Assert.Equal(score, ConnectionData.Instance.Stages[1].GetScore_());
            Assert.Equal(score, ServerUser().Stages[1][0]);
            Host.Frame();
            TouchTheTutorialMapTwice();
            RunUntil(() => StageWindow().activeSelf);
            Assert.Equal("ステージStage 2", Find<Text>(StageWindow(), "Level").text);
        }

        [Fact]
        public void PlayOnTheStageWindowSpendsALifeAndLoadsTheStage()
        {
            PlayerAtHome();
            // The ranking has the player's own row.
            RunUntil(() => StageWindow().GetComponentsInChildren<Home.RankingContent>().Length == 1);
            Assert.Equal("あなた", Find<Text>(StageWindow(), "Name").text);
            Press(StageWindow(), "PlayButton");
            RunUntil(() => Application.loadedLevelName == "InGameScene");
            Assert.Equal(2, GlobalValue.Instance.selectedStageID);
            Assert.Equal(ServerUser().StageSession, ConnectionData.Instance.StageSession);
            Assert.Equal(3, ServerUser().Lives(GameServer.Server.Now));
            Assert.Equal(3, ConnectionData.Instance.GetLifeStatus().currentLife_);
        }

        [Fact]
        public void StageWindowOfAFacebookPlayerRanksTheFriendsScoresAndMineScrollsToThePlayer()
        {
            BootAndPlay(facebook: true);
            int friendScore = ClearTheStage(100f);
            long friendId = FacebookController.Instance.UserID;

            Host.Reset();
            Host.DataRoot = System.IO.Path.Combine(Host.DataRoot, "player");
            Example.Scenes.Register();
            Facebook.Unity.FB.NewUser();
            Facebook.Unity.FB.AddFriend(friendId.ToString(), "Friend");
            BootAndPlay(facebook: true);
            // This player makes only small circles: a lower score than the friend's.
            int score = ClearTheStage(3f);
            Host.Frame();
            TapMapStage(1);
            RunUntil(() => StageWindow().GetComponentsInChildren<Home.RankingContent>().Length == 2);
            Assert.Equal(new[] { "1:Friend:" + friendScore, "2:" + FacebookController.Instance.UserName + ":" + score }, StageWindow()
                .GetComponentsInChildren<Home.RankingContent>().Select(r => Find<Text>(r.gameObject, "Rank").text + ":"
                + Find<Text>(r.gameObject, "Name").text + ":" + Find<Text>(r.gameObject, "Score").text));
            // Mine scrolls the list to the player's row, the last: to the list's end (two rows of
            // 100 with 10 between, 150 in view), not past it.
            Press(StageWindow(), "MineButton");
            Assert.Equal(-60f, Find<RectTransform>(StageWindow(), "Content").anchoredPosition.y);
        }

        [Fact]
        public void EnemyBouncesInsideTheFrameAndTimeUpWithoutContinueFailsTheStageBackToHome()
        {
            PlayStage2();
            // Stage 2's enemy starts at (0, 2) heading up; the walls' inner faces are at x ±3.5 and
            // y ±4.5, and the enemy is 1 across.
            float lowest = 2f, highest = 2f;
            RunUntil(() =>
            {
                Vector3 enemy = Enemy().position;
                Assert.InRange(enemy.x, -3f, 3f);
                Assert.InRange(enemy.y, -4f, 4f);
                lowest = System.Math.Min(lowest, enemy.y);
                highest = System.Math.Max(highest, enemy.y);
                return GameObject.Find("ContinueWindow(Clone)") != null;
            }, 120f);
            Assert.True(highest > 3.5f && lowest < -3.5f);
            GameObject continueWindow = TimeUp();
            Press(continueWindow, "CloseButton");
            // The result takes its buttons once it has shown for a second.
            RunUntil(() => GameObject.Find("ResultFaild(Clone)") != null && GameMain().checkGameMainStateStep() == 2);
            Press(GameObject.Find("ResultFaild(Clone)"), "CloseButton");
            RunUntil(() => Application.loadedLevelName == "Home");
            Assert.Equal(GlobalValue.enumMapRetType.type_failed, GlobalValue.Instance.mapRetType);
            Assert.False(ServerUser().Stages.ContainsKey(2));
            Assert.Equal(100, ServerUser().Gold);
        }

        [Fact]
        public void EnemyThatMeetsTheHeldCircleBreaksItAndResetsTheChain()
        {
            PlayStage2();
            // Two circles in the lower corners make a chain, which the header shows.
            Hold(new Vector3(-2.5f, -3.5f), 10);
            Hold(new Vector3(2.5f, -3.5f), 10);
            GameObject chain = GameObject.Find("UIHead(Clone)").transform.Find("Chain").gameObject;
            Assert.True(chain.activeSelf);
            // A finger held in the enemy's way, below it: the enemy comes down onto the circle.
            Host.SetTouch(0, Example.Player.ToScreen(new Vector3(0, -2f)));
            Host.Frame();
            Assert.NotNull(GameObject.Find("MyCircle(Clone)"));
            RunUntil(() => GameObject.Find("MyCircle(Clone)") == null, 10f);
            Assert.False(chain.activeSelf);
            Host.SetTouch(0, null);
            Host.Frame();
            Host.Frame();
            Assert.Equal(2, GameObject.Find("InGameMain(Clone)").transform.Find("Circle").childCount);
        }

        [Fact]
        public void EnemyTurnsAwayFromAPlacedCircleInItsWay()
        {
            PlayStage2();
            // While the enemy goes up, a circle is grown below it, in its way back down.
            Hold(new Vector3(0, -3.5f), 20);
            Transform circle = GameObject.Find("Circle(Clone)").transform;
            float lowest = 10f, since = -10f;
            for (int frame = 0; frame < 300; frame++)
            {
                Host.Frame();
                Vector3 enemy = Enemy().position;
                Assert.True(Vector2.Distance(enemy, circle.position) >= (circle.localScale.x + 1f) / 2f - 0.01f, "the enemy went into the circle");
                since = enemy.y < lowest ? enemy.y : System.Math.Max(since, enemy.y);
                lowest = System.Math.Min(lowest, enemy.y);
            }
            // It came down to the circle, then went back up.
            Assert.True(lowest < circle.position.y + circle.localScale.x / 2f + 1f && since > lowest + 1f);
        }

        [Fact]
        public void BackKeyPausesTheStageAndGivingUpFailsItWithoutAContinue()
        {
            PlayStage2();
            Host.PressKey(KeyCode.Escape);
            GameObject option = null;
            RunUntil(() => (option = GameObject.Find("InGameOptionWindow(Clone)")) != null);
            Press(option, "GiveUpButton");
            RunUntil(() => GameObject.Find("ResultFaild(Clone)") != null && GameMain().checkGameMainStateStep() == 2);
            Assert.Null(GameObject.Find("ContinueWindow(Clone)"));
            Press(GameObject.Find("ResultFaild(Clone)"), "CloseButton");
            RunUntil(() => Application.loadedLevelName == "Home");
            Assert.Equal(GlobalValue.enumMapRetType.type_failed, GlobalValue.Instance.mapRetType);
        }

        [Fact]
        public void ContinueSpendsGoldAddsTimeAndWhenShortOpensTheBirthThenGoldWindow()
        {
            PlayStage2();
            GameObject continueWindow = TimeUp();
            Press(continueWindow, "OKButton");
            RunUntil(() => GameObject.Find("ContinueCompleteWindow(Clone)") != null);
            Assert.Equal(10, ServerUser().Gold);
            Assert.Equal(10, ConnectionData.Instance.GoldCount);
            Press(GameObject.Find("ContinueCompleteWindow(Clone)"), "OKButton");
            // The countdown runs again before the play goes on.
            RunUntil(() => !continueWindow.activeSelf && GameObject.Find("InGameBeginTitle(Clone)") != null);
            RunUntil(() => GameMain().GetContinueCount() == 1 && GameObject.Find("InGameBeginTitle(Clone)") == null);
            Assert.InRange(GameMain().GetLeftTime(), 14f, 15f);

            continueWindow = TimeUp();
            Press(continueWindow, "OKButton");
            RunUntil(() => GameObject.Find("BirthWindow(Clone)") != null);
            Assert.Equal(10, ServerUser().Gold);
            Assert.True(continueWindow.activeSelf);
        }

        [Fact]
        public void ContinueByVideoWhenTheServerOffersAdsSpendsAnAdAndNoGold()
        {
            PlayStage2(ads: 1);
            GameObject continueWindow = TimeUp();
            Assert.True(Find<Transform>(continueWindow, "MoveContinue").gameObject.activeSelf);
            Assert.Equal("1", Find<Text>(continueWindow, "RestCount").text);
            Press(continueWindow, "OKButton");
            RunUntil(() => GameObject.Find("ContinueCompleteWindow(Clone)") != null);
            Assert.Equal(0, ServerUser().Ads);
            Assert.Equal(100, ServerUser().Gold);
            Assert.Equal(100, ConnectionData.Instance.GoldCount);
            Assert.False(ConnectionData.Instance.IsUseAdvertisment);
        }

        [Fact]
        public void StageClearSendsTheScoreKeepsTheBestAndOpensTheNextStage()
        {
            PlayStage2();
            // Circles of up to 2 in a chain score more than one large circle.
            int best = ClearTheStage(2f);
            int grade = ConnectionData.Instance.Stages[2].GetGrade_();
            Assert.Equal(GlobalValue.enumMapRetType.type_clear, GlobalValue.Instance.mapRetType);
            Assert.Equal(new[] { best, grade }, ServerUser().Stages[2]);
            Assert.Equal(3, ConnectionData.Instance.DeepestStageID);
            // The player walks to stage 3, whose window then opens.
            RunUntil(() => StageWindow().activeSelf && Find<Text>(StageWindow(), "Level").text == "ステージStage 3");

            // A replay with one large circle scores less, and the best score and grade stay, on the
            // server and on the map. The stage window plays its close animation before it hides.
            Press(StageWindow(), "CloseButton");
            Assert.True(StageWindow().activeSelf);
            RunUntil(() => !StageWindow().activeSelf);
            TapMapStage(2);
            Press(StageWindow(), "PlayButton");
            RunUntil(() => Application.loadedLevelName == "InGameScene");
            Assert.True(Example.Player.Play(100f));
            Assert.True(int.Parse(Find<Text>(GameObject.Find("ResultClear(Clone)"), "Score").text) < best);
            Example.Player.Press("ResultClear(Clone)", "CloseButton");
            RunUntil(() => Application.loadedLevelName == "Home");
            Assert.Equal(GlobalValue.enumMapRetType.type_close, GlobalValue.Instance.mapRetType);
            Assert.Equal(new[] { best, grade }, ServerUser().Stages[2]);
            Assert.Equal(best, ConnectionData.Instance.Stages[2].GetScore_());
            Assert.Equal(grade, ConnectionData.Instance.Stages[2].GetGrade_());
            Assert.Equal(3, ConnectionData.Instance.DeepestStageID);
        }

        [Fact]
        public void ItemBuyInTheGameSpendsGoldThenUsesTheItemUseTakesOneFromStockAndTooLittleGoldOpensTheShop()
        {
            PlayStage2();
            ConnectionData.Instance.SetBirth(new Birth.Response(), "2000-1");
            GameObject header = GameObject.Find("UIHead(Clone)");
            Press(header, "(Button)Item3");
            GameObject itemUse = null;
            RunUntil(() => (itemUse = GameObject.Find("ItemUseWindow(Clone)")) != null);
            Assert.True(Find<Button>(itemUse, "(button)Buy").gameObject.activeSelf);
            Press(itemUse, "(button)Buy");
            RunUntil(() => GameObject.Find("ItemBuyCompleteWindow(Clone)") != null);
            Assert.Equal(20, ServerUser().Gold);
            Assert.Equal(20, ConnectionData.Instance.GoldCount);
            Press(GameObject.Find("ItemBuyCompleteWindow(Clone)"), "OKButton");
            // Bought, then used: the slow item's effect runs.
            RunUntil(() => GameMain().CheckSpecialTypeSlow());
            Assert.Equal(2, ServerUser().Items[3]);
            Assert.Equal(2, ConnectionData.Instance.ItemCount(3));
            Assert.Equal("2", header.transform.Find("ButtonGroupe/(Button)Item3/badge/(text)ItemHas").GetComponent<Text>().text);

            RunUntil(() => !GameMain().CheckSpecialTypeSlow() && !itemUse.activeSelf);
            Press(header, "(Button)Item3");
            RunUntil(() => itemUse.activeSelf);
            Assert.True(Find<Button>(itemUse, "(button)Use").gameObject.activeSelf);
            Press(itemUse, "(button)Use");
            RunUntil(() => GameMain().CheckSpecialTypeSlow());
            Assert.Equal(1, ServerUser().Items[3]);
            Assert.Equal(1, ConnectionData.Instance.ItemCount(3));
            Assert.Equal(20, ServerUser().Gold);

            // Too little gold for item 1: the server answers 111 and the gold shop opens instead.
            RunUntil(() => !GameMain().CheckSpecialTypeSlow() && !itemUse.activeSelf);
            Press(header, "(Button)Item1");
            RunUntil(() => itemUse.activeSelf);
            Press(itemUse, "(button)Buy");
            GameObject shop = null;
            RunUntil(() => (shop = GameObject.Find("BuyGoldWindow(Clone)")) != null);
            Assert.False(ServerUser().Items.ContainsKey(1) && ServerUser().Items[1] > 0);
            Assert.Equal(20, ServerUser().Gold);
            shop.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => !shop.activeSelf && itemUse.activeSelf);
        }

        [Fact]
        public void BingoSheetSelectSavesProgressAndACompletedLineIsRewarded()
        {
            PlayerAtHome();
            Press(StageWindow(), "CloseButton");
            Press(GameObject.Find("BingoIcon"), "BingoIcon");
            GameObject bingo = GameObject.Find("BingoWindow");
            RunUntil(() => bingo.activeSelf && NetAPI.Instance.IsConnectionTask() == false);
            // The player waits for the window to finish opening.
            for (int i = 0; i < 30; i++) Host.Frame();
            Press(bingo, "SelectButton");
            // The sheet's "start bingo" cell clears: its animation plays, then the progress is saved.
            RunUntil(() => bingo.GetComponentsInChildren<Bingo.BingoCell>().Any(c => c.IsAnimation));
            RunUntil(() => Utility.Reader.ReadText(LoadFilePath.BingoMissionFilePath) != null);
            Bingo.BingoLocalMissionData saved = new Bingo.BingoLocalMissionData();
            saved.Load();
            Assert.Equal(new[] { -1, 0, 0, 0, 0, 0, 0, 0, 0 }, saved.GetMissionData(1));

            // Stage 1 played and cleared completes the first row (start, challenge 1, clear 1).
            Press(bingo, "CloseButton");
            TapMapStage(1);
            Press(StageWindow(), "PlayButton");
            RunUntil(() => Application.loadedLevelName == "InGameScene");
            ClearTheStage(100f);
            GameObject badge = GameObject.Find("BingoIcon").transform.Find("Badge").gameObject;
            RunUntil(() => badge.activeSelf);

            Press(GameObject.Find("BingoIcon"), "BingoIcon");
            bingo = GameObject.Find("BingoWindow");
            RunUntil(() => bingo.GetComponentsInChildren<Bingo.BingoCell>().Count(c => c.IsAnimation) == 2);
            // The row's line plays, then the reward window shows the row's reward.
            RunUntil(() => bingo.GetComponentsInChildren<Bingo.BingoCell>().Count(c => c.IsAnimation) == 3);
            RunUntil(() => GameObject.Find("BingoCompleteWindow") != null && Find<Text>(bingo, "Text").text == "10ジェム");
            Assert.Equal(110, ServerUser().Gold);
            Assert.Equal(110, ConnectionData.Instance.GoldCount);
            Assert.Equal(new[] { -1, -1, -1, 0, 0, 0, 0, 0, 0 }, ServerUser().BingoMissions[1]);
            saved.Load();
            Assert.Equal(new[] { -1, -1, -1, 0, 0, 0, 0, 0, 0 }, saved.GetMissionData(1));
        }

        [Fact]
        public void WithNoLifeLeftPlayAnswers103AndTheStageDoesNotLoad()
        {
            LoginToHome(false, user => user.RecoveryTime = GameServer.Server.Now + 5 * 1800);
            Press(GameObject.Find("MessageListWindow"), "Close");
            TapMapStage(2);
            RunUntil(() => StageWindow().activeSelf);
            Press(StageWindow(), "PlayButton");
            RunUntil(() => !StageWindow().activeSelf);
            Host.Frame();
            Assert.Equal("Home", Application.loadedLevelName);
            Assert.Equal(0, ServerUser().Lives(GameServer.Server.Now));
        }

        // ---- helpers ----

        /// <summary>A new player past the tutorial, on Home with stage 2's window open.</summary>
        private static void PlayerAtHome()
        {
            BootAndPlay();
            ClearTheStage(100f);
            Host.Frame();
            TouchTheTutorialMapTwice();
            RunUntil(() => StageWindow().activeSelf);
        }

        /// <summary>
        /// Stage 2 started from its window, its countdown run: the puzzle is in play. The server
        /// offers the video ads given.
        /// </summary>
        private static void PlayStage2(int ads = 0)
        {
            PlayerAtHome();
            ServerUser().Ads = ads;
            Press(StageWindow(), "PlayButton");
            RunUntil(() => Application.loadedLevelName == "InGameScene");
            RunUntil(() => GameObject.Find("Enemy(Clone)") != null);
        }

        /// <summary>Plays the stage by touch, no circle past the largest size, to its clear; Next, then back on Home. Returns the score.</summary>
        private static int ClearTheStage(float largest)
        {
            Assert.True(Example.Player.Play(largest));
            int score = int.Parse(Find<Text>(GameObject.Find("ResultClear(Clone)"), "Score").text);
            Example.Player.Press("ResultClear(Clone)", "NextButton");
            RunUntil(() => Application.loadedLevelName == "Home");
            return score;
        }

        private static Transform Enemy()
        {
            return GameObject.Find("Enemy(Clone)").transform;
        }

        /// <summary>Holds a finger on the field's point for the frames given, then lifts it.</summary>
        private static void Hold(Vector3 point, int frames)
        {
            Host.SetTouch(0, Example.Player.ToScreen(point));
            for (int i = 0; i < frames; i++) Host.Frame();
            Host.SetTouch(0, null);
            Host.Frame();
            Host.Frame();
        }

        /// <summary>Runs the puzzle untouched until its time is up and the continue window shows.</summary>
        private static GameObject TimeUp()
        {
            GameObject window = null;
            RunUntil(() => (window = GameObject.Find("ContinueWindow(Clone)")) != null && window.activeSelf, 120f);
            return window;
        }

        /// <summary>Boots, logs in as a new player and waits for the tutorial's InGameScene.</summary>
        private static void BootAndPlay(bool facebook = false)
        {
            BootToTitle();
            if (facebook) GameObject.Find("FacebookLogin").GetComponent<Button>().onClick.Invoke();
            GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
            GameObject.Find("TermsService").transform.Find("Confirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Application.loadedLevelName == "InGameScene");
        }

        private static InGameMain GameMain()
        {
            return UnityEngine.Object.FindObjectOfType<InGameMain>();
        }

        private static GameObject StageWindow()
        {
            return GameObject.Find("HomeRoot").transform.Find("Windows/StageWindow").gameObject;
        }

        private static T Find<T>(GameObject root, string name) where T : Component
        {
            return root.GetComponentsInChildren<T>(true).First(c => c.name == name);
        }

        /// <summary>Taps the stage named so on the map.</summary>
        private static void TapMapStage(int id)
        {
            Text name = GameObject.Find("Stages").GetComponentsInChildren<Text>().First(t => t.name == "Name" && t.text == "Stage " + id);
            Press(name.transform.parent.gameObject, "Icon");
        }

        /// <summary>The tutorial's two pages on the map, each touched away.</summary>
        private static void TouchTheTutorialMapTwice()
        {
            Button tutorial = GameObject.Find("TutorialMap").GetComponent<Button>();
            tutorial.onClick.Invoke();
            tutorial.onClick.Invoke();
        }

        private static void Press(GameObject root, string button)
        {
            Find<Button>(root, button).onClick.Invoke();
        }
    }
}

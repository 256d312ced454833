using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using beans;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The stage play: stage select, the InGameScene's start and end, continue, items and bingo,
    /// each run from where the player starts it. The puzzle needs touches, which the Unity
    /// stand-in has not: a clear is reported the way InGameMain reports it (its end type, score
    /// and grade), and its countdown's animation events are called in the animator's place.
    /// </summary>
    public class StagePlayTests : StandInTest
    {
        [Fact]
        public void TutorialEndReportsTheClearAndOpensStageTwo()
        {
            BootAndPlay();
            ReportEnd(InGameMain.enumInGameEndType.clear, 1500, 2);
            RunUntil(() => Application.loadedLevelName == "Home");
            Assert.Equal(GlobalValue.enumMapRetType.type_tutorial, GlobalValue.Instance.mapRetType);
            Assert.Equal(2, ConnectionData.Instance.DeepestStageID);
            Assert.Equal(1500, ConnectionData.Instance.Stages[1].GetScore_());
            Assert.Equal(new[] { 1500, 2 }, ServerUser().Stages[1]);
            Host.Frame();
            Home.TutorialMap tutorial = UnityEngine.Object.FindObjectOfType<Home.TutorialMap>();
            tutorial.OnTouchScreen();
            tutorial.OnTouchScreen();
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
        public void TimeUpWithoutContinueFailsTheStageBackToHome()
        {
            PlayStage2();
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
        public void ContinueSpendsGoldAddsTimeAndWhenShortOpensTheBirthThenGoldWindow()
        {
            PlayStage2();
            GameObject continueWindow = TimeUp();
            Press(continueWindow, "OKButton");
            RunUntil(() => GameObject.Find("ContinueCompleteWindow(Clone)") != null);
            Assert.Equal(10, ServerUser().Gold);
            Assert.Equal(10, ConnectionData.Instance.GoldCount);
            Press(GameObject.Find("ContinueCompleteWindow(Clone)"), "OKButton");
            RunUntil(() => !continueWindow.activeSelf && GameObject.Find("InGameBeginTitle(Clone)") != null);
            CountDown();
            RunUntil(() => GameMain().GetContinueCount() == 1 && GameObject.Find("InGameBeginTitle(Clone)") == null);
            Assert.InRange(GameMain().GetLeftTime(), 14f, 15f);

            continueWindow = TimeUp();
            Press(continueWindow, "OKButton");
            RunUntil(() => GameObject.Find("BirthWindow(Clone)") != null);
            Assert.Equal(10, ServerUser().Gold);
            Assert.True(continueWindow.activeSelf);
        }

        // ---- helpers ----

        /// <summary>A new player past the tutorial, on Home with stage 2's window open.</summary>
        private static void PlayerAtHome()
        {
            BootAndPlay();
            ReportEnd(InGameMain.enumInGameEndType.clear, 1500, 2);
            RunUntil(() => Application.loadedLevelName == "Home");
            Host.Frame();
            Home.TutorialMap tutorial = UnityEngine.Object.FindObjectOfType<Home.TutorialMap>();
            tutorial.OnTouchScreen();
            tutorial.OnTouchScreen();
            RunUntil(() => StageWindow().activeSelf);
        }

        /// <summary>Stage 2 started from its window, its countdown run: the puzzle is in play.</summary>
        private static void PlayStage2()
        {
            PlayerAtHome();
            Press(StageWindow(), "PlayButton");
            RunUntil(() => Application.loadedLevelName == "InGameScene");
            StageBuilt();
            CountDown();
            RunUntil(() => GameObject.Find("Enemy(Clone)") != null);
        }

        /// <summary>The countdown's last animation event.</summary>
        private static void CountDown()
        {
            UnityEngine.Object.FindObjectOfType<InGameCountDown>().CountDownCall(0);
        }

        /// <summary>Runs the puzzle untouched until its time is up and the continue window shows.</summary>
        private static GameObject TimeUp()
        {
            GameObject window = null;
            RunUntil(() => (window = GameObject.Find("ContinueWindow(Clone)")) != null && window.activeSelf, 120f);
            return window;
        }

        /// <summary>Boots, logs in as a new player and waits for the tutorial's InGameScene.</summary>
        private static void BootAndPlay()
        {
            Load("BootScene");
            RunUntil(() => Application.loadedLevelName == "Title");
            Host.Frame();
            GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
            GameObject.Find("TermsService").transform.Find("Confirm").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Application.loadedLevelName == "InGameScene");
        }

        private static InGameMain GameMain()
        {
            return UnityEngine.Object.FindObjectOfType<InGameMain>();
        }

        /// <summary>Waits until InGameMain has built the stage and waits for its countdown.</summary>
        private static InGameMain StageBuilt()
        {
            RunUntil(() => GameMain() != null && GameMain().checkGameMainStateStep() == 1);
            return GameMain();
        }

        /// <summary>Reports the end of the puzzle as InGameMain does once its result is closed.</summary>
        private static void ReportEnd(InGameMain.enumInGameEndType type, int score, int grade)
        {
            InGameMain main = StageBuilt();
            Host.SetField(main, "stageScore", score);
            Host.SetField(main, "stageRank", grade);
            Host.SetField(main, "endType", type);
            Type state = typeof(InGameMain).GetNestedType("enumState", BindingFlags.NonPublic);
            Host.SetField(main, "state", Enum.Parse(state, "end"));
        }

        private static GameObject StageWindow()
        {
            return GameObject.Find("HomeRoot").transform.Find("Windows/StageWindow").gameObject;
        }

        private static T Find<T>(GameObject root, string name) where T : Component
        {
            return root.GetComponentsInChildren<T>(true).First(c => c.name == name);
        }

        private static void Press(GameObject root, string button)
        {
            Find<Button>(root, button).onClick.Invoke();
        }

        /// <summary>The server stand-in's state of the player signed in.</summary>
        private static GameServer.User ServerUser()
        {
            object server = typeof(StandInTest).GetField("server_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var users = (Dictionary<string, GameServer.User>)typeof(GameServer.Server).GetField("users_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
            string session = (string)typeof(NetManager).GetField("sessionKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NetManager.Instance);
            return users.Values.First(u => u.CurrentSession == session);
        }
    }
}

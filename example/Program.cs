// The start. Unity is the host of the game and no registry serves it, so this program does the
// host's part on the Unity stand-in: it loads the first scene and runs frames, presses Play on
// the title as a user would (confirming the terms on first boot), and stops when Home, or the
// tutorial's InGameScene, loads. It prints each level loaded and what was stored. Run it with
// GAME_SERVER_URL pointing at the game server stand-in (see README.md).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            Application.LoadLevel("BootScene");
            if (!RunTo("Title")) return 1;
            MasterDataManager masters = MasterDataManager.Instance;
            Console.WriteLine("Masters stored: " + masters.StageData.Count + " stages (serial " + masters.StageSerialNo + "), "
                + masters.ItemData.Count + " items, " + masters.BingoData.Count + " bingo sheets, "
                + masters.ProductData.Count + " products; local: " + masters.MapData.Count + " maps, "
                + masters.InGameStageData.Count + " in-game stages");

            Host.Frame();
            Console.WriteLine("Pressing Play");
            GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
            GameObject terms = GameObject.Find("TermsService");
            if (terms != null)
            {
                Console.WriteLine("First boot: confirming the terms");
                terms.transform.Find("Confirm").GetComponent<Button>().onClick.Invoke();
            }
            if (!RunTo("Home", "InGameScene")) return 1;
            if (Application.loadedLevelName == "InGameScene")
            {
                Console.WriteLine("Playing the stage by touch");
                if (!Player.Play()) return 1;
                Player.Press("ResultClear(Clone)", "NextButton");
                if (!RunTo("Home")) return 1;
                APICommon.Stage cleared = ConnectionData.Instance.Stages[GlobalValue.Instance.selectedStageID];
                Console.WriteLine("Stage " + GlobalValue.Instance.selectedStageID + " cleared: score " + cleared.GetScore_() + ", grade " + cleared.GetGrade_()
                    + ", deepest stage " + ConnectionData.Instance.DeepestStageID);
            }

            ConnectionData data = ConnectionData.Instance;
            Console.WriteLine("Login stored: user " + (FacebookController.Instance.IsLogin() ? "Facebook " + FacebookController.Instance.UserID : "guest")
                + ", gold " + data.GoldCount + ", lives " + data.GetLifeStatus().currentLife_
                + ", deepest stage " + data.DeepestStageID + ", messages " + data.MessageList.Count + ", news " + data.InfoList.Count);
            return 0;
        }

        /// <summary>Runs frames until one of the levels loads, printing each level loaded.</summary>
        private static bool RunTo(params string[] levels)
        {
            string level = Application.loadedLevelName;
            bool reached = Host.RunUntil(() =>
            {
                if (Application.loadedLevelName != level)
                {
                    level = Application.loadedLevelName;
                    Console.WriteLine("Level loaded: " + level);
                }
                return Array.IndexOf(levels, level) >= 0;
            }, 60f);
            if (!reached) Console.WriteLine("Stopped in " + level);
            return reached;
        }
    }
}

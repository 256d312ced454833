// The start. Unity is the host of the game and no registry serves it, so this program does the
// host's part on the Unity stand-in: it loads the first scene and runs frames, presses Play on
// the title as a user would (confirming the terms on first boot), plays the tutorial's
// InGameScene by touch for a new player (Player.cs), and stops when Home loads; it presses the
// button of an error dialog that shows. It prints each level loaded, each dialog, the stage's
// result and what was stored, or that the app ended (Application.Quit). Given a test
// scene's name (SoundTestScene, TestMain), it starts that scene instead and does its user's part,
// printing what the scene shows. Run it with GAME_SERVER_URL pointing at the game server stand-in
// (see README.md).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            if (args.Length > 0) return TestScene(args[0]);
            Application.LoadLevel("BootScene");
            if (!RunTo("Title")) return 1;
            MasterDataManager masters = MasterDataManager.Instance;
            Console.WriteLine("Masters stored: " + masters.StageData.Count + " stages (serial " + masters.StageSerialNo + "), "
                + masters.ItemData.Count + " items, " + masters.BingoData.Count + " bingo sheets, "
                + masters.ProductData.Count + " products; local: " + masters.MapData.Count + " maps, "
                + masters.InGameStageData.Count + " in-game stages");

            Host.Frame();
            Console.WriteLine("Title shows: " + GameObject.Find("AppVersion").GetComponent<Text>().text);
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

        /// <summary>Starts a test scene by itself, as the editor plays it, and does its user's part.</summary>
        private static int TestScene(string name)
        {
            Application.LoadLevel(name);
            Host.Frame();
            Host.Frame();
            switch (name)
            {
                case "SoundTestScene":
                    SoundTest();
                    return 0;
                case "TestMain":
                    return HttpTest() ? 0 : 1;
            }
            Console.WriteLine("No such test scene: " + name);
            return 1;
        }

        /// <summary>Types two sound numbers, and plays and stops each.</summary>
        private static void SoundTest()
        {
            GameObject scene = GameObject.Find("SoundTestScene");
            Console.WriteLine("Sound numbers: " + Shown(scene, "Length"));
            foreach (string number in new[] { "4", "10" })
            {
                scene.transform.Find("Number").GetComponent<InputField>().Type(number);
                Console.WriteLine("Typed " + number + ": " + Shown(scene, "Name") + "; pressing Play, then Stop");
                scene.transform.Find("Play").GetComponent<Button>().onClick.Invoke();
                Host.Frame();
                scene.transform.Find("Stop").GetComponent<Button>().onClick.Invoke();
                Host.Frame();
            }
        }

        /// <summary>Presses SESSION, then POST with JSON typed into its field, then GET.</summary>
        private static bool HttpTest()
        {
            // What it shows past its clock's two labels: its phase and its fields' labels.
            Console.WriteLine("Shown: " + string.Join(" | ", GUI.Shown.Skip(2).Where(text => text.Length > 0)));
            if (!PressGui("SESSION")) return false;
            GUI.Type("JSON:", "{\"typed\":\"by the user\"}");
            return PressGui("POST") && PressGui("GET");
        }

        /// <summary>Presses a button of the GUI and waits for its request, printing the log the scene shows.</summary>
        private static bool PressGui(string button)
        {
            Console.WriteLine("Pressing " + button);
            GUI.Click(button);
            Func<bool> idle = () => GUI.Shown.Contains("Phase:MainLoop");
            if (!Host.RunUntil(() => !idle(), 5f) || !Host.RunUntil(idle, 30f))
            {
                Console.WriteLine("Stopped at " + GUI.Shown.FirstOrDefault(s => s.StartsWith("Phase:")));
                return false;
            }
            // The log as shown, a line each, the bytes of a picture as dots.
            string log = new string(GUI.Shown.Last().Select(c => c == '\n' || (c >= ' ' && c < 127) ? c : '.').ToArray());
            Console.WriteLine("Log: " + (log.Length == 0 ? "(empty)" : log.Replace("\n", " / ")));
            return true;
        }

        private static string Shown(GameObject scene, string text)
        {
            return scene.transform.Find(text).GetComponent<Text>().text;
        }

        /// <summary>
        /// Runs frames until one of the levels loads, printing each level loaded; as a user would,
        /// it presses the button of an error dialog that shows (the store's ends the app).
        /// </summary>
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
                GameObject dialog = GameObject.Find("ErrorDialog");
                if (dialog != null)
                {
                    Console.WriteLine("Dialog: " + Shown(dialog, "Header") + ": " + Shown(dialog, "Message").Replace("\n", " ") + "; pressing " + Shown(dialog, "ButtonText"));
                    dialog.transform.Find("OKButton").GetComponent<Button>().onClick.Invoke();
                }
                return Array.IndexOf(levels, level) >= 0;
            }, 60f);
            if (!reached) Console.WriteLine(Host.Ended ? "The app ended" : "Stopped in " + level);
            return reached;
        }
    }
}

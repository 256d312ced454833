// The start. Unity is the host of the game and no registry serves it, so this program does the
// host's part on the Unity stand-in: it loads the first scene, runs frames, and prints each level
// loaded. Run it with GAME_SERVER_URL pointing at the game server stand-in (see README.md).
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            Application.LoadLevel("BootScene");
            string level = string.Empty;
            bool reached = Host.RunUntil(() =>
            {
                if (Application.loadedLevelName != level)
                {
                    level = Application.loadedLevelName;
                    Console.WriteLine("Level loaded: " + level);
                }
                return level == "Title";
            }, 60f);
            if (!reached)
            {
                Console.WriteLine("Stopped in " + level);
                return 1;
            }
            MasterDataManager masters = MasterDataManager.Instance;
            Console.WriteLine("Masters stored: " + masters.StageData.Count + " stages (serial " + masters.StageSerialNo + "), "
                + masters.ItemData.Count + " items, " + masters.BingoData.Count + " bingo sheets, "
                + masters.ProductData.Count + " products; local: " + masters.MapData.Count + " maps, "
                + masters.InGameStageData.Count + " in-game stages");
            return 0;
        }
    }
}

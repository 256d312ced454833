// The host's part of the stage play: the stage select window on Home, and the InGameScene.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The stage select window (Home.StageSelectWindow).</summary>
        public static GameObject StageSelectWindow(Transform parent)
        {
            return Node("StageWindow", parent, false);
        }

        /// <summary>The InGameScene.</summary>
        public static void InGame()
        {
        }
    }
}

// The host's part of Home's windows: lives, messages, news, gates, gold and birth, options.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static GameObject BirthWindow(Transform parent) { return Node("BirthWindow", parent, false); }
        public static GameObject LockStageWindow(Transform parent) { return Node("LockStageWindow", parent, false); }
        public static GameObject FriendRequestWindow(Transform parent) { return Node("FriendRequestWindow", parent, false); }
        public static GameObject OptionWindow(Transform parent) { return Node("OptionWindow", parent, false); }
        public static GameObject BuyGoldWindow(Transform parent) { return Node("BuyGoldWindow", parent, false); }
        public static GameObject LifeNoticeWindow(Transform parent) { return Node("LifeNoticeWindow", parent, false); }
        public static GameObject InformationWindow(Transform parent) { return Node("InformationWindow", parent, false); }
        public static GameObject FacebookConnectWindow(Transform parent) { return Node("FacebookConnectWindow", parent, false); }
        public static GameObject StageEndWindow(Transform parent) { return Node("StageEndWindow", parent, false); }
        public static GameObject MessageListWindow(Transform parent) { return Node("MessageListWindow", parent, false); }
    }
}

/*
 * Gives Unity tag names as string constants, so code can name tags without retyping literals. The
 * first seven are Unity's built-in default tags.
 */
namespace UnityDefine{
    public static class Tag{
        public const string UNTAGGED = "Untagged";
        public const string RESPAWN = "Respawn";
        public const string FINISH = "Finish";
        public const string EDITORONLY = "EditorOnly";
        public const string MAINCAMERA = "MainCamera";
        public const string PLAYER = "Player";
        public const string GAMECONTROLLER = "GameController";
        /// <summary>
        /// Each name from here down must also be defined in the project's tag list, since Unity
        /// rejects tags it does not know.
        /// </summary>
        public const string BOMB = "Bomb";
        public const string SOUNDMANAGER = "SoundManager";
        public const string ENEMY = "Enemy";
        public const string PREFABCREATOR = "PrefabCreator";
        public const string CONNECTION = "Connection";
        public const string PURCHASEOBSERVER = "PurchaseObserver";
        public const string EVENTSYSTEM = "EventSystem";
        public const string WEBVIEW = "WebView";
        public const string GOLD = "Gold";
    }
}

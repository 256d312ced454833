using UnityEngine;

namespace beans
{
	public class URL
	{
		/// <summary>
		/// MAINTENANCE, WEBVIEW_COPYRIGHT and WEBVIEW_CREDIT are static fields, not const, so they
		/// can be reassigned at runtime and are not inlined into callers at compile time.
		/// </summary>
		public static string MAINTENANCE = "http://static.game.example/web/Maintenance.html";

        public const string API = "https://api.game.example";

        public const string CONTENTS_DOMAIN  = "static.game.example";
        public const string CONTENTS = "http://static.game.example";

        public const string BRI = "https://psg.portal.example";

        public const string WEBVIEW = "http://static.game.example/web";
        public const string WEBVIEW_HELP = "http://static.game.example/web/Help.html";
        public const string WEBVIEW_SETTLEMENT_LAW = "http://static.game.example/web/SettlementLaw.html";
        public const string WEBVIEW_TRADE_LAW = "http://static.game.example/web/TradeLaw.html";
        public const string WEBVIEW_TERMS_SERVICE = "http://static.game.example/web/TermsService.html";
		public static string WEBVIEW_COPYRIGHT = "http://static.game.example/web/android/Copyright.html";
        public static string WEBVIEW_CREDIT = "http://static.game.example/web/Credit.html";
        public  const string WEBVIEW_E_MARK = "http://portal.example/?utm_source=game&utm_medium=app";
        
        public const string CONTACT_US = "https://support.vendor.example/main.php?id=13521&la=0";

        public const string STORE = "https://play.google.com/store/apps/details?id=com.example.game";
	}
}

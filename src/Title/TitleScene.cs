/*
 * Drives the title screen. Awake initializes ConnectionData and the Facebook and purchase
 * singletons. Start plays the title BGM, wires terms confirmation to LoginSequence and shows
 * either the Facebook login or logout button. Play shows the terms window on first boot and
 * otherwise starts the login directly, and NextScene then loads either the tutorial or Home.
 * Handlers clear backKey_ before opening a window, Facebook flow or web view, and set it again in
 * that UI's close callback. Update opens the exit dialog only while backKey_ is set and no
 * connection task runs.
 */
using UnityEngine;
using Utility;
using UnityEngine.UI;
using beans;

namespace Title
{
	public class TitleScene : MonoBehaviour 
	{
		private enum FacebookStatus
		{
			Login			= 0,
			Logout			= 1
		}

		[SerializeField]
		private Button playButton_;

		[SerializeField]
		private GameObject facebookLogin_;

		[SerializeField]
		private GameObject facebookLogout_;

		[SerializeField]
		private Home.OptionWindow optionWindow_;

		[SerializeField]
		private Text appVersion_;

		// バックキー制御用
		private bool backKey_;

		[SerializeField]
		private TermsService termsServiceWindow_;

		private Button FacebookLoginButton
		{
			get
			{
				// GetComponent runs on each access, with no cached reference.
				return facebookLogin_.GetComponent<Button> ();
			}
		}

		private Button FacebookLogoutButton
		{
			get
			{
				return facebookLogout_.GetComponent<Button> ();
			}
		}

		public void Awake()
		{
			ConnectionData.Instance.Initialize ();
			Utility.SingletonMonobehaviour<FacebookController>.Instance.Initialize ();
			Utility.SingletonMonobehaviour<Gold.PurchaseObserver>.Instance.Initialize ();
		}

		public void Start()
		{
			Sound.SoundManager.Instance.Play (Sound.SoundType.TITLE_BGM);

			// Set before any button press so the first-boot path can reach it. FirstBoot is
			// cleared first, so later launches skip the terms window.
			termsServiceWindow_.ComfirmCallback = () => {
				Utility.PlayerPrefsWrapper.FirstBoot = false;
				LoginSequence.Start(() => {
					NextScene ();
				});
			};

			// フェイスブックのログインステータスで表示を切り替え
			if (Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin ()) {
				facebookLogin_.SetActive (false);
				facebookLogout_.SetActive (true);
			} else {
				facebookLogin_.SetActive (true);
				facebookLogout_.SetActive (false);
			}

			// Push registration is requested only when notifications are enabled. The token given
			// to the success lambda is unused here, and LoginSequence reads DeviceToken from
			// NativePluginManager instead.
			if (Utility.PlayerPrefsWrapper.Notification) {
				Utility.SingletonMonobehaviour<NativePluginManager>.Instance.PushNotificationRegist (
					// 成功
					(string deviceToekn) => {
					});
			}

			backKey_ = true;
			appVersion_.text = "Ver " + NativePluginManager.BundleVersionCode();
		}

		public void Update()
		{
			// All three conditions must hold, so back presses are ignored while any window is open
			// or a request is in flight.
			if(backKey_ && 
				Utility.SingletonMonobehaviour<Platform>.Instance.IsBackKey() &&
				!Utility.SingletonMonobehaviour<NetAPI>.Instance.IsConnectionTask())
			{
				Platform.ExitWithDialog();
			}
		}

		public void OnPushPlay()
		{
			backKey_ = false;
			Sound.SoundManager.Instance.Play (Sound.SoundType.START_BUTTON);
			if (Utility.PlayerPrefsWrapper.FirstBoot) {
				// 初回起動時
				termsServiceWindow_.Show((Home.WindowBase closeWindow) => {
					backKey_ = true;
				});
			} else {
				// backKey_ stays false on this path, since the login ends in a scene load.
				LoginSequence.Start(() => {
					NextScene ();
				});
			}
		}

		private void NextScene()
		{
			// The tutorial path stops the title BGM and selects stage 1. The Home path leaves the
			// BGM playing.
			if (ConnectionData.Instance.IsTutorial) {
				Sound.SoundManager.Instance.Stop (Sound.SoundType.TITLE_BGM);
				GlobalValue.Instance.selectedStageID = 1;
				Application.LoadLevel ("InGameScene"); //チュートリアルに進む
			} else {
				Application.LoadLevel ("Home");        //ホーム画面に戻る
			}	
		}

		public void OnPushFacebookLogin()
		{
			backKey_ = false;
			Sound.SoundManager.Instance.Play (Sound.SoundType.FACEBOOK_CONNECT);
			// Passed as the second argument to the login calls. It restores the back key and swaps
			// the buttons only if the login actually succeeded.
			System.Action logoutCallback = () => {
				backKey_ = true;
				if (Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin ()) {
					facebookLogin_.SetActive (false);
					facebookLogout_.SetActive (true);
				}
			};
			if (Utility.PlayerPrefsWrapper.FirstBoot) {
				Utility.SingletonMonobehaviour<FacebookController>.Instance.Login (null, logoutCallback);
			} else {
				// 警告ダイアログを表示
				Utility.SingletonMonobehaviour<FacebookController>.Instance.LoginWithWarning (null, logoutCallback);
			}
		}

		public void OnPushFacebookLogout()
		{
			backKey_ = false;
			Sound.SoundManager.Instance.Play (Sound.SoundType.FACEBOOK_DISCONNECT);
			// The first lambda switches the buttons back to login, and the second restores the
			// back key.
			Utility.SingletonMonobehaviour<FacebookController>.Instance.LogoutWithWarning (() => {
					facebookLogin_.SetActive (true);
					facebookLogout_.SetActive (false);
				},
				() => {
					backKey_ = true;
				}
			);
		}

		public void OnPushOption()
		{
			backKey_ = false;
			optionWindow_.Show ((Home.WindowBase closeWindow) => {
				backKey_ = true;
			});
		}

		public void OnPushEMark()
		{
			Sound.SoundManager.Instance.Play (Sound.SoundType.E_MARK);
			backKey_ = false;
			GameObject webViewObj = GameObject.FindGameObjectWithTag("WebView");
			Utility.WebView webView = webViewObj.GetComponent<Utility.WebView> ();
			webView.Open("http://promo.example/?utm_source=game&utm_medium=app", "イチオシゲーム", () => {
				backKey_ = true;
			});
		}
	}
}

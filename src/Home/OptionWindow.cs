using beans;
using Facebook.Unity;
using Sound;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Home
{
    public class OptionWindow : WindowBase
    {
        [SerializeField]
        private Slider bgmSlider_ = null;
        [SerializeField]
        private Slider seSlider_ = null;
        [SerializeField]
        private Button pushSetting_ = null;
        [SerializeField]
        private GameObject pushSettingActionObject_ = null;
        [SerializeField]
        private GameObject pushSettingDeactiveObject_ = null;
        /// <summary>
        /// Holds the last push setting the server accepted. It is loaded from
        /// PlayerPrefsWrapper.Notification in Start and flipped only after a successful Push
        /// request.
        /// </summary>
        [SerializeField]
        private bool pushSettingOn_ = false;
        [SerializeField]
        private Copyright copyright_ = null;
        [SerializeField]
        private WindowBase credit_ = null;
        [SerializeField]
        private Text contacktID_ = null;
        [SerializeField]
        private GameObject eventHistory_ = null;

        protected void Awake()
        {
        }

        protected void Start()
        {
            bgmSlider_.value = PlayerPrefsWrapper.BgmVolume;
            seSlider_.value = PlayerPrefsWrapper.SeVolume;

            if (pushSettingActionObject_ != null)
            {
                pushSettingOn_ = PlayerPrefsWrapper.Notification;
                ToggleStatusChange(pushSettingOn_);
            }

            if (copyright_ != null)
            {
                copyright_.gameObject.SetActive(false);
            }

            if (credit_ != null)
            {
                credit_.gameObject.SetActive(false);
            }

            // Shows the same NativeTagName that OnPushContact hashes and sends.
            contacktID_.text = ConnectionData.Instance.NativeTagName;
        }

        /// <summary>
        /// BGMのボリューム調整に応じて呼ばれるコールバック
        /// </summary>
        public void OnChangedBGM()
        {
            // The BGM volume is saved and applied to the playing BGM at once through
            // ChangeBGMVolume.
            PlayerPrefsWrapper.BgmVolume = bgmSlider_.value;
            SoundManager.Instance.bgm_vol = bgmSlider_.value;
            SoundManager.Instance.ChangeBGMVolume();
        }

        /// <summary>
        /// SEのボリューム調整に応じて呼ばれるコールバック
        /// </summary>
        public void OnChangedSE()
        {
            PlayerPrefsWrapper.SeVolume = seSlider_.value;
            SoundManager.Instance.se_vol = seSlider_.value;

            // After storing the new SE volume, a sample SE is played at that level.
            SoundManager.Instance.Play(SoundType.SE_VOLUME);
        }

        /// <summary>
        /// プッシュ通知設定で呼ばれるコールバック
        /// </summary>
        public void OnChangedPushToggle()
        {
            SoundManager.Instance.Play(SoundType.PUSH_SETTING);


            Push.Request request = new Push.Request();


            // The request carries the target state. When the setting is off it sends the device
            // token to turn pushes on; when it is on it sends an empty string to turn them off.
            if (!pushSettingOn_)
            {
                request.SetAndroidRegistrationId_(NativePluginManager.Instance.DeviceToken);
            }
            else
            {
                request.SetAndroidRegistrationId_(string.Empty);
            }


            NetAPI.Instance.RunPushSetting(request, (Push.Response response) =>
            {
                // Only a success code flips the flag, the visuals and the saved preference; any
                // other code leaves all three unchanged. PlayerPrefs.Save writes the preference
                // out immediately.
                if (response.GetStatus_().GetCode_() == (int)NetAPI.Status.Success)
                {
                    pushSettingOn_ = !pushSettingOn_;
                    ToggleStatusChange(pushSettingOn_);
                    PlayerPrefsWrapper.Notification = pushSettingOn_;
                    PlayerPrefs.Save();
                }

            });

        }


        /// <summary>
        /// イベント参加履歴の開閉処理
        /// </summary>
        public void OnPushEvent()
        {
            eventHistory_.SetActive(!eventHistory_.activeSelf);
        }

        /// <summary>
        /// 利用規約を開く処理
        /// </summary>
        public void OnPushTerm()
        {
            BackKey = false;

            SoundManager.Instance.Play(SoundType.TERM_BUTTON);

            //  Webviewのプレファブをリソースから取得
            GameObject webViewObj = GameObject.FindWithTag("WebView");

            //  webViewを開く
            WebView webView = webViewObj.GetComponent<WebView>();
            // The close callback restores BackKey once the page is dismissed; every web view
            // button in this class follows the same pattern.
            webView.Open("http://static.app.example/web/TermsService.html", "利用規約", () => { BackKey = true; });
        }

        /// <summary>
        /// アプリ内課金研究会ページを開く処理
        /// </summary>
        public void OnBuyInfo()
        {
            BackKey = false;

            SoundManager.Instance.Play(SoundType.BUY_INFO);

            //  Webviewのプレファブをリソースから取得
            GameObject webViewObj = GameObject.FindWithTag("WebView");

            //  webViewを開く
            WebView webView = webViewObj.GetComponent<WebView>();
            webView.Open("http://static.app.example/web/BuyInfo.html", "アプリ内課金研究会", () => { BackKey = true; });
        }

        /// <summary>
        /// あそびかたページを開く処理
        /// </summary>
        public void OnPushHelp()
        {
            BackKey = false;

            SoundManager.Instance.Play(SoundType.HELP_BUTTON);

            //  Webviewのプレファブをリソースから取得
            GameObject webViewObj = GameObject.FindWithTag("WebView");

            //  webViewを開く
            WebView webView = webViewObj.GetComponent<WebView>();
            webView.Open("http://static.app.example/web/Help.html", "あそびかた", () => { BackKey = true; });
        }

        /// <summary>
        /// お問合せページを開く処理
        /// </summary>
        public void OnPushContact()
        {
            BackKey = false;

            SoundManager.Instance.Play(SoundType.CONTACT_US_BUTTON);

            string nativeTagName = ConnectionData.Instance.NativeTagName;

            MD5 md5 = MD5.Create();
            // The hash input is a fixed prefix followed by the tag name, encoded as UTF-8.
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes("SALT_PLACEHOLDER" + nativeTagName));
            StringBuilder hashText = new StringBuilder();
            foreach (byte b in hash)
            {
                // "x2" writes each byte as two lowercase hex digits, for example 10 as "0a" and
                // 255 as "ff", so the 16-byte MD5 becomes 32 characters.
                hashText.Append(b.ToString("x2"));
            }

            // Query string of the form tagname=<tag>&k=<hash>, passed to Open as its own argument
            // next to the page address.
            string baseUri = string.Format("tagname={0}&k={1}", nativeTagName, hashText.ToString());

            //  Webviewのプレファブをリソースから取得
            GameObject webViewObj = GameObject.FindWithTag("WebView");


            //  webViewを開く
            WebView webView = webViewObj.GetComponent<WebView>();

            webView.Open("https://support.app.example/main.php?id=13521&la=0", baseUri, "お問い合わせ", () => { BackKey = true; });
        }

        /// <summary>
        /// プッシュ設定ボタンの切り替え処理
        /// </summary>
        private void ToggleStatusChange(bool on)
        {
            // Exactly one of the two objects is active, matching the push state.
            if (on)
            {
                pushSettingActionObject_.SetActive(true);
                pushSettingDeactiveObject_.SetActive(false);
            }
            else
            {
                pushSettingActionObject_.SetActive(false);
                pushSettingDeactiveObject_.SetActive(true);
            }
        }

        /// <summary>
        /// タイトルへ移動
        /// </summary>
        public void OnPushLogout()
        {
            SoundManager.Instance.Play(SoundType.GO_TO_TITLE);
            // The return type is set to boot and Facebook picture downloads are stopped before the
            // Title scene loads.
            GlobalValue.Instance.mapRetType = GlobalValue.enumMapRetType.type_boot;

            FacebookController.Instance.StopPictureDownload();

            Application.LoadLevel("Title");
        }

        /// <summary>
        /// 権利表記を表示
        ///
        /// </summary>
        public void OnPushCopyright()
        {
            SoundManager.Instance.Play(SoundType.COPYRIGHT);

            BackKey = false;

            //  Webviewのプレファブをリソースから取得
            GameObject webViewObj = GameObject.FindWithTag("WebView");

            //  webViewを開く
            WebView webView = webViewObj.GetComponent<WebView>();
            webView.Open(URL.WEBVIEW_COPYRIGHT, "権利表記", () => { BackKey = true; });
        }


        /// <summary>
        /// クレジットを表示
        ///
        /// </summary>
        public void OnPushCredit()
        {
            SoundManager.Instance.Play(SoundType.CREDIT);

            BackKey = false;

            //  Webviewのプレファブをリソースから取得
            GameObject webViewObj = GameObject.FindWithTag("WebView");

            //  webViewを開く
            WebView webView = webViewObj.GetComponent<WebView>();
            webView.Open(URL.WEBVIEW_CREDIT, "クレジット", () => { BackKey = true; });
        }
    }
}

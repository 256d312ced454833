/*
 * Runs the boot screen. It sets up local storage and push registration, then starts the Facebook
 * SDK. When the SDK's init callback fires, Update sends one version-check request and sends it
 * again after any failure other than TITLE_BACK. The scene moves to DownloadScene only after the
 * check succeeds and the minimum display time has passed.
 */
using beans;
using UnityEngine;
using Utility;
using UnityEngine.UI;
using VersionCheck;

/// <summary>ブートシーンロジック</summary>
public class BootScene : MonoBehaviour 
{
    /// <summary>グローバル値</summary>
    private GlobalValue global;
    /// <summary>バージョンチェックタスク</summary>
    private bool versionCheckTask_ = false;
    /// <summary>シーン遷移フラグ</summary>
    private bool nextStep_ = false;
     /// <summary>API疎通完了フラグ</summary>
    private bool apiConnectComplete_ = false;

    /// <summary>経過時間タイマー</summary>
    private float startTime_;

    /// <summary>BootSceneの最低表示時間(s)</summary>
    [SerializeField, Tooltip("BootSceneの最低表示時間(s)")]
    private float bootSceneVisibleTime_;

	/// <summary>開始処理</summary>
	protected void Start () 
	{
        // グローバル値を取得
        global = GlobalValue.Instance;
        
        // ローカルストレージを初期化
        PlayerPrefsWrapper.Initialize();

		SingletonMonobehaviour<NativePluginManager>.Instance.PushNotificationRegist(null);

		// This callback only raises nextStep_. The version check itself starts from Update on the
		// next frame.
		Facebook.Unity.InitDelegate useToFacebook = () =>
		{
			this.nextStep_ = true;
		};
		SingletonMonobehaviour<FacebookController>.Instance.InitFacebookSDK( useToFacebook );

        // 表示開始時間を記録
        startTime_ = Time.time;
        Application.targetFrameRate = 30;
	}

	protected void Update()
    {
        // versionCheckTask_ allows only one request in flight. nextStep_ is never cleared after it
        // is first set, so versionCheckTask_ alone stops repeat requests.
        if (versionCheckTask_ == false && nextStep_ == true) {
            //バージョンチェックAPIを実行
            versionCheckTask_ = true;
            Request request = new Request();
            request.SetVersion_(NativePluginManager.PlatformBundleVersionCode());
            SingletonMonobehaviour<NetAPI>.Instance.RunVersionCheck(
                request, errorDialog: true, autoMask: true,
                successCallback: response=> {
                    apiConnectComplete_ = true;
                    global.mapRetType = GlobalValue.enumMapRetType.type_boot;
                },
                finallyEvent: status => {
                    // On any result other than Success or TITLE_BACK, both flags are reset so the
                    // next Update sends a new request. On TITLE_BACK there is no retry and
                    // apiConnectComplete_ stays false, so this scene never advances.
                    if (status != NetAPI.Status.TITLE_BACK && status != NetAPI.Status.Success) {
                        versionCheckTask_ = false;
                        nextStep_ = true;
                    }
                }
            );

        }

        if (this.IsSceneChange)
        {
            Application.LoadLevel("DownloadScene");
        }
	}

    /// <summary>シーンを切り替えるかの判定</summary>
    private bool IsSceneChange
    {
        get
		{
			// The comparison is strict. With startTime_ 2.0 and bootSceneVisibleTime_ 3.0, the
			// change comes on the first frame after Time.time passes 5.0, even if the API
			// succeeded at 2.5.
			return apiConnectComplete_ && startTime_ + bootSceneVisibleTime_ < Time.time;
        }
    }
}

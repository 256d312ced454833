/*
 * Wraps the Facebook Unity SDK for a Unity singleton: login and logout behind confirmation
 * dialogs, reading the player's profile and the paged friend list from the Graph API, sending app
 * requests, and fetching profile pictures. Player and friend records are UserData objects that ask
 * the controller to queue a picture download keyed by Facebook ID. LateUpdate starts at most one
 * queued download per frame, and only while none is running, and each download runs through the
 * StartConnection coroutine on NetManager. The dialog methods attach one-shot listeners to
 * serialized buttons and set dialogMode_, which Update reads to route the platform back key to the
 * open dialog's cancel button.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using beans;
using Boomlagoon.JSON;
using Utility;
using UnityEngine.UI;
using Sound;
using System.Linq;
using Invite;

/// <summary>
/// Facebook機能まとめ
/// </summary>
public class FacebookController : SingletonMonobehaviour<FacebookController>
{
    /// <summary>
    /// Only the starting size of the texture; Texture2D.LoadImage resizes it to the downloaded
    /// image's own dimensions.
    /// </summary>
    private const int PICTURE_WIDTH  = 50;
    private const int PICTURE_HEIGHT = 50;

    /// <summary>
    /// Used as the header of the invite failure dialog, paired with the body below, and passed as
    /// the error argument when a later friend-list page fails.
    /// </summary>
    private const string ErrorDialogHeader = "通信エラー";
    private const string ErrorDialogBody   = "サーバとの接続に失敗しました。";

    [SerializeField] private ConnectionLayerController         connectionLayerController_ = null;
    [SerializeField] private List<UserData>                    friends_                   = new List<UserData>();
    /// <summary>
    /// Passed to AppRequest in the private InviteFriends so that the selector offers only friends
    /// who do not use the app yet.
    /// </summary>
    private          List<object>                              FRIEND_SELECTOR_FILTERS    = new List<object>{ "app_non_users" };
    [SerializeField] private UserData                          playerUserData_            = null;
    [SerializeField] private GameObject                        connectWarning_            = null;
    [SerializeField] private GameObject                        disconnectWarning_         = null;
    [SerializeField] private GameObject                        connectError_              = null;
    [SerializeField] private Button                            connectWarningConfirm_     = null;
    [SerializeField] private Button                            connectWarningCancel_      = null;
    [SerializeField] private Button                            disconnectWarningConfirm_  = null;
    [SerializeField] private Button                            disconnectWarningCancel_   = null;
    [SerializeField] private Button                            connectErrorConfirm_       = null;
    /// <summary>
    /// Pending picture downloads keyed by Facebook ID. AddDownloadTask ignores a second request for
    /// an ID that is still queued, and LateUpdate removes an entry as soon as its download starts.
    /// </summary>
    private                  Dictionary<long, PictureDownloader> pictureDownloadTasks_      = new Dictionary<long, PictureDownloader>();
    /// <summary>
    /// Which confirmation dialog is open; while it is None the back key is ignored.
    /// </summary>
    private                 DialogMode                         dialogMode_                = DialogMode.None;
    /// <summary>
    /// Set in DownloadPicture and cleared when its network callback finishes, so downloads run one
    /// at a time.
    /// </summary>
    private                 bool                               downloadTaskRunning_       = false;

    /// <summary>
    /// プレイヤのユーザデータ
    /// </summary>
    public UserData PlayerData
    {
        get { return playerUserData_; }
    }

    /// <summary>
    /// ユーザID
    /// </summary>
    public long UserID
    {
        get { return playerUserData_.id_; }
    }

    /// <summary>
    /// ユーザ名
    /// </summary>
    public string UserName
    {
        get { return playerUserData_.name_; }
    }

    /// <summary>
    /// ユーザ画像を読み込む
    /// </summary>
    public void UserPicture(UserData.DownloadPictureCallback callback)
    {
        // Passes through to UserData.DownloadPicture, which answers at once from the cached
        // texture or queues a download. Until GetUserData has stored a picture URL, the player
        // record's URL is empty and the callback never runs.
        playerUserData_.DownloadPicture(callback);
    }

    /// <summary>
    /// フレンドの数
    /// </summary>
    public int FriendCount
    {
        get { return friends_.Count; }
    }

    /// <summary>
    /// Pressing the back key while a warning is open acts as pressing that dialog's cancel button,
    /// whose listeners hide the dialog and set dialogMode_ back to None.
    /// </summary>
    protected void Update()
    {
        if (dialogMode_ != DialogMode.None)
        {
            if (SingletonMonobehaviour<Utility.Platform>.Instance.IsBackKey())
            {
                switch (dialogMode_)
                {
                    case DialogMode.Login:
                        connectWarningCancel_.onClick.Invoke();
                        break;
                    case DialogMode.Logout:
                        disconnectWarningCancel_.onClick.Invoke();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The entry is removed right after DownloadPicture starts. DownloadPicture sets
    /// downloadTaskRunning_ synchronously, so the next frame starts nothing until the network
    /// callback clears it.
    /// </summary>
    protected void LateUpdate()
    {
        if (downloadTaskRunning_ == false && pictureDownloadTasks_.Count > 0)
        {
            KeyValuePair<long, PictureDownloader> task = pictureDownloadTasks_.First();
            DownloadPicture(task.Value);
            pictureDownloadTasks_.Remove(task.Key);
        }
    }

    /// <summary>
    /// FB SDK の初期化
    /// </summary>
    public void InitFacebookSDK(InitDelegate initDelegate)
    {
        // When the SDK is already initialized, the delegate runs synchronously instead of waiting
        // for FB.Init, so callers follow the same path either way.
        if (FB.IsInitialized)
        {
            initDelegate();
        }
        else
        {
            FB.Init(initDelegate, OnHideUnity);
        }
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize()
    {
        // The placeholder player has ID 0 and an empty picture URL. Its DownloadPicture therefore
        // does nothing until GetUserData replaces it.
        playerUserData_    = new UserData(this);
        friends_.Clear();
        pictureDownloadTasks_.Clear();
    }

    // ゲーム中に呼ばれるか、UnityがFacebookSDKバックグラウンド後にフォアグラウンドへ
    // 戻ったタイミングで呼ばれる
    private void OnHideUnity(bool isUnityShown)
    {
    }

    /// <summary>
    /// プレイヤIDをデリゲートにパスする
    /// </summary>
    public void PassUserID(Action<long> callback)
    {
        // When not logged in, the callback is not called at all and the caller gets no signal.
        if (IsLogin())
        {
            callback(playerUserData_.id_);
        }
    }

    /// <summary>
    /// Facebookにログイン
    /// </summary>
    public void LoginWithWarning(Action successCallback, Action finalyCallback)
    {
        // Each listener removes every listener from both buttons after it fires, so one showing of
        // the dialog yields one response. Confirm hands finalyCallback on to Login; cancel calls
        // it directly.
        dialogMode_ = DialogMode.Login;

        connectWarningConfirm_.onClick.AddListener(() =>
        {
            SoundManager.Instance.Play(SoundType.FB_CONNECT_WARNING);

            connectWarning_.SetActive(false);
            Login(successCallback, finalyCallback);
            connectWarningConfirm_.onClick.RemoveAllListeners();
            connectWarningCancel_.onClick.RemoveAllListeners();
            dialogMode_ = DialogMode.None;
        });
        connectWarningCancel_.onClick.AddListener(() =>
        {
            SoundManager.Instance.Play(SoundType.FB_CONNECT_WARNING);

            connectWarning_.SetActive(false);
            if (finalyCallback != null)
            {
                finalyCallback();
            }
            connectWarningConfirm_.onClick.RemoveAllListeners();
            connectWarningCancel_.onClick.RemoveAllListeners();
            dialogMode_ = DialogMode.None;
        });

        connectWarning_.SetActive(true);
    }

    /// <summary>
    /// Hides the connect warning and drops the confirm button's pending listeners, so a later
    /// confirm press will not start a login.
    /// </summary>
    public void OnPushLoginWarningCancel()
    {
        SoundManager.Instance.Play(SoundType.FB_CONNECT_WARNING);

        connectWarningConfirm_.onClick.RemoveAllListeners();
        connectWarning_.SetActive(false);
    }

    public void Login(Action successCallback, Action finalyCallback)
    {
        // The deepest stage record is reset before every login attempt, whatever the outcome.
        PlayerPrefsWrapper.DeepestStageID = 0;

        var perms = new List<string>(){ "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, delegate(ILoginResult result)
        {
            // There are three outcomes. On an error, a dialog is shown whose one-shot listener
            // calls finalyCallback when it is dismissed. On a cancel, finalyCallback runs. On
            // success, successCallback runs, then finalyCallback, and only then is FacebookConnect
            // set, so neither callback sees the new flag.
            if (!string.IsNullOrEmpty(result.Error))
            {
                connectErrorConfirm_.onClick.AddListener(() =>
                {
                    SoundManager.Instance.Play(SoundType.FB_CONNECT_ERROR);

                    connectError_.SetActive(false);
                    if (finalyCallback != null)
                    {
                        finalyCallback();
                    }
                    connectErrorConfirm_.onClick.RemoveAllListeners();
                });
                connectError_.SetActive(true);
            }
            else if (result.Cancelled)
            {
                if (finalyCallback != null)
                {
                    finalyCallback();
                }
            }
            else
            {
                if (successCallback != null)
                {
                    successCallback();
                }
                if (finalyCallback != null)
                {
                    finalyCallback();
                }
                PlayerPrefsWrapper.FacebookConnect = true;
            }
        });
    }

    /// <summary>
    /// ログイン中か
    /// </summary>
    public bool IsLogin()
    {
        return FB.IsLoggedIn;
    }

    public void LogoutWithWarning(Action callback, Action finalyCallback)
    {
        // Confirm calls FB.LogOut directly rather than Logout, so DeepestStageID is not reset on
        // this path. It then calls callback with no null check, so callback must not be null. Both
        // buttons run finalyCallback when the dialog closes.
        dialogMode_                                     = DialogMode.Logout;
        disconnectWarningConfirm_.onClick.AddListener(() =>
        {
            SoundManager.Instance.Play(SoundType.FB_DISCONNECT_WARNING);

            disconnectWarning_.SetActive(false);
            FB.LogOut();
            callback();
            disconnectWarningConfirm_.onClick.RemoveAllListeners();
            disconnectWarningCancel_.onClick.RemoveAllListeners();
            if (finalyCallback != null)
            {
                finalyCallback();
            }
            dialogMode_ = DialogMode.None;
        });
        disconnectWarningCancel_.onClick.AddListener(() =>
        {
            SoundManager.Instance.Play(SoundType.FB_DISCONNECT_WARNING);

            disconnectWarning_.SetActive(false);
            disconnectWarningConfirm_.onClick.RemoveAllListeners();
            disconnectWarningCancel_.onClick.RemoveAllListeners();
            if (finalyCallback != null)
            {
                finalyCallback();
            }
            dialogMode_ = DialogMode.None;
        });
        disconnectWarning_.SetActive(true);
    }

    /// <summary>
    /// Facebookからログアウト
    /// </summary>
    public void Logout()
    {
        // Mirrors Login, which also clears the deepest stage record.
        PlayerPrefsWrapper.DeepestStageID = 0;
        FB.LogOut();
    }
    /// <summary>
    /// Issues a GET through NetManager and polls NetAPI.WaitNet once per frame until it reports
    /// completion. It then passes the handle to the callback and releases the handle; the
    /// callback's returned string is not used.
    /// </summary>
    private IEnumerator StartConnection(string url, Func<int, string> connectExitCallback)
    {
        NetManager netm = NetManager.Instance;

        int handle = netm.SetNetworkTask_GET(url, string.Empty, netm.timeout, netm.retry, false);

        while (!NetAPI.WaitNet(handle))
        {
            yield return null;
        }

        connectExitCallback(handle);

        netm.ResetNetworkTask(handle);
    }

    /// <summary>
    /// 全てのフレンドに処理をする
    /// </summary>
    public void EachAllFriends(Action<UserData> callback)
    {
        foreach (UserData friend in friends_)
        {
            callback(friend);
        }
    }

    /// <summary>
    /// 指定人数 or 総フレンド数より少ないフレンド数でフレンドに処理を行う
    /// </summary>
    public void EachFriends(Action<UserData> callback, int hitNum = 20)
    {
        // For example, with 30 friends and hitNum 20, 20 distinct random friends are visited. With
        // 15 friends, all 15 are visited in list order.
        if (friends_.Count > hitNum)
        {
            ExtractionFriends(callback, hitNum);
        }
        else
        {
            EachAllFriends(callback);
        }
    }

    /// <summary>
    /// 指定したフレンド数だけランダムにフレンドに処理を行う
    /// </summary>
    private void ExtractionFriends(Action<UserData> callback, int hitNum)
    {
        // Rejection sampling: it draws random indices, skips those already chosen, and stops after
        // hitNum distinct friends. This terminates only when hitNum is at most friends_.Count,
        // which EachFriends ensures by calling it only when the count is larger.
        List<int> selectedFriends = new List<int>();
        while (true)
        {
            int selectFriendIndex = UnityEngine.Random.Range(0, friends_.Count);

            // 既に選んだフレンドなら続行
            if (selectedFriends.FindIndex((int selectedIndex) =>
            {
                return selectedIndex == selectFriendIndex;
            }) != -1)
            {
                continue;
            }

            callback(friends_[selectFriendIndex]);
            selectedFriends.Add(selectFriendIndex);

            if (selectedFriends.Count >= hitNum)
            {
                break;
            }
        }
    }

    /// <summary>
    /// 指定したIDのフレンドデータを探し, ユーザデータを返す
    /// </summary>
    public void FindFriendData(long facebookID, Action<UserData> matchCallback)
    {
        // This is a linear scan. matchCallback is called exactly once, with the first friend whose
        // ID matches, or with null when none does.
        for (int i = 0; i < friends_.Count; i++)
        {
            if (friends_[i].id_ == facebookID)
            {
                matchCallback(friends_[i]);
                return;
            }
        }

        matchCallback(null);
    }

    /// <summary>
    /// アプリ未使用のフレンドを招待する
    /// </summary>
    private void InviteFriends(FacebookDelegate<IAppRequestResult> callback)
    {
        // Up to 10 recipients can be picked from the filtered selector. The raw result is parsed
        // by the public InviteFriends overload.
        FB.AppRequest(message    : "App invite",
                      to         : null,
                      filters    : FRIEND_SELECTOR_FILTERS,
                      excludeIds : null,
                      maxRecipients : 10,
                      data       : "{}",
                      title      : "Invite Friends",
                      callback   : callback);
    }

    /// <summary>
    /// リクエスト対象者を指定してライフ要求を行う
    /// </summary>
    public void LifeRequest(List<long> requestTargets, FacebookDelegate<IAppRequestResult> callback)
    {
        // AppRequest takes recipients as strings, so each ID is written in decimal, for example
        // 1234 becomes "1234". LifeSend and GateRequest below do the same and differ only in the
        // title.
        List<string> stringRequestTargets = new List<string>();
        foreach (long requestTarget in requestTargets)
        {
            stringRequestTargets.Add(requestTarget.ToString());
        }

        Request(stringRequestTargets, "test", "LifeRequest", callback);
    }

    /// <summary>
    /// リクエスト対象者を指定してライフ送信を行う
    /// </summary>
    public void LifeSend(List<long> requestTargets, FacebookDelegate<IAppRequestResult> callback)
    {
        List<string> stringRequestTargets = new List<string>();
        foreach (long requestTarget in requestTargets)
        {
            stringRequestTargets.Add(requestTarget.ToString());
        }

        Request(stringRequestTargets, "test", "LifeSend", callback);
    }

    /// <summary>
    /// ガチャチケット来てるよ申請を行う
    /// </summary>
    public void GateRequest(List<long> requestTargets, FacebookDelegate<IAppRequestResult> callback)
    {
        List<string> stringRequestTargets = new List<string>();
        foreach (long requestTarget in requestTargets)
        {
            stringRequestTargets.Add(requestTarget.ToString());
        }

        Request(stringRequestTargets, "test", "GateRequest", callback);
    }

    /// <summary>
    /// リクエストを行う
    /// </summary>
    private void Request(List<string> requestTargets, string message, string title, FacebookDelegate<IAppRequestResult> callback)
    {
        // There is no selector filter and no recipient cap, so the request goes straight to
        // exactly the listed IDs.
        FB.AppRequest(message    : message,
                      to         : requestTargets.ToArray(),
                      filters    : null,
                      excludeIds : null,
                      maxRecipients : null,
                      data       : string.Empty,
                      title      : title,
                      callback   : callback);
    }

    // 通信エラー表示
    private void ConnectError(string error, Action retryTask)
    {
        // Shows a retry dialog with a fixed message; retryTask re-issues the whole failed request.
        ErrorDialogMessage.Message message = ErrorDialogMessage.ConnectError;
        connectionLayerController_.ShowRetryErrorDialog(message.header_, message.message_, retryTask);
    }

    /// <summary>
    /// ユーザデータ取得
    /// </summary>
    public void GetUserData(Action callback)
    {
        // On an error, the retry re-runs this whole method with the same callback. On success, the
        // ID, name and picture URL are read from the raw JSON; Regex.Unescape turns JSON escapes
        // such as \/ back into plain characters.
        FB.API("me?fields=id,name,picture", HttpMethod.GET, delegate(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                ConnectError(result.Error, () =>
                {
                    GetUserData(callback);
                });
                return;
            }

            JSONObject jsonObject = JSONObject.Parse(result.RawResult);

            playerUserData_.id_ = long.Parse(jsonObject["id"].Str);
            playerUserData_.name_ = jsonObject["name"].Str;
            string downloadURL = jsonObject["picture"].Obj["data"].Obj["url"].Str;
            downloadURL = System.Text.RegularExpressions.Regex.Unescape(downloadURL);
            // The player record is replaced by a new instance that carries the picture URL.
            // Callbacks registered on the previous instance do not carry over.
            playerUserData_ = new UserData(long.Parse(jsonObject["id"].Str), jsonObject["name"].Str, downloadURL, this);
            // Declared as null first so the lambda can refer to itself and unregister after its
            // first call, which makes callback run once per fetch.
            UserData.DownloadPictureCallback imageDownlaodComplete = null;
            imageDownlaodComplete = (UserData userData, Texture2D texture) =>
            {
                callback();
                userData.RemoveDownloadPictureDelegate(imageDownlaodComplete);
            };

            playerUserData_.DownloadPicture(imageDownlaodComplete);
        });
    }

    /// <summary>
    /// 画像のダウンロードを行う
    /// </summary>
    private void DownloadPicture(PictureDownloader downloader)
    {
        // The network callback turns the response bytes into a texture and hands it to the
        // downloader's completeCallback_, which is UserData.OnDownloadComplete when the download
        // was queued by UserData.
        downloadTaskRunning_ = true;

        Func<int, string> connectExitCallback = (int handle) =>
        {
            NetManager net = NetManager.Instance;
            NetManager.enumNetTaskState state = net.GetNetworkTaskState(handle);

            string errorMessage = string.Empty;

            if (state == NetManager.enumNetTaskState.success)
            {
                errorMessage = "OK";
                byte[] res = net.GetNetworkTaskAnsByteArray(handle);

                Texture2D texture = new Texture2D(PICTURE_WIDTH, PICTURE_HEIGHT);

                // バイト配列をTexture2Dに設定
                texture.LoadImage(res);

                downloader.completeCallback_(texture);

                net.ResetNetworkTask(handle);
            }
            else
            {
                errorMessage = net.GetNetworkTaskError(handle);
                net.ResetNetworkTask(handle);
                // A failed download, which NetManager has already tried again, ends with no
                // picture, so the callers go on; the next request for the picture downloads it
                // again.
                downloader.completeCallback_(null);
            }

            // Cleared on both success and failure, which lets LateUpdate start the next queued
            // download.
            downloadTaskRunning_ = false;

            return errorMessage;
        };

        StartCoroutine(StartConnection(downloader.url_, connectExitCallback));
    }

    /// <summary>
    /// ゲームアプリ・フレンドリストを更新
    /// </summary>
    public void UpdateFriendsList(Action callback)
    {
        // The list is cleared only after the first page arrives, so after a failure the old list
        // stays until a retry succeeds.
        FB.API("me/friends?fields=picture,name,id", HttpMethod.GET, delegate(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                ConnectError(result.Error, () =>
                {
                    UpdateFriendsList(callback);
                });
                return;
            }

            friends_.Clear();
            UpdateFriendsList(callback, JSONObject.Parse(result.RawResult));
        });
    }

    /// <summary>
    /// Appends one page of friends, then follows paging.next through NetManager and recurses until
    /// a page is empty or has no next link; callback runs once, after the last page. A failed page
    /// restarts from the first page through the public overload, which clears the list again, so
    /// friends are not duplicated.
    /// </summary>
    private void UpdateFriendsList(Action callback, JSONObject jsonObject)
    {
        JSONArray    dataArray  = jsonObject["data"].Array;
        for (int i = 0; i < dataArray.Length; i++)
        {
            JSONObject    friend   = dataArray[i].Obj;
            JSONObject    picture  = friend["picture"].Obj;
            JSONObject    pictData = picture["data"].Obj;
            long          id       = long.Parse(friend["id"].Str);
            string        pictURL  = System.Text.RegularExpressions.Regex.Unescape(pictData["url"].Str);
            friends_.Add(new UserData(id, friend["name"].Str, pictURL, this));
        }

        if (dataArray.Length == 0)
        {
            callback();
            return;
        }

        // A non-empty page is expected to carry a paging object.
        JSONObject   paging = jsonObject["paging"].Obj;

        if (!paging.ContainsKey("next"))
        {
            callback();
            return;
        }

        string       next   = System.Text.RegularExpressions.Regex.Unescape(paging["next"].Str);

        // 通信完了後に起動する関数
        Func<int, string> connectExitCallback = (int handle) =>
        {
            NetManager net = NetManager.Instance;
            NetManager.enumNetTaskState state = net.GetNetworkTaskState(handle);

            string result = string.Empty;

            if (state == NetManager.enumNetTaskState.success)
            {
                result = net.GetNetworkTaskAns(handle);

                UpdateFriendsList(callback, JSONObject.Parse(result));
            }
            else
            {
                result = net.GetNetworkTaskError(handle);
                ConnectError(ErrorDialogHeader, () =>
                {
                    UpdateFriendsList(callback);
                });
            }

            return result;
        };
        
        StartCoroutine(StartConnection(next, connectExitCallback));
    }

    /// <summary>
    /// FBのAccessTokenを取得する
    /// </summary>
    public string AccessToken()
    {
        // The SDK token is serialized to JSON and its access_token field is read, so a current
        // token must exist.
        string tokenJsonString = Facebook.Unity.AccessToken.CurrentAccessToken.ToJson();
        JSONObject jsonObject = JSONObject.Parse(tokenJsonString);
        string accessToken = jsonObject.GetString("access_token");

        return accessToken;
    }

    /// <summary>
    /// If the result holds an error, an error dialog is shown and inviteFriendsCallback runs. If it
    /// holds a non-empty comma-separated "to" list, its length is reported to the game server; for
    /// example, "111,222,333" reports 3. Otherwise inviteFriendsCallback runs.
    /// </summary>
    public void InviteFriends(Action inviteFriendsCallback, Action connectionCompleteCallback)
    {
        SingletonMonobehaviour<FacebookController>.Instance.InviteFriends((result) =>
        {
            JSONObject resultObject = JSONObject.Parse(result.RawResult);
            JSONValue errorValue = resultObject.GetValue("error");
            if (errorValue != null && !string.IsNullOrEmpty(errorValue.Str))
            {
                NetAPI.Instance.ShowErrorDialog(ErrorDialogHeader, ErrorDialogBody, null);
                inviteFriendsCallback();
            }
            else
            {
                JSONValue toValue = resultObject.GetValue("to");
                if (toValue != null)
                {
                    string idJoin = resultObject.GetValue("to").Str;
                    if (!string.IsNullOrEmpty(idJoin))
                    {
                        string[] invitedFriends = idJoin.Split(',');
                        InviteGameServer(invitedFriends.Count(), connectionCompleteCallback);
                        return;
                    }
                }
                inviteFriendsCallback();
            }
        });
    }

    private void InviteGameServer(int inviteCount, Action connectionCompleteCallback)
    {
        Invite.Request request = new Invite.Request();

        request.SetInvite_(inviteCount);
        // A fresh GUID is used as the request token on each call.
        request.SetRequestToken_(System.Guid.NewGuid().ToString());

        NetAPI.Instance.RunInviteFriends(request, (Invite.Response response) =>
        {

        }, (NetAPI.Status status) =>
        {
            // connectionCompleteCallback runs only from the status callback given to
            // RunInviteFriends; the response callback does nothing.
            connectionCompleteCallback();
        });
    }

    public void AddDownloadTask(long id, string url, System.Action<Texture2D> callback)
    {
        // Once a download for the ID has started its entry is gone, so the same ID can be queued
        // again later.
        if (!pictureDownloadTasks_.ContainsKey(id))
        {
            pictureDownloadTasks_.Add(id, new PictureDownloader(url, callback));
        }
    }

    /// <summary>
    /// Clears the queue and the running flag, and drops every friend's waiting callbacks so that
    /// pending completions reach no listener. The player record's callbacks are left in place.
    /// </summary>
    public void StopPictureDownload()
    {
        StopCoroutine("StartConnection");
        pictureDownloadTasks_.Clear();
        downloadTaskRunning_ = false;

        foreach (UserData userData in friends_)
        {
            userData.ClearCallback();
        }
    }

    private enum DialogMode
    {
        None,
        Login,
        Logout,
    }

    /// <summary>
    /// One Facebook user's ID, name and picture URL, with the downloaded texture cached and the
    /// callbacks waiting for it.
    /// </summary>
    [Serializable]
    public class UserData
    {
        public string name_        = null;
        public long id_             = 0;
        public string pictureURL_   = null;

        private Texture2D picture_ = null;
        private FacebookController facebookController_ = null;
        /// <summary>
        /// A multicast delegate that collects every caller waiting on the same download.
        /// </summary>
        private DownloadPictureCallback downloadPictureCallback_ = null;

        public delegate void DownloadPictureCallback(UserData userData, Texture2D texture);

        public UserData(FacebookController facebookController)
        {
            id_ = 0;
            name_ = "あなた";
            pictureURL_ = string.Empty;
            picture_ = null;

            facebookController_ = facebookController;
        }

        public UserData(long id, string name, string pictureURL, FacebookController facebookController)
        {
            name_ = name;
            id_ = id;
            pictureURL_ = pictureURL;
            picture_ = null;

            facebookController_ = facebookController;
        }

        /// <summary>
        /// 画像ダウンロード
        /// </summary>
        public void DownloadPicture(DownloadPictureCallback callback)
        {
            // With an empty URL, it returns without calling the callback. A cached texture is
            // returned at once without registering. Otherwise the callback is registered and a
            // download is queued; callers who ask while the download is queued share it, because
            // AddDownloadTask ignores duplicate IDs.
            if (string.IsNullOrEmpty(pictureURL_))
            {
                return;
            }

            if (picture_ != null)
            {
                callback(this, picture_);
                return;
            }

            if (callback != null)
            {
                downloadPictureCallback_ += callback;
            }
            facebookController_.AddDownloadTask(id_, pictureURL_, OnDownloadComplete);
        }

        /// <summary>
        /// The texture may be null after a failed download. In that case nothing is cached, and the
        /// next DownloadPicture queues the download again. Callbacks stay registered after firing
        /// unless callers remove themselves, as GetUserData does.
        /// </summary>
        public void OnDownloadComplete(Texture2D texture)
        {
            picture_ = texture;

            if (downloadPictureCallback_ != null)
            {
                downloadPictureCallback_(this, picture_);
            }
        }

        public void RemoveDownloadPictureDelegate(DownloadPictureCallback callback)
        {
            downloadPictureCallback_ -= callback;
        }

        public void ClearCallback()
        {
            downloadPictureCallback_ = null;
        }
    }

    /// <summary>
    /// Pairs a picture URL with the action to run on the resulting texture; it is stored by value
    /// in the download queue.
    /// </summary>
    [Serializable]
    private struct PictureDownloader
    {
        public string url_;
        public System.Action<Texture2D> completeCallback_;
        public PictureDownloader(string url, System.Action<Texture2D> completeCallback)
        {
            url_ = url;
            completeCallback_ = completeCallback;
        }

    }
}

/*
 * Sends every game-server request through one singleton component and turns each reply into a
 * typed callback plus a status report. A public Run method builds a parser with
 * CreateResultCallback and starts the StartConnection coroutine. That coroutine queues a POST in
 * NetManager, polls WaitNet once per frame, then hands the raw reply to the parser. The parsed
 * response goes to ApiStatusCodeTask, which checks the device clock, sorts the status code into
 * success, maintenance, update, missing user or other error, and drives the mask, dialogs,
 * successCallback and finallyEvent. A failed connection with errorDialog true stores its request
 * and parser in two dictionaries keyed by ApiType, so the retry dialog can resend them through
 * Retry. CreateSession separately asks NetManager for a new session and offers a retry dialog when
 * that fails.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using APICommon;
using Utility;

namespace beans
{
    /// <summary>
    /// One instance is reached through SingletonMonobehaviour, and every request runs as a
    /// coroutine on this component. A request in flight therefore lives only as long as this
    /// component can run coroutines.
    /// </summary>
    public class NetAPI : SingletonMonobehaviour<NetAPI>
    {
        /// <summary>
        /// Each member names one server endpoint, and ApiName_ holds a path for every member. The
        /// value is also the key under which a failed request waits for a retry, so only one
        /// pending retry per type is kept; a second failure of the same type overwrites the first.
        /// </summary>
        public enum ApiType
        {
            Version,
            FacebookValidation,
            Login,
            PushSetting,
            FriendStageProgress,
            StageScore,
            StageStart,
            StageContinue,
            StageEnd,
            ItemBuy,
            ItemUse,
            LifeBuy,
            LifeSend,
            LifeRequest,
            MessageList,
            MessageRead,
            InfoList,
            InfoRead,
            GateInfo,
            GateOpenRequest,
            GateOpenBuy,
            InviteFriends,
            BingoList,
            BingoSelect,
            BingoReward,
            UserGold,
            UserGoldDetail,
            UserBirth,
            StartGoldBuy_IOS,
            CommitGoldBuy_IOS,
            StartGoldBuy_Android,
            CommitGoldBuy_Android,
            /// <summary>
            /// The four master types map to bare names such as "stage", not to the group/action
            /// pairs used by the other types.
            /// </summary>
            StageMaster,
            ItemMaster,
            BingoMaster,
            ProductMaster
        }

        /// <summary>
        /// Passed to finallyEvent. Only Success, StatusError and ConnectError are ever reported.
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// Reported after the reply's code falls in ApiStatusCodeTask's success group and
            /// successCallback has already run.
            /// </summary>
            Success,
            /// <summary>
            /// Reported for any code outside the success group. It is sent at once when errorDialog
            /// is false, or when the error dialog is closed when errorDialog is true. The
            /// missing-user code and a bad device clock report nothing at all.
            /// </summary>
            StatusError,
            /// <summary>
            /// Reported only by StartConnection, when the connection itself fails and errorDialog
            /// is false.
            /// </summary>
            ConnectError,
            NO_WAIT,
            TITLE_BACK,
        }

        /// <summary>
        /// Status codes of the server's answers that are named, as ApiStatusCodeTask handles them.
        /// </summary>
        public enum ERROR
        {
            /// <summary>
            /// Always shows its dialog, even when errorDialog is false, and then goes to the title
            /// scene without calling finallyEvent.
            /// </summary>
            USER_NOT_FOUND = 101,
            /// <summary>
            /// Handled as success: successCallback still receives the response and finallyEvent
            /// gets Success.
            /// </summary>
            OVERLOAD_ITEM = 117,
            /// <summary>
            /// Also handled as success, so a master request answered with this code still reaches
            /// successCallback.
            /// </summary>
            NOT_UPDATE_MASTER = 700,
            /// <summary>
            /// Handled by the same branch as MAINTENANCE_391; the two codes behave identically.
            /// </summary>
            MAINTENANCE = 800,
            MAINTENANCE_391 = 801,
            /// <summary>
            /// Handled by the same branch as UPDATE_VERSION_902; the two codes behave identically.
            /// </summary>
            UPDATE_VERSION_901 = 901,
            UPDATE_VERSION_902 = 902,
        }

		const bool flagNinja = true;

        /// <summary>
        /// Assigned in the Unity inspector. Every mask and dialog in this class goes through it,
        /// and Awake already calls it, so it must be set before the component starts.
        /// </summary>
        [SerializeField]
        private ConnectionLayerController connectionLayerController_;

        /// <summary>
        /// Holds the relative endpoint path for each ApiType. StartConnection reads it with the
        /// indexer after showing the mask, so an ApiType without an entry throws
        /// KeyNotFoundException with the mask already up and nothing queued.
        /// </summary>
        private readonly Dictionary<ApiType, string> ApiName_;

        /// <summary>
        /// Unity creates the component through this parameterless constructor. The path table and
        /// both retry caches therefore exist before Awake or any Run call.
        /// </summary>
        public NetAPI()
        {
            ApiName_ = new Dictionary<ApiType, string>()
            {
                { ApiType.Version, "version" },
                { ApiType.FacebookValidation, "user/facebook" },
                { ApiType.Login, "user/login" },
                { ApiType.PushSetting, "user/push" },
                { ApiType.FriendStageProgress, "stage/friend" },
                { ApiType.StageScore, "stage/score" },
                { ApiType.StageStart, "stage/start" },
                { ApiType.StageContinue, "stage/continue" },
                { ApiType.StageEnd, "stage/end" },
                { ApiType.ItemBuy, "item/buy" },
                { ApiType.ItemUse, "item/use" },
                { ApiType.LifeBuy, "life/buy" },
                { ApiType.LifeSend, "life/send" },
                { ApiType.LifeRequest, "life/request" },
                { ApiType.MessageList, "message/list" },
                { ApiType.MessageRead, "message/read" },
                { ApiType.InfoList, "information/list" },
                { ApiType.InfoRead, "information/read" },
                { ApiType.GateInfo, "gate/info" },
                { ApiType.GateOpenRequest, "gate/request" },
                { ApiType.GateOpenBuy, "gate/open" },
                { ApiType.InviteFriends, "user/invite" },
                { ApiType.BingoList, "bingo/list" },
                { ApiType.BingoSelect, "bingo/select" },
                { ApiType.BingoReward, "bingo/reward" },
                { ApiType.UserGold, "user/gold" },
                { ApiType.UserGoldDetail, "user/goldDetail" },
                { ApiType.UserBirth, "user/birth" },
                { ApiType.StartGoldBuy_IOS, "deposit/ios/start" },
                { ApiType.CommitGoldBuy_IOS, "deposit/ios/commit" },
                { ApiType.StartGoldBuy_Android, "deposit/android/start" },
                { ApiType.CommitGoldBuy_Android, "deposit/android/commit" },
                { ApiType.StageMaster, "stage" }, 
                { ApiType.ItemMaster, "item" },
                { ApiType.BingoMaster, "bingo" },
                { ApiType.ProductMaster, "product" }
            };

            // Both caches start empty. Entries are added only by a failed connection with
            // errorDialog true. They are set back to null, never removed, on a successful
            // connection or by Reset.
            cacheRequest_ = new Dictionary<ApiType, JSONObject>();
            cacheConnectionResultCallback_ = new Dictionary<ApiType, Action<ApiType, string, bool, bool>>();
        }

        /// <summary>
        /// Holds the request body of the last failed call for each ApiType, so Retry can send the
        /// same JSON again.
        /// </summary>
        private Dictionary<ApiType, JSONObject> cacheRequest_;
        /// <summary>
        /// Holds the parser callback paired with cacheRequest_. The two are always written
        /// together, so Retry takes a matching request and parser.
        /// </summary>
        private Dictionary<ApiType, Action<ApiType, string, bool, bool>> cacheConnectionResultCallback_;

        protected override void Awake()
        {
            base.Awake();
            // Starts with the connection mask hidden, whatever state the controller was set up
            // with.
            connectionLayerController_.ShowMask(false);
        }

        /// <summary>
        /// Clears the current NetManager session synchronously, then builds a new one in a
        /// coroutine. callback runs only after a successful build.
        /// </summary>
        public void CreateSession(Action callback, bool autoMask)
        {
            var netManager = NetManager.Instance;
            netManager.ResetSession();

            StartCoroutine(CreateSessionInternal(callback, autoMask));
        }

        private IEnumerator CreateSessionInternal(Action callback, bool autoMask)
        {
            if (autoMask)
            {
                ShowMask(true);
            }

            var netManager = NetManager.Instance;
            // Calls StartSessionCreate once per frame until it returns true, with no limit on the
            // number of attempts.
            while (!netManager.StartSessionCreate())
            {
                yield return null;
            }

            // The state starts as non, and the loop yields before the first read, so the state is
            // first checked one frame after the start is accepted. Any state other than success or
            // error keeps the loop waiting, with no time limit.
            var sessionState = NetManager.enumSessionState.non;
            while (sessionState != NetManager.enumSessionState.success && sessionState != NetManager.enumSessionState.error)
            {
                yield return null;

                sessionState = netManager.GetSessionCreateState();
            }

            if (sessionState == NetManager.enumSessionState.success)
            {
                // callback runs before the mask is hidden below. With autoMask true, a mask that
                // callback turns on synchronously, for example by starting a request with
                // autoMask, is turned off again at the end of this coroutine.
                callback();
            }
            else
            {
                // On error the session is reset before the dialog is shown. The mask is still
                // hidden at the end of this coroutine while the dialog stays up.
                NetManager.Instance.ResetSession();

                var errorMessage = ErrorDialogMessage.ConnectError;
                // The retry button calls CreateSession again, so ResetSession runs and the mask is
                // shown again before each new attempt.
                connectionLayerController_.ShowRetryErrorDialog(errorMessage.header_, errorMessage.message_, (() =>
                {
                    CreateSession(callback, autoMask);
                }));
            }

            if (autoMask)
            {
                ShowMask(false);
            }
        }

        /// <summary>
        /// Resends the request and parser that StartConnection stored for apiType after a failed
        /// connection with errorDialog true. Both keys must exist, because a missing key throws
        /// KeyNotFoundException. URL.API is passed, but StartConnection only uses it for Version.
        /// </summary>
        public void Retry(ApiType apiType, bool autoMask, bool errorDialog, Action<Status> finallyEvent)
        {
            var jsonObject = cacheRequest_[apiType];
            StartCoroutine(StartConnection(URL.API, apiType, jsonObject, cacheConnectionResultCallback_[apiType], autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Nulls both retry entries for apiType and hides the mask when autoMask is true. The keys
        /// stay in the dictionaries, and a coroutine already running for that type is not stopped.
        /// </summary>
        public void Reset(ApiType apiType, bool autoMask)
        {
            cacheRequest_[apiType] = null;
            cacheConnectionResultCallback_[apiType] = null;
            if (autoMask)
            {
                ShowMask(false);
            }
        }

        /// <summary>
        /// Runs one request: it shows the mask if asked, queues the POST, and polls until the task
        /// has finished. It then branches on the final state and releases the NetManager task
        /// handle in every case. finallyEvent is called here only for a connection failure without
        /// a dialog; every other outcome reaches it through resultCallback and ApiStatusCodeTask.
        /// </summary>
        private IEnumerator StartConnection(string strURL, ApiType apiType, JSONObject jsonObject, Action<ApiType, string, bool, bool> resultCallback, bool autoMask, bool errorDialog, Action<Status> finallyEvent = null)
        {
            if (autoMask)
            {
                ShowMask(true);
            }

            var netm = NetManager.Instance;

            // A null body, which RunInfoList passes, is sent as an empty string.
            var requestData = jsonObject != null ? jsonObject.ToString() : string.Empty;

            var handle = 0;
            // Version is posted with the explicit URL plus NetManager's timeout and retry values.
            // Every other type goes through SetNetworkTask_GameAPI_POST with only its path, so
            // strURL matters only for Version.
            if (apiType == ApiType.Version)
            {
                handle = netm.SetNetworkTask_POST(strURL, ApiName_[apiType], requestData, NetManager.Instance.timeout, NetManager.Instance.retry, false);
            }
            else
            {
                handle = netm.SetNetworkTask_GameAPI_POST(ApiName_[apiType], requestData);
            }
            // No timeout is applied here. The loop ends only when NetManager reports success or
            // error for the handle.
            while (!WaitNet(handle))
            {
                yield return null;
            }

            var st = netm.GetNetworkTaskState(handle);

            var result = string.Empty;
            if (st == NetManager.enumNetTaskState.success)
            {
                result = netm.GetNetworkTaskAns(handle);

                // The retry caches are cleared before resultCallback runs. A reply carrying an
                // error status code therefore never leaves a stale request to resend.
                cacheRequest_[apiType] = null;
                cacheConnectionResultCallback_[apiType] = null;

                // resultCallback gets the flags this coroutine received, so flags passed to Retry
                // are the ones ApiStatusCodeTask acts on.
                resultCallback(apiType, result, autoMask, errorDialog);
            }
            else
            {
                // A connection failure with errorDialog false hides the mask and calls finallyEvent
                // with ConnectError, so the caller may send again.
                result = netm.GetNetworkTaskError(handle);
                // With errorDialog true the mask stays up, and the request and parser are cached
                // under apiType. The retry dialog then calls Retry with the same flags and
                // finallyEvent. finallyEvent is not called until a later attempt reaches the
                // server, so such callers never see ConnectError.
                if (errorDialog)
                {
                    cacheRequest_[apiType] = jsonObject;
                    cacheConnectionResultCallback_[apiType] = resultCallback;
                    var errorMessage = ErrorDialogMessage.ConnectError;
                    connectionLayerController_.ShowRetryErrorDialog(errorMessage.header_, errorMessage.message_, (() =>
                    {
                        Retry(apiType, autoMask, errorDialog, finallyEvent);
                    }));
                }
                else
                {
                    if (autoMask)
                    {
                        ShowMask(false);
                    }
                    if (finallyEvent != null)
                    {
                        finallyEvent(Status.ConnectError);
                    }
                }
            }

            // Runs on both branches, after resultCallback has returned or the retry dialog has
            // been set up.
            netm.ResetNetworkTask(handle);
        }

        /// <summary>
        /// Serves as the fallback reply when a response fails to parse. Its code 9999 matches no
        /// case in ApiStatusCodeTask, so it reaches the default branch and becomes an error dialog
        /// or a StatusError report.
        /// </summary>
        private const string ParseErrorDefaultResponse = "{\"status\":{ \"code\":9999,\"message\":\"通信エラー\"}}";

        /// <summary>
        /// Wraps a typed parser and a typed handler into the untyped callback that StartConnection
        /// expects. Any exception from parseMethod is answered by parsing ParseErrorDefaultResponse
        /// instead, so the handler always gets a response object. An exception from that second
        /// parse, or from callback itself, is not caught here.
        /// </summary>
        private Action<ApiType, string, bool, bool> CreateResultCallback<T>(Func<string, T> parseMethod, Action<T, bool, bool> callback)
        {
            var connectResultParse = new Action<ApiType, string, bool, bool>((apiType, connectResult, autoMask, errorDialog) =>
            {
                var response = default(T);
                try
                {
                    response = parseMethod(connectResult);
                }
                catch (System.Exception)
                {
                    // For example, an HTML error page that makes Parse throw becomes a response
                    // with code 9999. ApiStatusCodeTask sends it to its default error branch
                    // instead of to successCallback.
                    response = parseMethod(ParseErrorDefaultResponse);
                }

                callback(response, autoMask, errorDialog);
            });
            return connectResultParse;
        }

        /// <summary>
        /// Only this Run method's handler forwards the flags delivered with the reply, autoMaskFlag
        /// and errorDialogFlag. The other Run methods use their own captured arguments, which hold
        /// the same values because StartConnection passes its flags through unchanged.
        /// </summary>
        public void RunVersionCheck(VersionCheck.Request request, Action<VersionCheck.Response> successCallback, Action<Status> finallyEvent, bool autoMask, bool errorDialog)
        {
            var connectResultParse = CreateResultCallback(VersionCheck.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.Version, response, response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMaskFlag, errorDialogFlag,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.Version;

            // StartCoroutine runs the coroutine synchronously up to its first yield. With autoMask
            // true, the mask is already shown and the task queued when this method returns.
            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// The caller picks the mask and dialog behaviour. finallyEvent goes both to
        /// StartConnection, for connection failures without a dialog, and to ApiStatusCodeTask, for
        /// outcomes decided by the status code.
        /// </summary>
        public void RunFacebookValidation(FacebookValidation.Request request, Action<FacebookValidation.Response> successCallback, bool autoMask, bool errorDialog, Action<Status> finallyEvent)
        {
            var connectResultParse = CreateResultCallback(FacebookValidation.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.FacebookValidation, response, response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.FacebookValidation;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Follows the same flow as RunFacebookValidation, using the user/login path. Every flag
        /// and the finallyEvent must be supplied by the caller.
        /// </summary>
        public void RunLoginAPI(Login.Request request, Action<Login.Response> successCallback, bool autoMask, bool errorDialog, Action<Status> finallyEvent)
        {
            var connectResultParse = CreateResultCallback(Login.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.Login, response, response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.Login;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// The defaults make this call behave like the fixed-flag methods: mask on, dialogs on and
        /// no finallyEvent, unless the caller overrides them.
        /// </summary>
        public void RunFriendStageProgress(FriendStage.Request request, Action<FriendStage.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(FriendStage.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.FriendStageProgress, response, response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.FriendStageProgress;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// This is the fixed-flag form used by most calls: the mask is on and every failure is
        /// shown in a dialog. There is no finallyEvent, so the caller hears back only through
        /// successCallback, which runs for codes in ApiStatusCodeTask's success group.
        /// </summary>
        public void RunStageScore(StageScore.Request request, Action<StageScore.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(StageScore.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.StageScore, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.StageScore;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to stage/start with the fixed flags described for RunStageScore. A connection
        /// failure leaves the mask up behind a retry dialog, and the caller is not told.
        /// </summary>
        public void RunStageStart(StageStart.Request request, Action<StageStart.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(StageStart.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.StageStart, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.StageStart;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to stage/continue with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunStageContinue(StageContinue.Request request, Action<StageContinue.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(StageContinue.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.StageContinue, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.StageContinue;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to stage/end with the fixed flags. An error reply ends in a dialog, and
        /// successCallback is not called.
        /// </summary>
        public void RunStageEnd(StageEnd.Request request, Action<StageEnd.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(StageEnd.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.StageEnd, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.StageEnd;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to item/buy with the fixed flags. An OVERLOAD_ITEM reply still counts as success
        /// and reaches successCallback.
        /// </summary>
        public void RunItemBuy(ItemBuy.Request request, Action<ItemBuy.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(ItemBuy.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.ItemBuy, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.ItemBuy;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to item/use with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunItemUse(ItemUse.Request request, Action<ItemUse.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(ItemUse.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.ItemUse, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.ItemUse;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to life/buy with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunLifeBuy(LifeBuy.Request request, Action<LifeBuy.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(LifeBuy.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.LifeBuy, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.LifeBuy;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to life/send with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunLifeSend(LifeSend.Request request, Action<LifeSend.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(LifeSend.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.LifeSend, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.LifeSend;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to life/request with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunLifeRequest(LifeRequest.Request request, Action<LifeRequest.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(LifeRequest.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.LifeRequest, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.LifeRequest;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to message/list. The flags are optional, and with errorDialog false the caller
        /// learns of failures only through finallyEvent.
        /// </summary>
        public void RunMessageList(MessageList.Request request, Action<MessageList.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(MessageList.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.MessageList, response, response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.MessageList;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Posts to message/read with the same optional flags and finallyEvent handling as
        /// RunMessageList.
        /// </summary>
        public void RunMessageRead(MessageRead.Request request, Action<MessageRead.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(MessageRead.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.MessageRead, response,
                  response.GetStatus_(), response.GetServerTime_(), successCallback,
                  autoMask, errorDialog,
                  finallyEvent);
            });

            const ApiType apiType = ApiType.MessageRead;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Takes no request object. StartConnection receives null and sends an empty body to
        /// information/list.
        /// </summary>
        public void RunInfoList(Action<InfoList.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(InfoList.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.InfoList, response,
                    response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.InfoList;

            StartCoroutine(StartConnection(URL.API, apiType, null, connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Posts to information/read with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunInfoRead(InfoRead.Request request, Action<InfoRead.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(InfoRead.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.InfoRead, response,
                    response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.InfoRead;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to gate/info with optional flags and an optional finallyEvent, and is handled like
        /// RunMessageList.
        /// </summary>
        public void RunGateInfo(GateInfo.Request request, Action<GateInfo.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(GateInfo.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.GateInfo, response,
                    response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            var apiType = ApiType.GateInfo;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Posts to gate/request with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunGateOpenRequest(GateRequest.Request request, Action<GateRequest.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(GateRequest.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.GateOpenRequest, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.GateOpenRequest;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to gate/open with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunGateOpenBuy(GateOpen.Request request, Action<GateOpen.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(GateOpen.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.GateOpenBuy, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.GateOpenBuy;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Uses fixed flags but passes finallyEvent. Because errorDialog is true, finallyEvent only
        /// ever gets Success or StatusError, the latter after the error dialog closes; it never
        /// gets ConnectError.
        /// </summary>
        public void RunInviteFriends(Invite.Request request, Action<Invite.Response> successCallback, Action<Status> finallyEvent)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(Invite.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.InviteFriends, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog,
                  finallyEvent);
            });

            const ApiType apiType = ApiType.InviteFriends;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// The flags are chosen by the caller, but there is no finallyEvent. With errorDialog
        /// false, a failed call produces no callback at all, and only successCallback signals
        /// anything.
        /// </summary>
        public void RunBingoList(BingoList.Request request, Action<BingoList.Response> successCallback, bool autoMask, bool errorDialog)
        {
            var connectResultParse = CreateResultCallback(BingoList.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.BingoList, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.BingoList;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to bingo/select with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunBingoSelect(BingoSelect.Request request, Action<BingoSelect.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(BingoSelect.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.BingoSelect, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.BingoSelect;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to bingo/reward with fixed flags and a finallyEvent. Like RunInviteFriends,
        /// finallyEvent gets Success or StatusError but never ConnectError.
        /// </summary>
        public void RunBingoReward(BingoReward.Request request, Action<BingoReward.Response> successCallback, Action<Status> finallyEvent)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(BingoReward.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.BingoReward, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog,
                  finallyEvent);
            });

            const ApiType apiType = ApiType.BingoReward;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Posts to user/gold with optional flags and an optional finallyEvent.
        /// </summary>
        public void RunUserGold(Gold.Request request, Action<Gold.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(Gold.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.UserGold, response,
                    response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.UserGold;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Posts to user/goldDetail with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunUserGoldDetail(GoldDetail.Request request, Action<GoldDetail.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(GoldDetail.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.UserGoldDetail, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.UserGoldDetail;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Posts to user/birth with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunUserBirth(Birth.Request request, Action<Birth.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(Birth.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.UserBirth, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.UserBirth;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Sends the request to deposit/android/start. With autoMask false, neither StartConnection
        /// nor ApiStatusCodeTask shows or hides the mask for this call, so the caller owns it. A
        /// bad device clock, a missing user or a title-scene return still hides it through their
        /// dialog actions.
        /// </summary>
        public void RunGoldBuyStart(GoldBuyStart.Request request, Action<GoldBuyStart.Response> successCallback, Action<Status> finallyEvent)
        {
            const bool autoMask = false; //購入前にイベントを通してもらうため通信後にマスクを外してもらう仕様
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(GoldBuyStart.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.StartGoldBuy_IOS, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog, finallyEvent);
            });

            const ApiType apiType = ApiType.StartGoldBuy_Android;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Posts to deposit/android/commit and, like RunGoldBuyStart, leaves the mask to the
        /// caller. finallyEvent gets Success once successCallback has run, or StatusError once the
        /// error dialog closes.
        /// </summary>
        public void RunGoldBuyCommit(GoldBuyCommitAndroid.Request request, Action<GoldBuyCommitAndroid.Response> successCallback, Action<Status> finallyEvent)
        {
            const bool autoMask = false; //通信が失敗したときにマスクを外してもらうためにここで外さない
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(GoldBuyCommitAndroid.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.CommitGoldBuy_Android, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog, finallyEvent);
            });

            const ApiType apiType = ApiType.CommitGoldBuy_Android;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Posts to user/push with the fixed flags described for RunStageScore.
        /// </summary>
        public void RunPushSetting(Push.Request request, Action<Push.Response> successCallback)
        {
            const bool autoMask = true;
            const bool errorDialog = true;

            var connectResultParse = CreateResultCallback(Push.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.PushSetting, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog);
            });

            const ApiType apiType = ApiType.PushSetting;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog));
        }

        /// <summary>
        /// Fetches stage master data with optional flags. A NOT_UPDATE_MASTER reply counts as
        /// success, so successCallback still gets the parsed response.
        /// </summary>
        public void RunStageMasterAPI(StageMaster.Request request, Action<StageMaster.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(StageMaster.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.StageMaster, response,
                  response.GetStatus_(), response.GetServerTime_(),
                  successCallback,
                  autoMask, errorDialog,
                  finallyEvent);
            });

            const ApiType apiType = ApiType.StageMaster;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Fetches item master data and follows the same rules as RunStageMasterAPI.
        /// </summary>
        public void RunItemMasterAPI(ItemMaster.Request request, Action<ItemMaster.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(ItemMaster.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.ItemMaster, response,
                    response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.ItemMaster;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Fetches bingo master data and follows the same rules as RunStageMasterAPI.
        /// </summary>
        public void RunBingoMasterAPI(BingoMaster.Request request, Action<BingoMaster.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(BingoMaster.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.BingoMaster, response,
                    response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.BingoMaster;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Fetches product master data and follows the same rules as RunStageMasterAPI.
        /// </summary>
        public void RunProductMasterAPI(ProductMaster.Request request, Action<ProductMaster.Response> successCallback, bool autoMask = true, bool errorDialog = true, Action<Status> finallyEvent = null)
        {
            var connectResultParse = CreateResultCallback(ProductMaster.Response.Parse, (response, autoMaskFlag, errorDialogFlag) =>
            {
                ApiStatusCodeTask(ApiType.ProductMaster, response,
                    response.GetStatus_(), response.GetServerTime_(),
                    successCallback,
                    autoMask, errorDialog,
                    finallyEvent);
            });

            const ApiType apiType = ApiType.ProductMaster;

            StartCoroutine(StartConnection(URL.API, apiType, request.ToJsonObject(), connectResultParse, autoMask, errorDialog, finallyEvent));
        }

        /// <summary>
        /// Every Run method reaches this outcome handler after parsing. The device clock check
        /// takes precedence over the status code, and the code then picks one of five branches.
        /// request is the parsed response and is passed unchanged to callback.
        /// </summary>
        private void ApiStatusCodeTask<T>(ApiType apiType, T request, APICommon.Status status, long serverTime, Action<T> callback, bool autoMask, bool errorDialog, Action<Status> finallyEvent = null)
        {
            ErrorDialogMessage.Message errorMessage;

            // A bad device clock ends the flow in a dialog whose button hides the mask and goes to
            // the title scene. Neither callback nor finallyEvent runs, and errorDialog is ignored.
            if (IsIlliegalDeviceTime(serverTime))
            {
                errorMessage = ErrorDialogMessage.IllegalDeviceTime;
                connectionLayerController_.ShowErrorDialog(errorMessage.header_, errorMessage.message_, (() =>
                {
                    ShowMask(false);
                    GoToTitle();
                }));
            }
            else
            {
                switch (status.GetCode_())
                {
                    // Codes 0, 103, 111, 115, 116, 117 and 700 are all handled as success. The
                    // mask is hidden if autoMask is set, then callback runs, then
                    // finallyEvent(Success), in that order, so callback already sees the mask
                    // gone.
                    case 0:
                    case 103:
                    case 111:
                    case 115:
                    case 116:
                    case (int)ERROR.OVERLOAD_ITEM:
                    case (int)ERROR.NOT_UPDATE_MASTER:
                        if (autoMask)
                        {
                            ShowMask(false);
                        }
                        callback(request);
                        if (finallyEvent != null)
                        {
                            finallyEvent(Status.Success);
                        }

                        break;
                    case (int)ERROR.MAINTENANCE:
                    case (int)ERROR.MAINTENANCE_391:
                        // In a game scene the button shows "OK" and leads to the title scene. In
                        // BootScene, DownloadScene or Title it shows the other label and opens
                        // URL.MAINTENANCE instead.
                        var errorButtonName = (IsTitleBackApiError()) ? "OK" : "詳細";

                        if (errorDialog)
                        {
                            errorMessage = ErrorDialogMessage.GetMessage(status);
                            connectionLayerController_.ShowErrorDialog(errorMessage.header_, errorMessage.message_, errorButtonName, (() =>
                            {
                                // finallyEvent runs before GoToTitle or OpenURL, while the current
                                // scene is still loaded.
                                if (autoMask)
                                {
                                    ShowMask(false);
                                }
                                if (finallyEvent != null)
                                {
                                    finallyEvent(Status.StatusError);
                                }

                                if (IsTitleBackApiError())
                                {
                                    GoToTitle();
                                }
                                else
                                {
                                    Application.OpenURL(URL.MAINTENANCE);
                                }
                            }));
                        }
                        else
                        {
                            // Without a dialog, only finallyEvent hears of the error. The mask,
                            // the scene and any URL are left as they are.
                            if (finallyEvent != null)
                            {
                                finallyEvent(Status.StatusError);
                            }
                        }

                        break;
                    case (int)ERROR.UPDATE_VERSION_901:
                    case (int)ERROR.UPDATE_VERSION_902:
                        // Splits the same way as the maintenance branch, except that outside game
                        // scenes the button opens URL.STORE and then calls Platform.Exit.
                        var buttonName = (IsTitleBackApiError()) ? "OK" : "ストア";

                        if (errorDialog)
                        {
                            errorMessage = ErrorDialogMessage.GetMessage(status);
                            connectionLayerController_.ShowErrorDialog(errorMessage.header_, errorMessage.message_, buttonName, (() =>
                            {
                                if (autoMask)
                                {
                                    ShowMask(false);
                                }
                                if (finallyEvent != null)
                                {
                                    finallyEvent(Status.StatusError);
                                }

                                if (IsTitleBackApiError())
                                {
                                    GoToTitle();
                                }
                                else
                                {
                                    Application.OpenURL(URL.STORE);
                                    Platform.Exit();
                                }
                            }));
                        }
                        else
                        {
                            if (finallyEvent != null)
                            {
                                finallyEvent(Status.StatusError);
                            }
                        }

                        break;

                    case (int)ERROR.USER_NOT_FOUND:
                        errorMessage = ErrorDialogMessage.GetMessage(status);
                        // Shown even when errorDialog is false. Its action calls GoToTitle, which
                        // hides the mask, and finallyEvent is never called for this code.
                        connectionLayerController_.ShowErrorDialog(errorMessage.header_, errorMessage.message_, () =>
                        {
                            GoToTitle();
                        });

                        break;
                    default:
                        // Any other code lands here, including the 9999 fallback from a parse
                        // failure. With errorDialog set, StatusError is reported when the dialog
                        // closes; otherwise it is reported at once.
                        if (errorDialog)
                        {
                            errorMessage = ErrorDialogMessage.GetMessage(status);
                            connectionLayerController_.ShowErrorDialog(errorMessage.header_, errorMessage.message_, (() =>
                            {
                                if (autoMask)
                                {
                                    ShowMask(false);
                                }
                                if (finallyEvent != null)
                                {
                                    finallyEvent(Status.StatusError);
                                }
                            }));
                        }
                        else
                        {
                            if (finallyEvent != null)
                            {
                                finallyEvent(Status.StatusError);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method at compile time in builds where
        /// DEBUG is not defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void RequestLog(string APIname, string request)
        {
            var ret = "<color=red>{0} API\n{1}</color>";
        }

        /// <summary>
        /// Returns true once the task for handle has finished, whether it succeeded or failed, and
        /// false in any other state. StartConnection polls it once per frame and then reads the
        /// final state itself.
        /// </summary>
        public static bool WaitNet(int handle)
        {
            var netm = NetManager.Instance;

            var state = netm.GetNetworkTaskState(handle);

            if (state == NetManager.enumNetTaskState.success)
            {
                return true;
            }
            else if (state == NetManager.enumNetTaskState.error)
            {
                return true;
            }

            return false;
        }

        //通信ブロック用マスクを表示するか
        public void ShowMask(bool active = true)
        {
            connectionLayerController_.ShowMask(active);
        }

        /// <summary>
        /// Shows a dialog through the same controller used for request errors, with only a single
        /// callback.
        /// </summary>
        public void ShowErrorDialog(string header, string message, Action callback)
        {
            connectionLayerController_.ShowErrorDialog(header, message, callback);
        }

        public bool IsShowMask()
        {
            return connectionLayerController_.IsShowMask();
        }

        /// <summary>
        /// Reports a connection task while the mask or any dialog is up. That covers a request in
        /// flight with autoMask true and a retry or error dialog waiting for the player. A request
        /// with autoMask false is not seen while it is in flight.
        /// </summary>
        public bool IsConnectionTask()
        {
            return IsShowMask() || connectionLayerController_.IsShowDialog();
        }

        //本体処理の通信かどうかはチェック文の変更で対応する
        private bool IsTitleBackApiError()
        {
            // True in every scene except BootScene, DownloadScene and Title. Maintenance and
            // update errors then send the player to the title scene instead of opening a URL.
            return Application.loadedLevelName != "BootScene" && Application.loadedLevelName != "DownloadScene" && Application.loadedLevelName != "Title";
        }

        /// <summary>
        /// Leaves the current scene for Title: it sets the map return type to type_boot, stops
        /// Facebook picture downloads and all sound, and hides the mask. The USER_NOT_FOUND dialog
        /// relies on this for hiding the mask.
        /// </summary>
        private void GoToTitle()
        {
            GlobalValue.Instance.mapRetType = GlobalValue.enumMapRetType.type_boot;
            SingletonMonobehaviour<FacebookController>.Instance.StopPictureDownload();
            ShowMask(false);
            Sound.SoundManager.Instance.StopAll();
            Application.LoadLevel("Title");
        }

        private bool IsIlliegalDeviceTime(long serverTime)
        {
            // The check is skipped in BootScene and DownloadScene and when serverTime is 0. Unlike
            // IsTitleBackApiError, the Title scene is not exempt.
            if (Application.loadedLevelName == "BootScene" || Application.loadedLevelName == "DownloadScene" || serverTime == 0)
            {
                return false;
            }

            //不正な時刻である:機種依存
            var limitTime = UnixTime.FromUnixTime(serverTime);
            // Math.Abs makes the check symmetric. A device clock 6 minutes ahead or 6 minutes
            // behind the server gives 6 > 5 and true, while a difference of exactly 5 minutes
            // gives false.
            if (Math.Abs((DateTime.Now - limitTime).TotalMinutes) > 5)
            {
                return true;
            }
            return false;
        }
    }
}

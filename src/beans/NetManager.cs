/*
 * A singleton Unity component that runs HTTP tasks from a fixed ring of 100 slots and builds a
 * server session. Callers queue a request with one of the SetNetworkTask methods, which fill the
 * slot at listKey_Set and return its index as a handle. Update, driven by netPhase, watches the
 * slot at listKey_Go and marks it run when it is ready. The request-stream callback and
 * asynchronyGet write the result back into that slot. Callers poll GetNetworkTaskState, read the
 * answer or error, and then call ResetNetworkTask to free the slot. SessionCreate chains three
 * POSTs through the same queue and stores the shared key and the session key that
 * SetNetworkTask_GameAPI_POST puts into its path.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace beans
{
   public partial class NetManager : MonoBehaviour
   {
      /// <summary>
      /// Queue capacity; both listKey_Set and listKey_Go wrap back to 0 at this length.
      /// </summary>
      const int listSize = 100;
      /// <summary>
      /// Manager life cycle: start builds the queue, ready waits for a queued task, and work
      /// processes it.
      /// </summary>
      enum enumNetPhase { start, ready, work, max }
      /// <summary>
      /// non marks a free slot, ready a queued one, run one in progress, and success or error a
      /// finished one. handle_error is only returned by GetNetworkTaskState for an out-of-range
      /// handle.
      /// </summary>
      public enum enumNetTaskState { non, ready, run, success, error, handle_error, max }
      /// <summary>
      /// Stages of the single request being processed; asynchronyGet sets close and the write
      /// callback sets error.
      /// </summary>
      enum netWorkState { non, setup, get_write, post_write, post_write_wait, post_response, post_response_wait, post_response_get, close, error, timeout, max }
      /// <summary>
      /// non until StartSessionCreate, wait while the coroutine runs, then success or error.
      /// </summary>
      public enum enumSessionState { non, wait, success, error, max }

      /// <summary>
      /// One queue slot. Because it is a struct, every update goes through netTaskList[i].field in
      /// place; a copy held in a local would not change the array.
      /// </summary>
      struct NetTaskData
      {
         public string url;
         public string api;
         public byte[] json;
         public float timeout;
         public int retry;
         /// <summary>
         /// Reset to 0 when a task is queued, while retry holds the limit passed by the caller.
         /// </summary>
         public int count;
         public bool enc;
         public bool dec;
         public bool mget;
         /// <summary>
         /// Time.realtimeSinceStartup at the moment the task was queued.
         /// </summary>
         public float create;
         public float time;
         public enumNetTaskState state;
         /// <summary>
         /// -1 when queued; the write callback stores an HTTP status, or -2 when no response is
         /// available.
         /// </summary>
         public int code;
         public byte[] ans;
         public string error;
      }

      static private NetManager mInstance;

      //ネットワーク系
      private enumNetPhase netPhase;
      /// <summary>
      /// Allocated by update_netStart; until then it is null and every queue method would fail.
      /// </summary>
      private NetTaskData[] netTaskList;
      /// <summary>
      /// Next slot to fill. Queueing fails with -1 whenever this slot is not yet back to non, i.e.
      /// when the producer has wrapped round to a slot the caller has not reset.
      /// </summary>
      private int listKey_Set;
      /// <summary>
      /// The slot the worker handles; update_netReady only watches it and does not advance it.
      /// </summary>
      private int listKey_Go;
      /// <summary>
      /// The fields from here to workState describe one request in progress, so only one task is
      /// processed at a time.
      /// </summary>
      private WebRequest netWebRequest;
      private byte[] writeData;
      private byte[] readData;
      private int readCode;
      private IAsyncResult writeAsyncResult;
      private IAsyncResult readAsyncResult;
      private netWorkState workState;
      /// <summary>
      /// Filled in step 2 of SessionCreate from the "sharedSecurityKey" reply field.
      /// </summary>
      private string sharedSecurityKey = string.Empty;
      /// <summary>
      /// Inserted into the request path by SetNetworkTask_GameAPI_POST and set in step 3 of
      /// SessionCreate.
      /// </summary>
      private string sessionKey = string.Empty;
      private enumSessionState sessionState = enumSessionState.non;
      /// <summary>
      /// Compared as exact strings against GetCertHashString of the server certificate in
      /// checkFingerPrint.
      /// </summary>
      private string API_FINGER_PRINT = "3676B6A9A64A03A381FA6488E689EDBEE2A1777C";
      private string BRI_FINGER_PRINT = "40BC07DD6ADE830623F66325E6B9AC78E2D43014";
      private string FB_FINGER_PRINT = "BB99476A7204F92CE2A573EDFF12C437A1C8EA54";

      /// <summary>
      /// Unity constructs the component during AddComponent. These defaults are the timeout and
      /// retry that SetNetworkTask_GameAPI_POST passes on.
      /// </summary>
      private NetManager()
      {
         this.timeout = 5;    //とりあえず、ネットワークのタイムアウトは５秒
         this.retry = 5;      //とりあえず、ネットワークのリトライ回数は５回までにしておく。
      }

      //---
      //接続時間
      public float timeout { get; set; }

      //---
      //リトライ回数
      public int retry { get; set; }

      //-------------------------------------------------------------------------
      // インスタンスを取得して返す。
      // シングルトンクラスになっているので、ここ経由でインスタンスを返す。
      //-------------------------------------------------------------------------
      public static NetManager Instance
      {
         // Lazy creation. DontDestroyOnLoad keeps the object across scene loads, and
         // update_netStart runs at once so a caller can queue a task in the same frame, before
         // this component's first Update. The phase is then ready, so Update never runs start
         // again.
         get
         {
            if (mInstance == null)
            {
               GameObject netObj = new GameObject("NetManager");
               DontDestroyOnLoad(netObj);
               mInstance = netObj.AddComponent<NetManager>();
               mInstance.update_netStart();
            }
            return mInstance;
         }
      }

      //-------------------------------------------------------------------------
      // スタート
      //-------------------------------------------------------------------------
      void Start()
      {
      }

      //-------------------------------------------------------------------------
      // アップデート
      //-------------------------------------------------------------------------
      void Update()
      {
         // netPhase defaults to start, so an instance not created through Instance still builds
         // its queue on its first Update.
         switch (netPhase)
         {
            case enumNetPhase.start:
               update_netStart();
               break;
            case enumNetPhase.ready:
               update_netReady();
               break;
            case enumNetPhase.work:
               update_netWork();
               break;
         }
      }

      //-------------------------------------------------------------------------
      // デバッグ用コード
      //-------------------------------------------------------------------------
      void PrintCertificate(System.Security.Cryptography.X509Certificates.X509Certificate certificate)
      {
      }

      /// <summary>
      /// Accepts only a listed host paired with its expected hash; both strings must match exactly,
      /// including case. Any other host returns false, and two of the hosts share the same expected
      /// hash.
      /// </summary>
      bool checkFingerPrint(string certHash, string host)
      {
         if(host == "api.game.example" && certHash == API_FINGER_PRINT)
         {
            return true;
         }
         if(host == "psg.bridge.example" && certHash == BRI_FINGER_PRINT)
         {
            return true;
         }
         if(host == "scontent.xx.fbcdn.net" && certHash == FB_FINGER_PRINT)
         {
            return true;
         }
         if(host == "graph.facebook.com" && certHash == FB_FINGER_PRINT)
         {
            return true;
         }

         return false;
      }

      //-------------------------------------------------------------------------
      // サート
      //-------------------------------------------------------------------------
      bool OnRemoteCertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
      {
         // The host checked is the one in the request's own URI, not the name in the certificate.
         WebRequest request = (WebRequest)sender;

         // The pin check runs first, so a host that is not in the list, or a listed host with
         // another certificate, is rejected even when the chain is valid.
         if(checkFingerPrint(certificate.GetCertHashString(),request.RequestUri.Host) == false)
         {
            PrintCertificate(certificate);
            return false;
         }

         // With no policy errors, the pin match alone decides.
         if(sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
         {
            return true;
         }
         else
         {
            // Starts as accepted, and each failing check below sets it to false; all checks run,
            // so several can fail together.
            bool res = true;
            // For chain errors, every status entry other than PartialChain rebuilds the chain with
            // online revocation checks over the whole chain and a one-minute URL timeout. Statuses
            // of only [PartialChain] leave res true; [UntrustedRoot] makes chain.Build decide.
            if((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
            {
               for(int i = 0 ; i < chain.ChainStatus.Length ; i++)
               {
                  if( chain.ChainStatus[i].Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.PartialChain)
                  {
                     chain.ChainPolicy.RevocationFlag = System.Security.Cryptography.X509Certificates.X509RevocationFlag.EntireChain;
                     chain.ChainPolicy.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.Online;
                     chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0,1,0);
                     chain.ChainPolicy.VerificationFlags = System.Security.Cryptography.X509Certificates.X509VerificationFlags.AllFlags;

                     bool chainIsValid = chain.Build((System.Security.Cryptography.X509Certificates.X509Certificate2)certificate);
                     if(chainIsValid == false)
                     {
                        res = false;
                        PrintCertificate(certificate);
                     }
                  }
               }
            }
            // A name mismatch always rejects.
            if((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch) == System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch)
            {
               res = false;
               PrintCertificate(certificate);
            }
            // A missing certificate always rejects.
            if((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable) == System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable)
            {
               res = false;
               PrintCertificate(certificate);
            }

            return res;
         }
      }

      //-------------------------------------------------------------------------
      // ネットワーク処理部分：ネットマネージャー開始
      //-------------------------------------------------------------------------
      void update_netStart()
      {
         // ここは一回しか呼ばれてはいけない箇所
         ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);
         // Builds a fresh queue and resets both keys to 0; running it again would discard every
         // queued task.
         netTaskList = new NetTaskData[listSize];
         // Every slot starts free, so the first SetNetworkTask call gets handle 0.
         for (int i = 0; i < netTaskList.Length; i++)
         {
            netTaskList[i].state = enumNetTaskState.non;
         }
         this.listKey_Set = 0;
         this.listKey_Go = 0;
         this.netPhase = enumNetPhase.ready;
      }
      //-------------------------------------------------------------------------
      // ネットワーク処理部分：スタートリクエスト受付
      //-------------------------------------------------------------------------
      void update_netReady()
      {
         // Tasks are taken strictly in queue order: only the slot at listKey_Go is checked, so a
         // ready task elsewhere waits until the worker reaches its slot. With both keys at 0, a
         // first enqueue makes slot 0 ready and this marks it run.
         if (netTaskList[this.listKey_Go].state == enumNetTaskState.ready)
         {
            //処理開始
            netTaskList[this.listKey_Go].state = enumNetTaskState.run;
            netPhase = enumNetPhase.work;
            // Each task starts the work state machine at setup.
            workState = netWorkState.setup;
         }
      }

      //-------------------------------------------------------------------------
      // ネットワーク処理部分：GET処理を同期的に行う
      //-------------------------------------------------------------------------
      void asynchronyGet()
      {
         // GetResponse waits for the whole reply, so the frame that calls this is held until the
         // server answers.
         netWebRequest.Method = "GET";	//こちらは「ヘッダ」部分のみ送信
         Stream resStream = null;
         StreamReader reader = null;
         WebResponse response = netWebRequest.GetResponse();
         resStream = response.GetResponseStream();
         reader = new StreamReader(resStream, Encoding.GetEncoding("UTF-8"));
         string resStrm = reader.ReadToEnd();
         // Closing the reader closes the stream; the response gives its connection back.
         reader.Close();
         response.Close();
         // The body is decoded as UTF-8 text and encoded again, so ans holds UTF-8 bytes; any
         // invalid byte sequence comes back as replacement characters.
         readData = System.Text.Encoding.UTF8.GetBytes(resStrm);
         netTaskList[this.listKey_Go].ans = readData;

         // Moves the work state machine on to its closing stage.
         workState = netWorkState.close;
      }

      //-------------------------------------------------------------------------
      // ネットワーク処理部分：POST時の書き込み
      //-------------------------------------------------------------------------
      public void netWriteCallBack(IAsyncResult ar)
      {
         Stream stream = null;
         try
         {
            HttpWebRequest req = (HttpWebRequest)ar.AsyncState;
            stream = req.EndGetRequestStream(ar);
            stream.Write(writeData, 0, writeData.Length);
         }
         catch (System.Net.WebException e)
         {
            if (e.Status == WebExceptionStatus.ProtocolError)
            {
               HttpWebResponse res = (HttpWebResponse)e.Response;
               // For an HTTP error status the message gets the URI, status code and description,
               // and code gets the number, e.g. 404.
               netTaskList[this.listKey_Go].error += " " + res.ResponseUri + ":" + res.StatusCode + ":" + res.StatusDescription;
               netTaskList[this.listKey_Go].code = (int)res.StatusCode;

            }
            else
            {
               netTaskList[this.listKey_Go].error += e.Message;
               HttpWebResponse res = (HttpWebResponse)e.Response;
               // -2 marks a failure with no HTTP response at all.
               netTaskList[this.listKey_Go].code = (res != null) ? (int)res.StatusCode : -2;
            }
            workState = netWorkState.error;
         }
         catch (System.Exception e)
         {
            netTaskList[this.listKey_Go].error += e.Message;
            netTaskList[this.listKey_Go].code = -2;
            workState = netWorkState.error;
         }
         finally
         {
            // Closing the request stream ends the body, and it runs on both success and failure.
            if (stream != null) stream.Close();
         }
      }

      //-------------------------------------------------------------------------
      // ネットワーク処理部分：GET送信命令
      //-------------------------------------------------------------------------
      public int SetNetworkTask_GET(string url, string api, float timeout, int retry, bool enc)
      {
         // Queues a GET in the next ring slot. The handle is that slot's index, or -1 if the slot
         // is still occupied.
         if (netTaskList[this.listKey_Set].state != enumNetTaskState.non)
         {
            //キューが一杯だった
            return -1;
         }

         int netHandle = this.listKey_Set;
         netTaskList[this.listKey_Set].url = url;
         netTaskList[this.listKey_Set].api = api;
         netTaskList[this.listKey_Set].timeout = timeout;
         netTaskList[this.listKey_Set].retry = retry;
         netTaskList[this.listKey_Set].count = 0;
         netTaskList[this.listKey_Set].enc = enc;
         // For GET the decode flag always follows enc.
         netTaskList[this.listKey_Set].dec = enc;
         netTaskList[this.listKey_Set].mget = true;
         netTaskList[this.listKey_Set].create = Time.realtimeSinceStartup;
         netTaskList[this.listKey_Set].state = enumNetTaskState.ready;
         netTaskList[this.listKey_Set].code = -1;
         netTaskList[this.listKey_Set].ans = null;
         netTaskList[this.listKey_Set].error = string.Empty;
         this.listKey_Set++;
         // Wraps the write position, e.g. after slot 99 the next handle is 0.
         if (this.listKey_Set >= netTaskList.Length) this.listKey_Set = 0;
         return netHandle;
      }

      //-------------------------------------------------------------------------
      //ネットワーク処理部分：Game APIのPOST送信命令
      //-------------------------------------------------------------------------
      public int SetNetworkTask_GameAPI_POST(string api, string json)
      {
         // Builds the path from the API name and the current session key, e.g. "user/info" and key
         // "abc" give "user/info/abc/"; with no session the key is empty and the path is
         // "user/info//".
         string strAPI = api + "/" + sessionKey + "/";
         string strURL = URL.API;
         // A null json throws ArgumentNullException here. The text is sent as UTF-8.
         byte[] data = System.Text.Encoding.UTF8.GetBytes(json);//nullは困る
         // Uses the manager's own timeout and retry, with enc and dec both true.
         return SetNetworkTask_POST2(strURL, strAPI, data, timeout, retry, true, true);
      }
      //-------------------------------------------------------------------------
      // ネットワーク処理部分：POST送信命令
      //-------------------------------------------------------------------------
      public int SetNetworkTask_POST(string url, string api, string json, float timeout, int retry, bool enc)
      {
         // UTF-8 encoding: text beyond ASCII is sent as it is.
         return SetNetworkTask_POST_ByteParam(url, api, System.Text.Encoding.UTF8.GetBytes(json), timeout, retry, enc);
      }
      //-------------------------------------------------------------------------
      //ネットワーク処理部分：POST送信命令(パラメーターをバイト配列）
      //-------------------------------------------------------------------------
      public int SetNetworkTask_POST_ByteParam(string url, string api, byte[] json, float timeout, int retry, bool enc)
      {
         // enc is used for both the encode and the decode flag.
         return SetNetworkTask_POST2(url, api, json, timeout, retry, enc, enc);
      }
      //-------------------------------------------------------------------------
      // ネットワーク処理部分：POST送信命令(パラメーターをバイト配列）第二版
      //-------------------------------------------------------------------------
      public int SetNetworkTask_POST2(string url, string api, byte[] json, float timeout, int retry, bool enc, bool dec)
      {
         // Same ring-slot rules as SetNetworkTask_GET, but it stores the byte body and clears mget
         // to mark a POST.
         if (netTaskList[this.listKey_Set].state != enumNetTaskState.non)
         {
            //キューが一杯だった
            return -1;
         }

         int netHandle = this.listKey_Set;
         netTaskList[this.listKey_Set].url = url;
         netTaskList[this.listKey_Set].api = api;
         netTaskList[this.listKey_Set].json = json;
         netTaskList[this.listKey_Set].timeout = timeout;
         netTaskList[this.listKey_Set].retry = retry;
         netTaskList[this.listKey_Set].count = 0;
         netTaskList[this.listKey_Set].enc = enc;
         netTaskList[this.listKey_Set].dec = dec;
         netTaskList[this.listKey_Set].mget = false;
         netTaskList[this.listKey_Set].create = Time.realtimeSinceStartup;
         netTaskList[this.listKey_Set].state = enumNetTaskState.ready;
         netTaskList[this.listKey_Set].code = -1;
         netTaskList[this.listKey_Set].ans = null;
         netTaskList[this.listKey_Set].error = string.Empty;
         this.listKey_Set++;
         if (this.listKey_Set >= netTaskList.Length) this.listKey_Set = 0;
         return netHandle;
      }

      //-------------------------------------------------------------------------
      // ネットワーク処理用キューの状態取得
      //-------------------------------------------------------------------------
      public enumNetTaskState GetNetworkTaskState(int handle)
      {
         // Out-of-range handles, including -1 from a full queue, give handle_error instead of an
         // exception.
         if (handle >= 0 && handle < netTaskList.Length) return netTaskList[handle].state;
         return enumNetTaskState.handle_error;
      }

      //-------------------------------------------------------------------------
      // ネットワーク処理用キューの応答取得
      //-------------------------------------------------------------------------
      public string GetNetworkTaskAns(int handle)
      {
         // null when no answer was stored, e.g. for a task that ended in error.
         if (netTaskList[handle].ans != null)
         {
            return System.Text.Encoding.UTF8.GetString( netTaskList[handle].ans );
         }
         return null;
      }
      //-------------------------------------------------------------------------
      // ネットワーク処理用キューの応答取得(バイト配列）
      //-------------------------------------------------------------------------
      public byte[] GetNetworkTaskAnsByteArray(int handle)
      {
         return netTaskList[handle].ans;
      }

      //-------------------------------------------------------------------------
      // ネットワーク処理用キューのエラー内容取得
      //-------------------------------------------------------------------------
      public string GetNetworkTaskError(int handle)
      {
         // Accumulated text: the write callback appends to it with +=, so one task can hold
         // several messages.
         return netTaskList[handle].error;
      }

      //-------------------------------------------------------------------------
      // ネットワーク処理用キューのレスポンスコード取得
      //-------------------------------------------------------------------------
      public int GetNetworkTaskCode(int handle)
      {
         // -1 means no status was recorded for the task.
         return netTaskList[handle].code;
      }

      //-------------------------------------------------------------
      // ネットワーク処理用キューのリセット
      // 注意：タスクが正常・異常終了したら必ず実行する
      //-------------------------------------------------------------
      public void ResetNetworkTask(int handle)
      {
         // Only the state, answer and error are cleared; the other fields stay until the next
         // enqueue into this slot overwrites them.
         netTaskList[handle].state = enumNetTaskState.non;
         netTaskList[handle].ans = null;
         netTaskList[handle].error = string.Empty;
      }

      //-------------------------------------------
      // 共有秘密鍵を保存
      //-------------------------------------------
      public void SetSharedSecurityKey(string secKey)
      {
         sharedSecurityKey = secKey;
      }

      //-------------------------------------------
      // セッションキーを設定
      //-------------------------------------------
      public void SetSessionKey(string key)
      {
         sessionKey = key;
      }

      //-------------------------------------------
      // NativeSideGameSDKのキー設定
      //-------------------------------------------
      unsafe void setKey(string key)
      {
         // Copies the string as ANSI bytes into unmanaged memory and passes that pointer to
         // NetTools.ntKey.
         System.IntPtr v = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(key);
         byte* p = (byte*)v.ToPointer();

         NetTools.ntKey(p);
      }

      //-------------------------------------------
      // セッションを作成するコルーチン
      //-------------------------------------------
      IEnumerator SessionCreate()
      {
         // Three POSTs run one after another through the task queue, each polled once per frame. A
         // failed task or an unparseable reply sets sessionState to error, frees the slot and ends
         // the coroutine. Only after step 3 does the state become success.
         int netTaskHandle = -1;
         string strJSON = string.Empty;
         float sessionTimeout = 5;
         string ans;
         
         /// ---- step1 トークンを取得
         string strSessionAPI = "session/token";
         // Step 1 sends an empty body with enc false, and later steps use the "token" it returns.
         netTaskHandle = SetNetworkTask_POST(URL.API, strSessionAPI, strJSON, sessionTimeout, 5, false);
         while(true)
         {
            // Yields before the first poll, so the worker has at least one Update to pick the task
            // up.
            yield return null;
            enumNetTaskState st = GetNetworkTaskState(netTaskHandle);
            if(st == enumNetTaskState.success)
            {
               ans = GetNetworkTaskAns(netTaskHandle);
               break;
            }
            else if(st == enumNetTaskState.error)
            {
               sessionState = enumSessionState.error;
               ResetNetworkTask(netTaskHandle);
               yield break;
            }
         }

         // Defaults kept when the reply lacks the matching keys.
         int code = -1;
         string message = string.Empty;
         string nativeToken = string.Empty;
         int serverTime = -1;
         {
            // A null result means the reply could not be parsed, and it ends the handshake as an
            // error.
            Boomlagoon.JSON.JSONObject jsonObject = Boomlagoon.JSON.JSONObject.Parse(ans);
            if(jsonObject == null)
            {
               jsonError(netTaskHandle);
               sessionState = enumSessionState.error;
               ResetNetworkTask(netTaskHandle);
               yield break;
            }
            if (jsonObject.ContainsKey("status"))
            {
               Boomlagoon.JSON.JSONObject jsonObjectStatus = jsonObject.GetObject("status");
               if (jsonObjectStatus.ContainsKey("code"))
               {
                  // The JSON number is cast to int, so any fraction is truncated.
                  code = (int)jsonObjectStatus.GetValue("code").Number;
               }
               if (jsonObjectStatus.ContainsKey("message"))
               {
                  message = jsonObjectStatus.GetValue("message").Str;
               }
            }
            if (jsonObject.ContainsKey("token"))
            {
               nativeToken = jsonObject.GetValue("token").Str;
            }
            if (jsonObject.ContainsKey("serverTime"))
            {
               serverTime = (int)jsonObject.GetValue("serverTime").Number;
            }
         }
         // Frees the slot only after the answer has been read.
         ResetNetworkTask(netTaskHandle);

         /// ---- step2 uuidを作る
         /// ネイティブのトークンを取る
         string strNativeSessionAPI = "native/session";
         string strUUID = UUID.GetUUID();
         int deviceType = 2;
         strJSON = new Boomlagoon.JSON.JSONObject() { { "UUID", strUUID }, { "deviceType", deviceType }, { "nativeToken", nativeToken }}.ToString();

         // The key is handed to the native side before the step 2 request is sent.
         setKey(strUUID);

         // This step goes to a fixed host instead of URL.API.
         netTaskHandle = SetNetworkTask_POST("https://psg.bridge.example", strNativeSessionAPI, strJSON, sessionTimeout, 5, false);
         while (true)
         {
            yield return null;
            enumNetTaskState st = GetNetworkTaskState(netTaskHandle);
            if (st == enumNetTaskState.success)
            {
               ans = GetNetworkTaskAns(netTaskHandle);
               break;
            }
            else if (st == enumNetTaskState.error)
            {
               sessionState = enumSessionState.error;
               ResetNetworkTask(netTaskHandle);
               yield break;
            }
         }

         string nativeSessionId = string.Empty;
         {
            Boomlagoon.JSON.JSONObject jsonObject = Boomlagoon.JSON.JSONObject.Parse(ans);
            if (jsonObject == null)
            {
               jsonError(netTaskHandle);
               sessionState = enumSessionState.error;
               ResetNetworkTask(netTaskHandle);
               yield break;
            }

            if (jsonObject.ContainsKey("nativeSessionId"))
            {
               nativeSessionId = jsonObject.GetValue("nativeSessionId").Str;
            }

            // The shared key is stored only if the reply contains it; otherwise the previous value
            // stays.
            if (jsonObject.ContainsKey("sharedSecurityKey"))
            {
               string secKey = jsonObject.GetValue("sharedSecurityKey").Str;
               SetSharedSecurityKey(secKey);
            }
         }
         ResetNetworkTask(netTaskHandle);

         /// ---- step3 発行したセッションIDを送り
         /// セッションキーを発行してもらう
         string strSessionUpdateAPI = "session/update";
         strJSON = new Boomlagoon.JSON.JSONObject() { { "nativeSessionId", nativeSessionId} }.ToString();
         // The body is encoded as ASCII, so any non-ASCII character becomes '?'. The request uses
         // enc false and dec true.
         netTaskHandle = SetNetworkTask_POST2(URL.API, strSessionUpdateAPI, System.Text.Encoding.ASCII.GetBytes(strJSON), sessionTimeout, 5, false, true);
         while (true)
         {
            yield return null;
            enumNetTaskState st = GetNetworkTaskState(netTaskHandle);
            if (st == enumNetTaskState.success)
            {
               ans = GetNetworkTaskAns(netTaskHandle);
               break;
            }
            else if (st == enumNetTaskState.error)
            {
               sessionState = enumSessionState.error;
               ResetNetworkTask(netTaskHandle);
               yield break;
            }
         }

         string session = string.Empty;
         {
            Boomlagoon.JSON.JSONObject jsonObject = Boomlagoon.JSON.JSONObject.Parse(ans);
            if (jsonObject == null)
            {
               jsonError(netTaskHandle);
               sessionState = enumSessionState.error;
               ResetNetworkTask(netTaskHandle);
               yield break;
            }

            if (jsonObject.ContainsKey("status"))
            {
               Boomlagoon.JSON.JSONObject jsonObjectStatus = jsonObject.GetObject("status");
               if (jsonObjectStatus.ContainsKey("code"))
               {
                  code = (int)jsonObjectStatus.GetValue("code").Number;
               }
               if (jsonObjectStatus.ContainsKey("message"))
               {
                  message = jsonObjectStatus.GetValue("message").Str;
               }
            }
            if (jsonObject.ContainsKey("session"))
            {
               session = jsonObject.GetValue("session").Str;
               // This key is what SetNetworkTask_GameAPI_POST puts into its path from then on.
               SetSessionKey(session);
            }

            if (jsonObject.ContainsKey("serverTime"))
            {
               serverTime = (int)jsonObject.GetValue("serverTime").Number;
            }
         }
         ResetNetworkTask(netTaskHandle);

         // Reached only when all three steps succeed; a reply without "session" still counts as
         // success and leaves the key unchanged.
         sessionState = enumSessionState.success;
         yield break;
      }

      /// <summary>
      /// Turns the task's reply bytes into uppercase hex with no padding, so the bytes 0x0A and
      /// 0xFF give "AFF".
      /// </summary>
      void jsonError(int handle)
      {
         byte[] ans = GetNetworkTaskAnsByteArray(handle);
         string jsonString = string.Empty;
         for(int i = 0;i< ans.Length;i++)
         {
            byte c = ans[i];
            string f = string.Format("{0:X}", c);
            jsonString += f;
         }
      }


      //-------------------------------------------
      // セッションを作成する開始命令
      //-------------------------------------------
      public bool StartSessionCreate()
      {
         // Only one handshake per reset: once the state is wait, success or error, it returns
         // false until ResetSession sets it back to non.
         if (sessionState != enumSessionState.non)
         {
            //処理中か終わっているのでリトライ禁止
            return false;
         }

         sessionState = enumSessionState.wait;

         // The coroutine runs on this persistent object, so it keeps going across scene loads.
         StartCoroutine(SessionCreate());

         return true;
      }
      //-------------------------------------------
      // セッションを作成する取得命令
      //-------------------------------------------
      public enumSessionState GetSessionCreateState()
      {
         return sessionState;
      }

      //-------------------------------------------
      // セッションをリセット
      //-------------------------------------------
      public void ResetSession()
      {
         // Clears the session key but keeps the shared key from step 2.
         sessionState = enumSessionState.non;
         sessionKey = string.Empty;
      }
   }
}

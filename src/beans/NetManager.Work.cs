/*
 * Advances one network request by one step per call, as a state machine over the task at
 * listKey_Go in the ring netTaskList. Setup builds the request. A POST then writes its body, which
 * may be encrypted, asks for the answer and reads it, decrypting it if the task says so, and close
 * marks success. Each wait state polls an IAsyncResult and the real time since the attempt began,
 * so nothing blocks. Timeouts and failures go to error, which restarts at setup while count is
 * below retry and otherwise marks the task failed. Both ends call nextTask.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;

namespace beans
{
   public partial class NetManager
   {
      /// <summary>
      /// Setting that points every request at another server: its scheme, host and port replace
      /// those of the URL. Unset, the URLs stay as written.
      /// </summary>
      const string SERVER_URL_SETTING = "GAME_SERVER_URL";

      //-------------------------------------------------------------------------
      // ネットワーク処理部分：送信処理（１フレーム１ステップ）
      //-------------------------------------------------------------------------
      void update_netWork()
      {
         // The key is read once, so a nextTask call in this step does not change which task the
         // rest of the step uses.
         int key = this.listKey_Go;
         switch (workState)
         {
            case netWorkState.setup:
               // One attempt: the request is made anew for each try.
               netTaskList[key].count++;
               // The start time is reset for each attempt, so isTimeout measures only this try.
               netTaskList[key].time = Time.realtimeSinceStartup;
               // The address is url, "/" and api joined, so url "x" with api "y" gives "x/y", then
               // requestUrl applies.
               netWebRequest = WebRequest.Create(requestUrl(netTaskList[key].url + "/" + netTaskList[key].api));
               // The task's timeout is in seconds and the request's in milliseconds, so 10.5
               // becomes 10500.
               netWebRequest.Timeout = (int)(netTaskList[key].timeout * 1000);
               // A GET request skips the body and its encryption.
               if (netTaskList[key].mget)
               {
                  workState = netWorkState.get_write;
                  break;
               }
               netWebRequest.Method = "POST";
               netWebRequest.ContentType = "application/octet-stream";
               writeData = netTaskList[key].enc ? crypt(netTaskList[key].json, true) : netTaskList[key].json;
               if (writeData == null)
               {
                  netTaskList[key].error += "encrypt error";
                  // Code -2 marks a failure with no HTTP status.
                  netTaskList[key].code = -2;
                  workState = netWorkState.error;
                  break;
               }
               workState = netWorkState.post_write;
               break;

            case netWorkState.get_write:
               try
               {
                  asynchronyGet();
               }
               catch (WebException e)
               {
                  webError(e);
               }
               break;

            case netWorkState.post_write:
               // ContentLength must be set before the request stream is asked for.
               netWebRequest.ContentLength = writeData.Length;
               // No callback is given: the following frames poll IsCompleted instead.
               writeAsyncResult = netWebRequest.BeginGetRequestStream(null, netWebRequest);
               workState = netWorkState.post_write_wait;
               break;

            case netWorkState.post_write_wait:
               if (writeAsyncResult.IsCompleted)
               {
                  // The body is written here, on the main thread, so the request is whole before
                  // the answer is asked for.
                  workState = netWorkState.post_response;
                  netWriteCallBack(writeAsyncResult);
               }
               else if (isTimeout(key))
               {
                  workState = netWorkState.timeout;
               }
               break;

            case netWorkState.post_response:
               // As with the write, completion is polled rather than called back.
               readAsyncResult = netWebRequest.BeginGetResponse(null, null);
               workState = netWorkState.post_response_wait;
               break;

            case netWorkState.post_response_wait:
               if (readAsyncResult.IsCompleted)
               {
                  workState = netWorkState.post_response_get;
               }
               else if (isTimeout(key))
               {
                  workState = netWorkState.timeout;
               }
               break;

            case netWorkState.post_response_get:
               try
               {
                  // The using blocks dispose of the response and the buffer even if reading
                  // throws. The whole body is copied before the status code is stored.
                  using (HttpWebResponse response = (HttpWebResponse)netWebRequest.EndGetResponse(readAsyncResult))
                  using (MemoryStream body = new MemoryStream())
                  {
                     readCode = (int)response.StatusCode;
                     response.GetResponseStream().CopyTo(body);
                     readData = body.ToArray();
                  }
                  netTaskList[key].code = readCode;
                  // When dec is off, the raw bytes are the answer.
                  netTaskList[key].ans = netTaskList[key].dec ? crypt(readData, false) : readData;
                  // Only a failed decryption leaves this null; the HTTP code set just above is
                  // kept.
                  if (netTaskList[key].ans == null)
                  {
                     netTaskList[key].error += "decrypt error";
                     workState = netWorkState.error;
                     break;
                  }
                  workState = netWorkState.close;
               }
               catch (WebException e)
               {
                  webError(e);
               }
               break;

            case netWorkState.close:
               netTaskList[key].state = enumNetTaskState.success;
               nextTask();
               break;

            case netWorkState.timeout:
               // The pending request is ended before a retry builds a new one.
               netWebRequest.Abort();
               netTaskList[key].error += "timeout";
               netTaskList[key].code = -2;
               workState = netWorkState.error;
               break;

            case netWorkState.error:
               // Tries again until retry attempts are made; the error text of each is kept.
               if (netTaskList[key].count < netTaskList[key].retry)
               {
                  // A space separates the texts of successive attempts. With retry 3 and three
                  // timeouts, the third failure finds count 3 and ends the task with the error
                  // "timeout timeout timeout". A retry of 0 or 1 allows a single attempt.
                  netTaskList[key].error += " ";
                  workState = netWorkState.setup;
               }
               else
               {
                  netTaskList[key].state = enumNetTaskState.error;
                  nextTask();
               }
               break;

            default:
               // An unknown state is handled as a failed attempt and counts toward the retry
               // limit.
               workState = netWorkState.error;
               break;
         }
      }

      //-------------------------------------------------------------------------
      // 次のキューへ（リングの順番）
      //-------------------------------------------------------------------------
      void nextTask()
      {
         workState = netWorkState.non;
         this.listKey_Go++;
         // The index wraps around the ring: with 8 slots, 7 moves to 0.
         if (this.listKey_Go >= netTaskList.Length) this.listKey_Go = 0;
         netPhase = enumNetPhase.ready;
      }

      bool isTimeout(int key)
      {
         // The comparison is strict, so exactly timeout seconds is not yet a timeout.
         return Time.realtimeSinceStartup - netTaskList[key].time > netTaskList[key].timeout;
      }

      void webError(WebException e)
      {
         HttpWebResponse res = e.Response as HttpWebResponse;
         netTaskList[this.listKey_Go].error += e.Message;
         // An exception with no HTTP response gives -2; otherwise the response's status, such as
         // 500, is stored.
         netTaskList[this.listKey_Go].code = (res != null) ? (int)res.StatusCode : -2;
         workState = netWorkState.error;
      }

      static string requestUrl(string url)
      {
         string server = Environment.GetEnvironmentVariable(SERVER_URL_SETTING);
         if (string.IsNullOrEmpty(server))
         {
            return url;
         }
         // Only the setting's scheme, host and port are kept. A trailing "/" is trimmed because
         // PathAndQuery starts with one. When the setting is used, the URL must be absolute, or
         // new Uri throws.
         return server.TrimEnd('/') + new Uri(url).PathAndQuery;
      }

      //-------------------------------------------------------------------------
      // 暗号化・復号（共有秘密鍵、未設定ならネイティブのキー）null は失敗
      //-------------------------------------------------------------------------
      unsafe byte[] crypt(byte[] data, bool encrypt)
      {
         NetTools.AlgorithmResult result = new NetTools.AlgorithmResult();
         // The native result is reset before use, so ntFree in finally always gets an initialized
         // struct.
         result.reset();
         // The key text is copied to unmanaged ANSI memory for the native call.
         IntPtr key = string.IsNullOrEmpty(sharedSecurityKey) ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(sharedSecurityKey);
         try
         {
            // Empty data is never handed to ntDecrypt, so an empty answer to decrypt returns null,
            // while empty data is still encrypted.
            bool ok = (data.Length > 0 || encrypt)
               && (encrypt ? NetTools.ntEncrypt(data, ref result, (byte*)key) : NetTools.ntDecrypt(data, ref result, (byte*)key));
            if (!ok)
            {
               return null;
            }
            byte[] output = new byte[result.m_size];
            // The bytes are copied out of native memory before ntFree releases it.
            Marshal.Copy(result.m_data, output, 0, result.m_size);
            return output;
         }
         finally
         {
            NetTools.ntFree(ref result);
            // FreeHGlobal does nothing when given IntPtr.Zero, so the case with no key needs no
            // check.
            Marshal.FreeHGlobal(key);
         }
      }
   }
}

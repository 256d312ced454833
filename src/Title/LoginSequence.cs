/*
 * Runs the title-screen login as a chain of asynchronous requests. Each step receives the next one
 * as a callback and calls it only from its response handler, so the steps run strictly one after
 * another. Facebook-logged-in users get extra steps: profile and friends fetch, Facebook
 * validation and friend stage progress. Responses are stored in ConnectionData for later scenes.
 * The loading mask is raised at the start and lowered either by the innermost lambda just before
 * completeCallback, or by FinallyEvent when a request ends without Success.
 */
using System;
using UnityEngine;
using beans;

namespace Title
{
	public class LoginSequence
	{
		/// <summary>
		/// シーケンスを開始します
		/// </summary>
		/// <param name="completeCallback">シーケンス完了通知</param>
		public static void Start(Action completeCallback)
		{
			Utility.SingletonMonobehaviour<NetAPI>.Instance.ShowMask(true);

			// The Facebook branch fetches the profile and friends before the session, adds
			// validation after it and friend progress at the end.
			if (Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin())
			{
				Utility.SingletonMonobehaviour<FacebookController>.Instance.GetUserData(() => {
					Utility.SingletonMonobehaviour<FacebookController>.Instance.UpdateFriendsList(() => {
						CreateSession(() => {
							ConnectFacebook(() => {
								LoginTask(() => {

									GetGateInfo(() => {
										UserGold(() => {
											GetMessageList(() => {
												GetInfoList(() => {
													FriendStageProgress(() => {
														Utility.SingletonMonobehaviour<NetAPI>.Instance.ShowMask(false);
														completeCallback ();
													});
												});
											});
										});
									});
								});
							});
						});
					});
				});
			}
			else
			{
				// Guests skip Facebook validation and friend stage progress.
				CreateSession(() => {
					LoginTask(() => {

						GetGateInfo(() => {
							UserGold(() => {
								GetMessageList(() => {
									GetInfoList(() => {
										Utility.SingletonMonobehaviour<NetAPI>.Instance.ShowMask(false);
										completeCallback ();
									});
									
								});
							});
						});
					});
				});
			}
		}

		/// <summary>
		/// セッションを作成して、成功したら次へ
		/// </summary>
		/// <param name="nextTask">成功した時</param>
		private static void CreateSession(Action nextTask)
		{
			// Unlike the other steps, no FinallyEvent is passed here, and nextTask is handed
			// straight to NetAPI as the success action.
			Utility.SingletonMonobehaviour<NetAPI>.Instance.CreateSession(nextTask, false);
		}

		/// <summary>
		/// フェイスブック認証
		/// </summary>
		/// <param name="nextTask">成功したら</param>
		private static void ConnectFacebook(Action nextTask)
		{
			FacebookValidation.Request request = new FacebookValidation.Request ();
			request.SetAccessToken_(Utility.SingletonMonobehaviour<FacebookController>.Instance.AccessToken());
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunFacebookValidation (request, 
				(FacebookValidation.Response response) => {
					// The validation response is not read; only its arrival moves the chain on.
					nextTask();
				}, false, true, FinallyEvent);
		}

		/// <summary>
		/// ログインしてログインデータを保持する
		/// </summary>
		/// <param name="nextTask">成功したら</param>
		private static void LoginTask(Action nextTask)
		{
			Login.Request request = new Login.Request ();
			string deviceToken = Utility.SingletonMonobehaviour<NativePluginManager>.Instance.DeviceToken;
			string versionCode = string.Empty;
			versionCode = NativePluginManager.PlatformBundleVersionCode ();
			// The device token is sent only while notifications are enabled. Otherwise an empty
			// registration ID is sent.
			if (Utility.PlayerPrefsWrapper.Notification) {
				request.SetAndroidRegistrationId_ (deviceToken);
			} else {
				request.SetAndroidRegistrationId_ (string.Empty);
			}
			request.SetVersion_ (versionCode);
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunLoginAPI (request, 
				(Login.Response response) => {
					// Stored before nextTask, so the following steps see the login data in
					// ConnectionData.
					ConnectionData.Instance.SetLoginResponse(response);
					nextTask();
				}, false, true, FinallyEvent);
		}

		/// <summary>
		/// ゲート情報の取得
		/// </summary>
		/// <param name="nextTask">成功したら</param>
		private static void GetGateInfo(Action nextTask)
		{
			int deepestID = ConnectionData.Instance.DeepestStageID;
			// The request is skipped and the chain continues when the deepest stage is not a gate
			// stage, or when LoginGateOpenEffect is already set.
			if (!IsGateID (deepestID) || ConnectionData.Instance.LoginGateOpenEffect) {
				nextTask ();
				return;
			}

			GateInfo.Request request = new GateInfo.Request ();
			// Each call gets a fresh GUID as its request token.
			request.SetRequestToken_ (Guid.NewGuid ().ToString ());
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunGateInfo (request,
				(GateInfo.Response response) => {
					// Gate info is kept only for status code 0, but the sequence continues either
					// way.
					if (response.GetStatus_ ().GetCode_ () == 0) {
						ConnectionData.Instance.SetGateInfo (response);
					}
					nextTask ();
				}, false, true, FinallyEvent);
		}

		/// <summary>
		/// ゲートのステージIDかどうかを取得する
		/// </summary>
		/// <param name="stageID">確認するステージID</param>
		/// <returns>ゲートのステージIDの場合 true</returns>
		private static bool IsGateID(int stageID)
		{
			// An unknown stage ID returns false before the dictionary indexer could throw
			// KeyNotFoundException.
			if (!MasterDataManager.Instance.StageData.ContainsKey (stageID))
				return false;

			StageMaster.Response.Stage thisStage = MasterDataManager.Instance.StageData [stageID];
			if (thisStage.GetType_ () == 1) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// ゴールド情報取得
		/// </summary>
		/// <param name="nextTask">成功したら</param>
		private static void UserGold(Action nextTask)
		{
			Gold.Request request = new Gold.Request ();
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunUserGold(request,
				(Gold.Response response) => {
					ConnectionData.Instance.SetUserGoldResponse(response);
					nextTask();
				}, false, true, FinallyEvent);
		}

		/// <summary>
		/// メッセージ情報読込
		/// </summary>
		/// <param name="nextTask">成功したら</param>
		private static void GetMessageList(Action nextTask)
		{
			MessageList.Request request = new MessageList.Request();
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunMessageList (request,
				(MessageList.Response response) => {
					ConnectionData.Instance.SetMessageList(response);
					nextTask();
				}, false, true, FinallyEvent);
		}

		/// <summary>
		/// indo リスト取得
		/// </summary>
		/// <param name="nextTask">成功時</param>
		private static void GetInfoList(Action nextTask)
		{
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunInfoList (
				(InfoList.Response response) => {
					ConnectionData.Instance.SetInfoList(response);
					nextTask();
				}, false, true, FinallyEvent);
		}

		/// <summary>
		/// フレンドの到達ステージIDを取得する
		/// </summary>
		/// <param name="nextTask"></param>
		private static void FriendStageProgress(Action nextTask)
		{
			FriendStage.Request request = new FriendStage.Request();
			// フレンドが居ない場合
			if(Utility.SingletonMonobehaviour<FacebookController>.Instance.FriendCount == 0){
				nextTask();
				return;
			}
			
			// リクエストデータにフレンドを詰める
			Utility.SingletonMonobehaviour<FacebookController>.Instance.EachAllFriends((friendData) => {
				// Every friend's id is added to a single request.
				request.AddFacebookIds_(friendData.id_);
			});
			
			// Facebookからユーザー情報を読み込んでFacebookIDを抜いてAPIを叩く
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunFriendStageProgress(request, (response) => {
				ConnectionData.Instance.SetFriendStageProgress(response);
				nextTask();
			}, false, true, FinallyEvent);
		}

		/// <summary>
		/// 終了時の共通処理
		/// </summary>
		/// <param name="status"></param>
		private static void FinallyEvent(NetAPI.Status status)
		{
			// On Success nothing happens here, since the next step keeps the mask shown.
			if (status != NetAPI.Status.Success)
			{
				Utility.SingletonMonobehaviour<NetAPI>.Instance.ShowMask(false);
			}
		}
	}
}

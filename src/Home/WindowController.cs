/*
 * Opens the home screen's windows. Each Show method takes the window component from a serialized
 * object, shows it with OnWindowClose and OnWindowCloseTweenExit, adds it to openedWindowList_ and
 * fades the listed background objects out. Some Show methods fetch server data first and show the
 * window only in the response callback. OnWindowClose removes a window from the list as its close
 * begins. When a close tween ends with the list empty, the background fades back in.
 * IsWindowActive reports whether any tracked window is open.
 */
#pragma warning disable 0108

namespace Home
{
	using beans;
	using UnityEngine;
	using UITween;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine.UI;
	using System;

	public class WindowController : MonoBehaviour
	{
		[SerializeField]
		private GameObject birthWindow_;
		[SerializeField]
		private GameObject stageWindow_;
		[SerializeField]
		private GameObject lockStageWindow_;
		[SerializeField]
		private GameObject friendRequestWindow_;
		[SerializeField]
		private GameObject optionWindow_;
		[SerializeField]
		private GameObject buyGoldWindow_;
		[SerializeField]
		private GameObject lifeNoticeWindow_;
		[SerializeField]
		private GameObject informationWindow_;
		[SerializeField]
		private GameObject facbookConnectNotificationWindow_;
		[SerializeField]
		private GameObject stageEndWindow_;
		[SerializeField]
		private GameObject messageListWindow_;
		[SerializeField]
		private GameObject bingoWindow_;
		/// <summary>
		/// Showing the same window twice adds it twice, and each close removes one entry.
		/// </summary>
		[SerializeField]
		private List<WindowBase> openedWindowList_ = new List<WindowBase>();
		[SerializeField, Tooltip("ウィンドウ表示時にオブジェクのアルファ値を0に")]
		private GameObject[] windowOpenDisableObject_;

		#region override UnityMethod

		protected void Awake()
		{
			birthWindow_.SetActive(false);
			stageWindow_.SetActive(false);
			lockStageWindow_.SetActive(false);
			friendRequestWindow_.SetActive(false);
			optionWindow_.SetActive(false);
			buyGoldWindow_.SetActive(false);
			lifeNoticeWindow_.SetActive(false);
			informationWindow_.SetActive(false);
			facbookConnectNotificationWindow_.SetActive(false);
			stageEndWindow_.SetActive(false);
			messageListWindow_.SetActive(false);
		}
		#endregion

		public void ShowStageWindow(int stageID, int score, int grade)
		{
			// Shared by all three paths so the window is set up, shown and tracked the same way.
			// heigthScore is the high score displayed for grades of 3 or more.
			Action<StageSelectWindow, int> windowOpenTask = (StageSelectWindow stageSelectWindow, int heigthScore) =>
			{
				stageSelectWindow.Setup(stageID, score, grade, heigthScore);
				stageSelectWindow.Show(OnWindowClose, OnWindowCloseTweenExit);
				openedWindowList_.Add(stageSelectWindow);
			};

			StageSelectWindow window = stageWindow_.GetComponent<StageSelectWindow>();
			window.OpenLifeWindow = ShowLifeWindow;

			// When the player is logged in with no friends, or not logged in, their own score is
			// shown as the high score and the stored friend scores are reset. Otherwise, friend
			// scores are fetched first.
			if (FacebookController.Instance.IsLogin())
			{
				if (FacebookController.Instance.FriendCount == 0)
				{
					windowOpenTask(window, score);
					ConnectionData.Instance.ResetStageScore();
					// The ranking is built from the player's stored score for the stage, read
					// after the window is shown.
					window.CreateRanking(ConnectionData.Instance.Stages[stageID].GetScore_());
				}
				else
				{
					StageScore.Request request = new StageScore.Request();
					request.SetStageId_(stageID);

					FacebookController.Instance.EachAllFriends((FacebookController.UserData userData) =>
					{
						request.AddFacebookIds_(userData.id_);
					});

					NetAPI.Instance.RunStageScore(request, (StageScore.Response response) =>
					{
						ConnectionData.Instance.SetStageScore(response);

						// The high score is the largest friend score, starting from 0. For
						// example, friend scores 1200, 3400 and 900 give 3400; the player's own
						// score is not included.
						int heigthScore = 0;
						foreach (var friend in response.GetFriend_())
						{
							if (heigthScore < friend.GetScore_())
							{
								heigthScore = friend.GetScore_();
							}
						}
						windowOpenTask(window, heigthScore);
						window.CreateRanking(ConnectionData.Instance.Stages[stageID].GetScore_());
					});
				}
			}
			else
			{
				windowOpenTask(window, score);
				ConnectionData.Instance.ResetStageScore();
				window.CreateRanking(ConnectionData.Instance.Stages[stageID].GetScore_());
			}

			// The fade starts at once, even on the path where the window appears only after the
			// response.
			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void AllWindowClose()
		{
			// Close calls OnWindowClose, which removes from the list, so a copy is iterated.
			foreach (var window in openedWindowList_.ToArray())
			{
				window.Close();
			}
			openedWindowList_.Clear();

			// This fade-in starts directly, separately from any fade-in that
			// OnWindowCloseTweenExit starts once the close tweens end.
			StartCoroutine(DisableObjectAlphaChange(true));
		}

		public void ShowLockStageWindow()
		{
			GateInfo.Request request = new GateInfo.Request();
			request.SetRequestToken_(System.Guid.NewGuid().ToString());
			NetAPI.Instance.RunGateInfo(request, (GateInfo.Response response) =>
			{
				ConnectionData.Instance.SetGateInfo(response);

				StageLockWindow window = lockStageWindow_.GetComponent<StageLockWindow>();
				// The lock window and the life window both send gold purchases through the birth
				// registration check.
				window.ShowGoldWindow = ShowGoldWindowBirthCheck;
				window.Show(OnWindowClose, OnWindowCloseTweenExit);
				openedWindowList_.Add(window);
			});

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowFriendRequestWindow()
		{
			WindowBase window = friendRequestWindow_.GetComponent<WindowBase>();
			window.Show(OnWindowClose, OnWindowCloseTweenExit);
			openedWindowList_.Add(window);

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowOptionWindow()
		{
			WindowBase window = optionWindow_.GetComponent<WindowBase>();
			window.Show(OnWindowClose, OnWindowCloseTweenExit);
			openedWindowList_.Add(window);

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowGoldWindowBirthCheck()
		{
			// Without a registered birth date, the birth window opens first and is given
			// ShowGoldWindow, so it can open the gold window itself.
			if (ConnectionData.Instance.IsBirthRegisted)
			{
				ShowGoldWindow();
			}
			else
			{
				Gold.BirthWindow window = birthWindow_.GetComponent<Gold.BirthWindow>();
				window.ShowGoldWindow = ShowGoldWindow;
				window.Show(OnWindowClose, OnWindowCloseTweenExit);
				openedWindowList_.Add(window);

				StartCoroutine(DisableObjectAlphaChange(false));
			}
		}

		private void ShowGoldWindow()
		{
			ProductMaster.Request request = new ProductMaster.Request();
			request.SetSerialNo_(MasterDataManager.Instance.ProductSerialNo);
			// The product list is requested for the Android OS type. A changed product master is
			// written to the local file and loaded before the gold window shows.
			request.SetOs_(ProductMaster.Request.OS_TYPE_ANDROID);

			NetAPI.Instance.RunProductMasterAPI(request, (ProductMaster.Response response) =>
			{
				if (MasterDataManager.Instance.IsProductMasterUpdate(response))
				{
					Utility.Writer.Create(LoadFilePath.ProductMasterFilePath, response.ToJsonObject().ToString());
					MasterDataManager.Instance.UpdateProductMaster(response);
				}

				WindowBase window = buyGoldWindow_.GetComponent<WindowBase>();
				window.Show(OnWindowClose, OnWindowCloseTweenExit);
				openedWindowList_.Add(window);
			});

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowLifeWindow()
		{
			LifeNoticeWindow window = lifeNoticeWindow_.GetComponent<LifeNoticeWindow>();
			window.ShowGoldWindow = ShowGoldWindowBirthCheck;
			window.Show(OnWindowClose, OnWindowCloseTweenExit);
			openedWindowList_.Add(window);

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowInformationWindow()
		{
			// Unread information opens the list window on its information tab; otherwise received
			// messages open it on the message tab. Only when there is neither does the single
			// information window open, and only if it reports IsOpen.
			if (IsNoReadInformation())
			{
				ShowInformationListWindow();
			}
			else if (IsMessageReceved())
			{
				ShowMessageListWindow();
			}
			else
			{
				InformationWindow window = informationWindow_.GetComponent<InformationWindow>();
				if (window.IsOpen())
				{
					window.Show(OnWindowClose, OnWindowCloseTweenExit);
					openedWindowList_.Add(window);

					StartCoroutine(DisableObjectAlphaChange(false));
				}
			}
		}

		public void ShowFBConnectMessage()
		{
			WindowBase window = facbookConnectNotificationWindow_.GetComponent<WindowBase>();
			// Closing this notice chains straight into ShowInformationWindow before the notice is
			// removed. If another window opens, the list therefore does not empty in between.
			window.Show((WindowBase closeWindow) =>
			{
				ShowInformationWindow();
				OnWindowClose(closeWindow);
			}, OnWindowCloseTweenExit);
			openedWindowList_.Add(window);

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowMessageListWindow()
		{
			MessageListWindow window = messageListWindow_.GetComponent<MessageListWindow>();
			window.MessageActive();
			window.Show(OnWindowClose, OnWindowCloseTweenExit);
			openedWindowList_.Add(window);

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowInformationListWindow()
		{
			MessageListWindow window = messageListWindow_.GetComponent<MessageListWindow>();
			window.InfoActive();
			window.Show(OnWindowClose, OnWindowCloseTweenExit);
			openedWindowList_.Add(window);

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowBingoWindow()
		{
			WindowBase window = bingoWindow_.GetComponent<WindowBase>();
			window.Show(OnWindowClose, OnWindowCloseTweenExit);
			openedWindowList_.Add(window);

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void ShowStageEndWindow()
		{
			WindowBase window = stageEndWindow_.GetComponent<WindowBase>();
			window.Show(OnWindowClose, OnWindowCloseTweenExit);
			openedWindowList_.Add(window);

			StartCoroutine(DisableObjectAlphaChange(false));
		}

		public void OnWindowClose(WindowBase closeWindow)
		{
			openedWindowList_.Remove(closeWindow);
		}

		public bool IsWindowActive()
		{
			return openedWindowList_.Count > 0;
		}

		private void OnWindowCloseTweenExit()
		{
			// The background fades back in only when the last open window has finished closing; a
			// window opened in the meantime keeps it hidden.
			if (openedWindowList_.Count == 0)
			{
				StartCoroutine(DisableObjectAlphaChange(true));
			}
		}

		/// <summary>
		/// Drives the alpha of every Graphic under windowOpenDisableObject_ from the TweenValue on
		/// this object, once a frame, until the tween's finish callback fires. Callers pass false
		/// when a window opens and true when windows close. The children are collected once at the
		/// start, and a final pass applies the end value.
		/// </summary>
		private IEnumerator DisableObjectAlphaChange(bool reverse)
		{
			bool exit = false;
			TweenValue tweenValue = GetComponent<TweenValue>();
			tweenValue.Play(reverse, () =>
			{
				exit = true;
			});

			List<Graphic> disableObjects = new List<Graphic>();
			foreach (var panel in windowOpenDisableObject_)
			{
				foreach (var graphic in panel.GetComponentsInChildren<Graphic>())
				{
					disableObjects.Add(graphic);
				}
			}

			// Back-to-back opens can run several of these coroutines at once. They all read the
			// same TweenValue, so they write the same alpha.
			while (exit == false)
			{
				foreach (var disableObject in disableObjects)
				{
					Color color = disableObject.color;
					color.a = tweenValue.Current;
					disableObject.color = color;
				}

				yield return null;
			}

			foreach (var disableObject in disableObjects)
			{
				Color color = disableObject.color;
				color.a = tweenValue.Current;
				disableObject.color = color;
			}
		}

		private bool IsMessageReceved()
		{
			List<MessageData> messageList = ConnectionData.Instance.MessageList;
			return messageList.Count > 0;
		}

		private bool IsNoReadInformation()
		{
			LocalData.InformationReadData readInformationData = LocalData.LocalData.Instance.InformationReadData;

			List<InformationData> informationList = ConnectionData.Instance.InfoList;
			bool noRead = false;

			// Any shown, unread item makes this true, and the loop scans the whole list without
			// stopping early.
			for (int i = informationList.Count - 1; i >= 0; --i)
			{
				if (informationList[i].IsShow() == true && readInformationData.IsRead(informationList[i].id_) == false)
				{
					noRead = true;
				}
			}

			return noRead;
		}
	}
}

/*
 * Shows a badge on the bingo icon when the selected bingo's mission statuses differ from the ones
 * saved locally. The badge starts hidden. Start then fetches the bingo list, stores it in
 * ConnectionData and compares only the entry whose id matches the response's selected id.
 */
#pragma warning disable 0108

namespace Home
{
	using UnityEngine;
	using System.Collections.Generic;

	public class BingoIcon : MonoBehaviour
	{
		[SerializeField]
		private GameObject badge_;

		protected void Awake()
		{
			BadgeDisable();
		}

		protected void Start()
		{
			BingoList.Request request = new BingoList.Request();
			request.SetFacebookFriend_(FacebookController.Instance.FriendCount);
			beans.NetAPI.Instance.RunBingoList(request, (BingoList.Response response) =>
			{
				ConnectionData.Instance.SetBingoList(response);
				UpdateMissionStatus(response);
			}, false, true);
		}

		public void UpdateMissionStatus(BingoList.Response response)
		{
			Bingo.BingoLocalMissionData missionData = new Bingo.BingoLocalMissionData();
			missionData.Load();

			foreach (APICommon.BingoData bingo in response.GetBingo_())
			{
				if (bingo.GetId_() != response.GetSelectId_())
				{
					continue;
				}

				List<int> missionStatus = bingo.GetMission_();

				if (missionData.IsChangedMissionStatus(bingo.GetId_(), missionStatus))
				{
					badge_.SetActive(true);
				}
				else
				{
					badge_.SetActive(false);
				}

				// Only one bingo is checked. If no entry matches the selected id, the badge keeps
				// its current state.
				break;
			}
		}

		public void BadgeDisable()
		{
			badge_.SetActive(false);
		}
	}
}

/*
 * Shows bingo rewards one at a time. Setup stores the response and rewinds to the first reward.
 * When the window's show tween ends, the first reward is displayed and the prize tween plays. Each
 * tap after that tween finishes plays the tween with true and then displays the next reward. The
 * window closes once the index passes the last reward: with two rewards, reward 0 shows on open,
 * the first tap shows reward 1, and the second tap closes the window.
 */
using Home;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Bingo
{
    public class BingoCompleteWindow : WindowBase
    {
		[SerializeField]
		Text text_;

		[SerializeField]
		UITween.TweenScale prizeTween_;

        int rewardIndex_;
        BingoReward.Response rewardData_;

		/// <summary>
		/// Ignores taps until the current prize tween has finished.
		/// </summary>
		bool nextStep_;

		public void Setup(BingoReward.Response response)
		{
			rewardData_ = response;
			rewardIndex_ = 0;
		}

        void PrizeTweenPlay()
        {
            prizeTween_.Play(false, () => {
				nextStep_ = true;
            });
        }

		protected override void ShowTransformTweenExit()
		{
			if (WindowCloseCondition())
			{
				Close();
				return;
			}

			SetRewardInfo();
			PrizeTweenPlay();
			BackKeyEnable(true);
		}

		void SetRewardInfo()
		{
            List<BingoReward.Response.Reward> rewards = rewardData_.GetReward_();
			BingoReward.Response.Reward info = rewards[rewardIndex_];
			// A type other than COIN or ITEM leaves the previous text in place but still advances
			// the index.
			if (info.GetType_() == (int)BingoReward.Response.Reward.Type.COIN)
			{
                text_.text = info.GetVal_() + "ジェム";
			}
			else if(info.GetType_() == (int)BingoReward.Response.Reward.Type.ITEM)
			{
				int itemId = info.GetId_();
                text_.text = MasterDataManager.Instance.ItemData[itemId].Name + "x" + info.GetVal_();
			}

			rewardIndex_++;
		}

		public void OnPushScreen()
		{
			if (!nextStep_)
			{
				return;
			}

			if (WindowCloseCondition())
			{
				Close();
				return;
			}

			nextStep_ = false;
			prizeTween_.Play(true, () => {
                SetRewardInfo();
				PrizeTweenPlay();
			});
		}

		bool WindowCloseCondition()
		{
			return rewardData_.GetReward_().Count <= rewardIndex_;
		}
    }
}

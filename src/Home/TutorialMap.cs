/*
 * Page-by-page tutorial overlay. Show stores the exit callback and activates the object, and
 * OnEnable resets it to the first page. Each touch then advances one page, and a touch past the
 * last page exits.
 */
#pragma warning disable 0108

namespace Home
{
	using UnityEngine;

	public class TutorialMap : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] pages_;

		private int index_;

		private System.Action exitCallback_;

		public void Show(System.Action exitCallback)
		{
			exitCallback_ = exitCallback;
			gameObject.SetActive(true);
		}

		protected void OnEnable()
		{
			pages_[0].SetActive(true);
			for (int i = 1; i < pages_.Length; i++)
			{
				pages_[i].SetActive(false);
			}
			index_ = 0;
		}

		public void OnTouchScreen()
		{
			++index_;

			if (pages_.Length <= index_)
			{
				Exit();
			}
			else
			{
				pages_[index_ - 1].SetActive(false);
				pages_[index_].SetActive(true);
			}
		}

		private void Exit()
		{
			// index_ is already past the end here, so the page still showing is index_ - 1. If it
			// has a tween, the tween plays back before the overlay hides and the callback runs.
			UITween.ITweener tween = pages_[index_ - 1].GetComponent<UITween.ITweener>();

			if (tween != null)
			{
				// 遷移するページにTweenColorとかついていた時にTween終了後に何かやらがないとダメだから、こうしてる
				tween.Play(false, () =>
				{
					gameObject.SetActive(false);
					exitCallback_();
				});
			}
			else
			{
				gameObject.SetActive(false);
				exitCallback_();
			}
		}
	}
}

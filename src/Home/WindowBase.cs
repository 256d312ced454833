/*
 * Base for modal windows. Show activates the object, runs ShowCalledTask and plays the transform
 * and mask tweens; Close plays them in reverse, then deactivates the object and runs
 * CloseCalledTask. The back key closes the window only after the open tween has finished and never
 * while a network request is running.
 */
#pragma warning disable 0108

namespace Home
{
	using UnityEngine;
	using System;
	using UITween;
	using beans;

	public class WindowBase : MonoBehaviour
	{
		[SerializeField]
		protected ITweener transformTween_;
		[SerializeField]
		private TweenColor maskTween_;

		private System.Action<WindowBase> windowClosedCallback_;
		private System.Action tweenExitCallback_;

		private bool init_;
		private bool backKey_;

		protected bool BackKey
		{
			set
			{
				backKey_ = value;
			}
		}

		protected virtual void Update()
		{
			if (IsBackKey())
			{
				Close();
			}
		}

		protected bool IsBackKey()
		{
			return backKey_ && Utility.Platform.Instance.IsBackKey() && !NetAPI.Instance.IsConnectionTask();
		}

		public void Show(System.Action<WindowBase> windowClosedCallback = null, System.Action tweenExitCallback = null)
		{
			// Initialize runs on the first Show only, and back stays off until the open tween
			// ends.
			if (init_ == false)
			{
				Initialize();
				init_ = true;
				backKey_ = false;
			}

			gameObject.SetActive(true);
			ShowCalledTask();

			if (transformTween_ != null)
			{
				transformTween_.Play(false, ShowTransformTweenExit);
				ShowTransformTweenStart();
			}
			else
			{
				BackKeyEnable(true);
			}

			if (maskTween_ != null)
			{
				maskTween_.Play(false, null);
			}

			// The callbacks are stored after the tweens start and are used by the next Close.
			windowClosedCallback_ = windowClosedCallback;
			tweenExitCallback_ = tweenExitCallback;
		}

		protected virtual void Initialize()
		{
		}

		public virtual void Close()
		{
			Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_CLOSE_BUTTON);
			bool closeTween = false;

			UnityEngine.Events.UnityAction tweenExit = () =>
			{
				gameObject.SetActive(false);
				CloseCalledTask();

				if (tweenExitCallback_ != null)
				{
					tweenExitCallback_();
				}
			};

			// The closed callback fires at once, before any tween, and is cleared so it runs once
			// per Show. tweenExitCallback_ waits for the tween instead.
			if (windowClosedCallback_ != null)
			{
				windowClosedCallback_(this);
				windowClosedCallback_ = null;
			}

			if (maskTween_ != null)
			{
				maskTween_.Play(true, tweenExit);
				closeTween = true;
			}

			if (transformTween_ != null)
			{
				CloseTransformTweenStart();
				// With both tweens present, only the mask tween's completion triggers tweenExit,
				// so it runs once.
				if (closeTween)
				{
					transformTween_.Play(true, null);
				}
				else
				{
					transformTween_.Play(true, tweenExit);
					closeTween = true;
				}
			}

			// With neither tween, tweenExit is called here directly.
			if (closeTween == false)
			{
				tweenExit();
			}

			// Back is disabled at once so that a second press during the close tween cannot close
			// the window again.
			BackKeyEnable(false);
		}

		protected virtual void CloseCalledTask()
		{

		}

		protected virtual void ShowTransformTweenExit()
		{
			BackKeyEnable(true);
		}

		protected virtual void ShowCalledTask()
		{

		}

		protected virtual void ShowTransformTweenStart()
		{
			Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_OPEN);
		}

		protected virtual void CloseTransformTweenStart()
		{
			Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_CLOSE);
		}

		protected void BackKeyEnable(bool enable)
		{
			backKey_ = enable;
		}
	}
}

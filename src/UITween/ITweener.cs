using UnityEngine;
using UnityEngine.Events;

namespace UITween
{
	/// <summary>
	/// Moves a value from its start to its end over duration seconds, in Update, and calls
	/// onComplete at the end. Played in reverse it goes from the end back to the start.
	/// </summary>
	public abstract class ITweener : MonoBehaviour
	{
		[SerializeField]
		protected float duration_ = 0.3f;

		private float time_;
		private bool playing_;
		private bool reverse_;
		private UnityAction onComplete_;

		public void Play(bool reverse, UnityAction onComplete = null)
		{
			reverse_ = reverse;
			onComplete_ = onComplete;
			time_ = 0f;
			playing_ = true;
			Apply(reverse_ ? 1f : 0f);
		}

		/// <summary>Goes on from where it stopped.</summary>
		protected void Resume()
		{
			playing_ = true;
		}

		/// <summary>Stays where it is; onComplete is not called.</summary>
		public void Stop()
		{
			playing_ = false;
		}

		protected void Update()
		{
			if (!playing_)
			{
				return;
			}

			time_ += Time.deltaTime;
			float t = duration_ > 0f ? Mathf.Clamp01(time_ / duration_) : 1f;
			Apply(reverse_ ? 1f - t : t);

			if (t >= 1f)
			{
				playing_ = false;
				UnityAction onComplete = onComplete_;
				onComplete_ = null;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		/// <summary>Sets the tweened value at t, 0 the start and 1 the end.</summary>
		protected abstract void Apply(float t);
	}
}

using UnityEngine;

namespace UITween
{
	/// <summary>
	/// Tweens a number that its owner reads through Current.
	/// </summary>
	public class TweenValue : ITweener
	{
		[SerializeField]
		private float from_ = 0f;
		[SerializeField]
		private float to_ = 1f;

		public float Current { get; private set; }

		/// <summary>Plays on from the current value.</summary>
		public void Play()
		{
			Resume();
		}

		/// <summary>Plays again after a Stop, from where it stopped: the value only moves forward.</summary>
		public void Restart()
		{
			Resume();
		}

		protected override void Apply(float t)
		{
			Current = from_ + (to_ - from_) * t;
		}
	}
}

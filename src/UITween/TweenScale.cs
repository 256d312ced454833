using UnityEngine;

namespace UITween
{
	/// <summary>
	/// Tweens the local scale of its object.
	/// </summary>
	public class TweenScale : ITweener
	{
		[SerializeField]
		private Vector3 from_ = Vector3.zero;
		[SerializeField]
		private Vector3 to_ = Vector3.one;

		protected override void Apply(float t)
		{
			transform.localScale = from_ + (to_ - from_) * t;
		}
	}
}

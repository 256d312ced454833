/*
 * Blends each channel of the Graphic's color linearly from from_ to to_ by t. With the defaults, t
 * = 0.5 gives black at alpha 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UITween
{
	/// <summary>
	/// Tweens the color of the graphic on its object.
	/// </summary>
	public class TweenColor : ITweener
	{
		[SerializeField]
		private Color from_ = new Color(0f, 0f, 0f, 0f);
		[SerializeField]
		private Color to_ = new Color(0f, 0f, 0f, 0.5f);

		protected override void Apply(float t)
		{
			Graphic graphic = GetComponent<Graphic>();
			// With no Graphic on the object, Apply does nothing.
			if (graphic != null)
			{
				graphic.color = new Color(
					from_.r + (to_.r - from_.r) * t,
					from_.g + (to_.g - from_.g) * t,
					from_.b + (to_.b - from_.b) * t,
					from_.a + (to_.a - from_.a) * t);
			}
		}
	}
}

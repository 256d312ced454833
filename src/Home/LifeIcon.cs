/*
 * Refreshes the life display every frame from ConnectionData. It shows the current life count and,
 * depending on type_, the time until the next life or until full life. Objects in
 * lifeMaxDeactiveObjects_ are hidden while the total interval is zero.
 */
#pragma warning disable 0108

namespace Home
{
	using beans;
	using UnityEngine;
	using UnityEngine.UI;
	using System;
	using System.Collections.Generic;

	public class LifeIcon : MonoBehaviour
	{
		private enum Type
		{
			OneLife,
			Total,
		}

		[SerializeField]
		private Text lifeNums_;
		[SerializeField]
		private Text recoveryTime_;
		[SerializeField]
		private LifeIcon.Type type_;

		[SerializeField, Tooltip("ライフMAXで非表示にするオブジェクト")]
		private List<GameObject> lifeMaxDeactiveObjects_;

		protected void Update()
		{
			LifeData lifeStatus = ConnectionData.Instance.GetLifeStatus();

			if (lifeNums_ != null)
			{
				lifeNums_.text = lifeStatus.currentLife_.ToString();
			}

			if (recoveryTime_ != null)
			{
				// Each text is optional; a null reference only skips that part of the display.
				switch (type_)
				{
					case Type.Total:
						recoveryTime_.text = lifeStatus.totalIntervalText_;
						break;

					case Type.OneLife:
						recoveryTime_.text = lifeStatus.lifeRecocertyIntervalText_;
						break;
				}
			}

			// No recovery time left means full life.
			foreach (var lifeMaxDeactiveObject in lifeMaxDeactiveObjects_)
			{
				lifeMaxDeactiveObject.SetActive(lifeStatus.totalInterval_ != 0);
			}
		}
	}
}

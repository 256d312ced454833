/*
 * Moves a player or friend token across the stage map. Initialize captures the transform's
 * world-to-local matrix once. Later calls use that matrix to turn stage world positions into local
 * positions, so Initialize must run before Move or SetPostition. Move is a coroutine that places
 * the token on a stage and, if the stage has a next one, walks it along the stage's course curve,
 * turning it to face the direction of travel. It optionally keeps a map scroll following the token
 * and calls exitCallback when done. SetPostition places the token on a stage at once, shifted by
 * an offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Home {
	public class Character : MonoBehaviour {
		public Texture2D Icon {
			set {
				this.iconImage_.texture = value;
			}
		}
		[SerializeField]
		private RawImage iconImage_;
		[SerializeField]
		[Tooltip("3Dキャラ用")]
		private Animator animator_;
		[SerializeField]
		private Matrix4x4 initWorldToLocalMatrix_;
		public enum Type {
			Player, 
			Friend
		}
		public void Initialize() {
			this.initWorldToLocalMatrix_ = base.transform.worldToLocalMatrix;
		}
		public IEnumerator Move(StageManager stageManager, int stageID, MapScrollControl mapScrollControl, Action exitCallback) {
			Stage stage = stageManager.GetStage(stageID);
			base.transform.position = stage.transform.position;
			// With no next stage the token just sits on the stage, and the callback still runs.
			if (!stage.HasNext()) {
				if (exitCallback != null) {
					exitCallback();
				}
				yield break;
			}
			if (this.animator_ != null) {
				this.animator_.SetTrigger("move");
			}
			List<Vector3> coursePositions = stage.CousePositions;
			// The "move" trigger has already fired. This polls once per frame until the stage
			// exposes its course positions.
			while (coursePositions == null) {
				coursePositions = stage.CousePositions;
				yield return null;
			}
			float time = 0f;
			while (time <= coursePositions.Count) {
				Vector3 beforePosition = base.transform.localPosition;
				Vector3 position = MathfUtils.Curve.B_Ppline3(ref coursePositions, time);
				if (mapScrollControl != null) {
					mapScrollControl.SetPosition(position);
				}
				Vector3 nextPosition = this.initWorldToLocalMatrix_.MultiplyPoint(position);
				base.transform.localPosition = nextPosition;
				float dx = nextPosition.x - beforePosition.x;
				float dy = nextPosition.y - beforePosition.y;
				// 57.29578 converts radians to degrees. Moving along +x gives atan2 = 0, so the
				// angle is 270°. Moving along +y gives 90°, so the angle is 180°.
				float angle = 270f - 57.29578f * Mathf.Atan2(dy, dx);
				base.transform.rotation = Quaternion.Euler(0f, angle, 0f);
				yield return new WaitForSeconds(Time.deltaTime);
				// The curve parameter advances by twice each frame's deltaTime. A course of 5
				// positions therefore ends after about 2.5 seconds of accumulated deltaTime.
				time += Time.deltaTime * 2f;
			}
			// Rotation is reset after the walk, before the "stop" trigger.
			base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			if (this.animator_ != null) {
				this.animator_.SetTrigger("stop");
			}
			if (exitCallback != null) {
				exitCallback();
			}
		}
		public void SetPostition(StageManager stageManager, int stageID, Vector2 placeDiff, MapScrollControl mapScroll = null) {
			Stage stage = stageManager.GetStage(stageID);
			// Uses the matrix captured in Initialize, not the token's current transform.
			Vector3 localPosition = this.initWorldToLocalMatrix_.MultiplyPoint(stage.transform.position);
			localPosition.x += placeDiff.x;
			localPosition.y += placeDiff.y;
			base.transform.localPosition = localPosition;
			if (mapScroll != null) {
				// The map scroll follows the final world position, offset included.
				mapScroll.SetPosition(base.transform.position);
			}
		}
	}
}

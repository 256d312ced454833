/*
 * A bubble that shrinks under damage, keeps its Rigidbody2D mass equal to its size, and drives a
 * child Animator through generate, damage and done states with bool parameters. SetGameMain must
 * supply the level's InGameMain before Damage, TouchDestroyCircle or ClearCircle runs, because
 * each of them parents a spawned effect under gm's effect root. Damage subtracts from size and
 * destroys the bubble once the size drops below 1.0. Pause stores the body's velocities before it
 * sleeps, and Resume puts them back.
 */
using UnityEngine;

namespace beans
{
	public class GameCircle : MonoBehaviour
	{
		[SerializeField]
		private GameObject prefabCircleDamage;
		[SerializeField]
		private GameObject prefabCircleBroken;

		private Animator anim;
		private AnimatorStateInfo currentBaseState;
		/// <summary>
		/// Full-path hashes compared against the Animator's current state each frame; they must
		/// match the state names in the controller's Base Layer.
		/// </summary>
		private static int motionGenerete = Animator.StringToHash("Base Layer.BubbleGenerete");
		private static int motionDamage = Animator.StringToHash("Base Layer.BubbleDamage");
		private static int motionDone = Animator.StringToHash("Base Layer.BubbleDone");

		public float size = 1.0f;
		// physics
		private Rigidbody2D rb;
		private Vector2 rbVel;
		private float rbAVel;
		
		// level
		private GameObject objGM;
		private InGameMain gm;

		/// <summary>
		/// Until SetStay sets this, AnimateUpdate leaves the BubbleGenerete parameter true while
		/// the generate state plays.
		/// </summary>
		private bool flagStay;

		void Awake()
		{
			rb = gameObject.GetComponent<Rigidbody2D> ();
			// animation参照の取得
			GameObject objAnim = gameObject.transform.FindChild ("Circle/bubble").gameObject;
			anim = objAnim.GetComponent<Animator>();

			anim.SetBool ("BubbleGenerete", true);
			flagStay = false;
		}
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// レベルからGameMainを設定
		public void SetGameMain(GameObject o)
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain>();
		}

		void Update ()
		{
			if (anim) {
				AnimateUpdate ();
			}
		}

		void AnimateUpdate()
		{
			currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

			// Each branch acts only once the layer has settled in that state and is not in a
			// transition. It then clears that state's bool, and for damage and done it also sets
			// BubbleStay.
			if (currentBaseState.fullPathHash == motionGenerete) {
				if (!anim.IsInTransition (0)) {
					if( flagStay ){
						anim.SetBool ("BubbleGenerete", false);
					}
				}
			} else if (currentBaseState.fullPathHash == motionDamage) {
				if (!anim.IsInTransition (0)) {
					anim.SetBool ("BubbleDamage", false);
					anim.SetBool ("BubbleStay", true);
				}
			} else if (currentBaseState.fullPathHash == motionDone) {
				if (!anim.IsInTransition (0)) {
					anim.SetBool ("BubbleDone", false);
					anim.SetBool ("BubbleStay", true);
				}
			}
		}
		
		// サイズ設定 1.0が標準
		public void SetSize(float _size)
		{
			size = _size;
			// z stays 1 so only x and y scale; SetSize(2.5) gives scale (2.5, 2.5, 1) and mass
			// 2.5.
			transform.localScale = new Vector3(size,size,1f);

			if (rb != null) {
				rb.mass = size;
			}
		}

		// 速度を０に
		public void ResetSpeed()
		{
			if (rb != null) {
				rb.velocity = new Vector2 (0, 0);
				rb.angularVelocity = 0;
			}
		}

		// Physicsを止める
		public void Pause()
		{
			if (rb != null) {
				// Saved so Resume can restore them; Resume without a prior Pause restores the
				// field defaults of zero.
				rbVel = rb.velocity;
				rbAVel = rb.angularVelocity;
				rb.Sleep ();
			}
		}
		
		// Physicsを再開
		public void Resume()
		{
			if (rb != null) {
				rb.WakeUp ();
				rb.velocity = rbVel;
				rb.angularVelocity = rbAVel;
			}
		}

		// 壊れる
		public void TouchDestroyCircle()
		{
			// gm is told the current size before the object is destroyed at the end of the frame.
			gm.DestroyCircle (gameObject,size);
			// エフェクトを出す
			GameObject obj = Instantiate(prefabCircleBroken) as GameObject;
			obj.transform.parent = gm.GetEffectTop().transform;
			obj.transform.position = transform.position;
			obj.transform.localScale = transform.localScale;
			Destroy(gameObject);
		}

		public void SetStay()
		{
			flagStay = true;
			if( anim ){
				anim.SetBool ("BubbleDone", true);
			}
		}

		// ダメージ．消えたらtrue
		public bool Damage(float d)
		{
			GameObject obj = Instantiate (prefabCircleDamage) as GameObject;
			obj.transform.parent = gm.GetEffectTop ().transform;
			obj.transform.position = transform.position;
			obj.transform.localScale = transform.localScale;

			// With size 3 and d 1.5, s is 1.5, so the bubble shrinks and plays damage. With size
			// 1.8 and d 1, s is 0.8, so it is destroyed and true is returned. In both cases the
			// effect above used the scale from before the hit.
			float s = size - d;
			if (s < 1.0f) {
				Destroy(gameObject);
				return true;
			}
			SetSize (s);
			anim.SetBool ("BubbleDamage", true);

			return false;
		}

		// 微消滅
		public void ClearCircle()
		{
			// Spawns the same broken effect as TouchDestroyCircle but does not notify gm.
			GameObject obj = Instantiate(prefabCircleBroken) as GameObject;
			obj.transform.parent = gm.GetEffectTop().transform;
			obj.transform.position = transform.position;
			obj.transform.localScale = transform.localScale;
			Destroy(gameObject);
		}
	}
}

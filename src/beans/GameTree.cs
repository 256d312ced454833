// 木の種の木の部分

using UnityEngine;

namespace beans
{
	/// <summary>
	/// The tree part of a seed. SetType spawns one of prefabTrees under this object and takes the
	/// Animator from its TreeGrown child. SetGrow, SetGrowStop and SetClear then drive that
	/// Animator, and GetState reads the growth stage 0 to 4 back from it.
	/// </summary>
	public class GameTree : MonoBehaviour
	{
		// 木プレファブ
		[SerializeField]
		private GameObject[] prefabTrees;

		private GameObject treeObj;
		public int type = 0;	// くぬぎ、ブナ、ドングリ、ハヤシ

		private Animator anim;
		private AnimatorStateInfo currentBaseState;

		private bool growFlag = false;
		/// <summary>
		/// Once set by SetGrowStop it is never cleared, so SetGrow ignores every later call.
		/// </summary>
		private bool growStop = false;
		private bool clearFlag = false;

		// クリアステート
		private int clearState = 0;
		private int clearScore = 0;

		private float delayTime;
		// level
		private GameObject objGM;
		private InGameMain gm;

		private bool flagScoreObj = false;
		
		// レベルからGameMainを設定
		public void SetGameMain(GameObject o)
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain>();
		}

		public void SetType(int t)
		{
			type = t;

			// Out-of-range t is clamped: -3 gives 0, and 7 with four prefabs gives 3; type keeps
			// the clamped value.
			if (type < 0) {
				type = 0;
			}
			if (type >= prefabTrees.Length) {
				type = prefabTrees.Length - 1;
			}

			GameObject src = prefabTrees [type];
			treeObj = Instantiate (src) as GameObject;
			treeObj.transform.SetParent (gameObject.transform, false);

			// 木の状態を取得
			GameObject ch = treeObj.transform.Find("TreeGrown").gameObject;
			if (ch) {
				anim = ch.GetComponent<Animator>();
			}
		}

		void Awake()
		{
			growFlag = false;
			growStop = false;
			clearFlag = false;
			clearState = 0;

			flagScoreObj = false;
		}

		// Update is called once per frame
		void Update ()
		{
			if (anim) {
				AnimateUpdate ();
			}

			// SetClear's delay counts down here, and Clear is set once it reaches zero;
			// SetClear(0.5) at 60 fps sets it after about 30 frames. A delay of 0 or less never
			// sets Clear.
			if( delayTime > 0.0f ){
				delayTime -= Time.deltaTime;
				if( delayTime <= 0.0f ){
					delayTime = 0.0f;

					anim.SetBool ("Clear", true);
				}
			}
		}

		/*!
		 * @brief アニメ更新
		 */
		void AnimateUpdate()
		{
			if (clearFlag) {
				bool inClearMotion = false; 
				currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

				// The score popup is created once, on the first frame after SetClear that the
				// Animator rests in TreeClear2, 3 or 4 outside a transition.
				if (currentBaseState.IsName("TreeClear2") && !anim.IsInTransition (0)) {
					inClearMotion = true;
				}
				if (currentBaseState.IsName("TreeClear3") && !anim.IsInTransition (0)) {
					inClearMotion = true;
				}
				if (currentBaseState.IsName("TreeClear4") && !anim.IsInTransition (0)) {
					inClearMotion = true;
				}
				
				// エフェクトオブジェクトを作成
				if (inClearMotion && !flagScoreObj) {
					// オブジェクトを作成
					gm.CreateTreeScore((Vector2)this.transform.position,clearScore);
					flagScoreObj = true;
				}
			}
		}

		/*!
		 * @brief 成長のアニメ
		 * @param flag アニメ開始とする
		 */
		public void SetGrow(bool flag)
		{
			if (growStop) {
				return;
			}
			// Only changes reach the Animator; repeating the same value does nothing.
			if (growFlag != flag) {
				growFlag = flag;

				if (anim) {
					anim.SetBool ("Grow", flag);
				}
			}
		}

		/*!
		 * @brief 成長を止める
		 */
		public void SetGrowStop()
		{
			// Requires SetType to have found an Animator, or this throws.
			anim.SetBool ("GrowStop", true);
			growStop = true;
		}

		/*!
		 * @brief クリア処理
		 */
		public void SetClear(float t)
		{
			delayTime = t;
			
			clearFlag = true;
		}

		/*!
		 * @brief 状態を取得
		 */
		public int GetState()
		{
			int state = 0;
	
			AnimatorStateInfo currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
			// Later IsName checks overwrite earlier ones, and a state not listed gives 0.
			if (currentBaseState.IsName("TreeDefault")) {
				state = 0;
			}
			if (currentBaseState.IsName("TreeGrown1")) {
				state = 1;
			}
			if (currentBaseState.IsName("TreeGrown2")) {
				state = 2;
			}
			if (currentBaseState.IsName("TreeGrown3")) {
				state = 3;
			}
			if (currentBaseState.IsName("TreeGrown4")) {
				state = 4;
			}
			// During a transition the result moves one step in the growFlag direction and is
			// clamped to 0 to 4. For example, TreeGrown4 while growing stays 4, and TreeDefault
			// while shrinking stays 0.
			if (anim.IsInTransition (0)) {
				if( growFlag ){
					state ++;
				} else {
					state --;
				}
				if (state<0)
				{
					state = 0;
				}
				if (state>4)
				{
					state = 4;
				}
			}
			return state;
		}

		// クリア状態をセットしておく
		public void SetClearState(int num)
		{
			// Stored only for callers to read back; clearScore is also the value AnimateUpdate
			// passes to CreateTreeScore.
			clearState = num;
		}

		// 状態を取得する
		public int GetClearState()
		{
			return clearState;
		}

		// スコアをセットしておく
		public void SetScore(int num)
		{
			clearScore = num;
		}

		// スコアを取得する
		public int GetScore()
		{
			return clearScore;
		}
	}
}

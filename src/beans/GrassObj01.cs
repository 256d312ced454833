/*
 * Drives the grow animation of a child object named Grass01 through its Animator's bool
 * parameters. SetGrow passes only changes of state on to growflag. SetTutorialGrow also raises
 * tutorialGrow, and Update lowers it again once the base layer has settled in the grow state.
 */
namespace beans {
	using UnityEngine;

	public class GrassObj01 : MonoBehaviour {

		private Animator anim;						// キャラにアタッチされるアニメーターへの参照

		private AnimatorStateInfo currentBaseState;	// base layerで使われる、アニメーターの現在の状態の参照

		/// <summary>
		/// Hashed once and compared against fullPathHash, so it must hold the layer-qualified path
		/// of the grow state.
		/// </summary>
		private static int motionGrow = Animator.StringToHash("Base Layer.grow");

		private bool growFlag;
		private bool tutorialFlag;

		void Awake()
		{
			GameObject objGrass01 = transform.Find("Grass01").gameObject;
			if( objGrass01 ){
				anim = objGrass01.GetComponent<Animator>();
			}

			growFlag = false;
		}

		void Update()
		{
			if( anim ){
				AnimateUpdate();
			}
		}

		void AnimateUpdate()
		{
			if( tutorialFlag ){
				currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
				if( currentBaseState.fullPathHash == motionGrow && !anim.IsInTransition(0) ){
					anim.SetBool( "tutorialGrow", false );
					tutorialFlag = false;
				}
			}
		}

		public void SetGrow(bool flag)
		{
			if( growFlag != flag ){
				growFlag = flag;
				if( anim ){
					anim.SetBool( "growflag", flag );
				}
			}
		}

		public void SetTutorialGrow()
		{
			SetGrow( true );
			if( anim ){
				anim.SetBool( "tutorialGrow", true );
			}
			tutorialFlag = true;
		}
	}
}

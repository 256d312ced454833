/*
 * An enemy whose model is one of the spAnim prefabs, chosen by SetType. SetType also takes the
 * ability bit flags from typeTbl, marks types 9 to 12 as split-off children, and resets the enemy
 * to walking. The state field and the model's Animator move together: Damage, SetParaAttack,
 * SetSplit, SetDeath and SetStun set both. AnimateUpdate and Update_stun read the current animator
 * state and return the enemy to walk once a motion settles. SetGameMain and SetTilt must run
 * before the paths that use gm or objTilt, since neither is checked. Pause freezes Update and the
 * animators, and Resume restarts them.
 */
using UnityEngine;
using System.Collections.Generic;
using Sound;

namespace beans
{
	public class GameEnemy : MonoBehaviour
	{
		public Vector3 dir = new Vector3(0f,0f,0f);

		/// <summary>
		/// Bit flags combined in ability; IsNormal checks for exactly zero, while the other Is
		/// methods each test one bit.
		/// </summary>
		public enum enemyAbility {
			normal		= 0,			// なし
			attack		= 1 << 0,		// attack
			parasite	= 1 << 1,		// paraattack
			division	= 1 << 2,		// split
			tracking	= 1 << 3,		// tracking
			latency		= 1 << 4,		// 隠れ(stop)
		}
		public float speed = 0.0f;
		public float mhp = 1.0f;
		public float hp = 1.0f;

		/// <summary>
		/// Multiplied by mhp in Update_stun, so with mhp 2 and retTime 5 the enemy stays stunned 10
		/// seconds.
		/// </summary>
		public float retTime = 5.0f;	// スタンから復帰までの時間
		public int type = 0;			// タイプ
		public int ability = (int)enemyAbility.normal;		// 能力

		public enum enemyState { 
			walk					= 0,
			paraattack				= 1,
			split					= 2,
			damage					= 3,
			stun					= 4,
			death					= 5,
			max						= 6
		}

		// state
		public enemyState state = enemyState.walk;
		// スプライトアニメ
		public GameObject[] spAnim = new GameObject[12]; // 敵画像
		public int iniDir = 0;			// ランダム以外の開始位置
		public bool rand = false;
		// べつオブジェクト参照
		private GameObject animObj;
		private GameObject shadowObj;
		private GameObject hipsObj;
		private GameObject objStopEffect;
		private GameObject objHitEffect;
		// Animatorの参照用
		private Animator anim;
		private AnimatorStateInfo currentBaseState;
		private static int motionDeath = Animator.StringToHash("Base Layer.MotionDeath");
		private static int motionWalk = Animator.StringToHash("Base Layer.MotionWalk");
		private static int motionDamage = Animator.StringToHash("Base Layer.MotionDamage");
		private static int motionDamageLoop = Animator.StringToHash("Base Layer.MotionDamageLoop");
		private static int motionStun = Animator.StringToHash("Base Layer.MotionStun");
		private static int motionSplit = Animator.StringToHash("Base Layer.MotionSplit");
		private static int motionAttack = Animator.StringToHash("Base Layer.MotionAttack");
		private static int motionStunWalk = Animator.StringToHash("Base Layer.Stun Walk");
		private static int motionDamageWalk = Animator.StringToHash("Base Layer.Damage Walk");

		// スタン経過時間
		private float stunTime = 0.0f;
		// 分裂後、分裂できるようになるまでの時間
		private float divTime = 0.0f;
		// ポーズ状態
		private bool pauseFlag = false;
		// division 子供フラグ
		private bool divChild = false;
		// tilt
		private GameObject objTilt;

		private SoundManager sm;

		// レベルObj
		private GameObject objGM;
		private InGameMain gm;

		// モデルの初期回転
		private Quaternion orgRot;
		// 歩きへの復帰待ち
		private bool flagStunWalk;
		private bool flagDamageWalk;

		// 状態を取得
		public enemyState GetState()
		{
			return state;
		}

		// Use this for initialization
		void Awake ()
		{
			animObj = null;
		}

		void Start ()
		{
			sm = SoundManager.Instance;
		}

		// レベルからGameMainを設定
		public void SetGameMain(GameObject o)
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain>();
		}
			
		void Update ()
		{
			// While paused, nothing advances: not the division timer, not the stun timer, and not
			// the animation checks.
			if (pauseFlag) {
				return;
			}

			// 分裂での連鎖時間
			if (state == enemyState.walk) {
				if( divTime>0.0f ){
					if( gm.CheckSpecialTypeSlow() == false ){
						divTime -= Time.deltaTime;
						// Clamped so a step past zero leaves exactly 0; 0.01 minus a 0.016 frame
						// gives -0.006, which becomes 0.
						if( divTime<0.0f ){
							divTime = 0.0f;
						}
					}
				}
			}

			if (anim) {
				AnimateUpdate ();
			}

			switch (state) {
			case enemyState.walk:
				break;
			case enemyState.stun:
				Update_stun ();
				break;
			case enemyState.death:
				break;
			default:
				break;
			}
		}

		void Update_stun()
		{
			currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
			if (currentBaseState.fullPathHash == motionStun) {
				// In the tutorial the stun timer never advances, so the enemy stays stunned until
				// something else changes its state.
				if (gm.CheckTutorial () == true) {
					// チュートリアルならスタンしない
					return;
				}

				// スタン開始
				stunTime += Time.deltaTime;
				// After this, AnimateUpdate's Stun Walk branch sets state back to walk and refills
				// hp.
				if (stunTime >= (retTime * mhp)) {
					anim.SetBool ("stun", false);
					anim.SetBool ("walk", true);
					// 歩きへ
					flagStunWalk = true;
				}
			}
		}

		/// <summary>
		/// Keeps the shadow under the hips in x and y, keeping the shadow's own z, and gives the
		/// model root the hips' local z. It is called only during the death motion.
		/// </summary>
		void shadowUpdate()
		{
			if (shadowObj != null && hipsObj != null) {
				shadowObj.transform.position = new Vector3 (
						hipsObj.transform.position.x,
						hipsObj.transform.position.y,
						shadowObj.transform.position.z
						);
				animObj.transform.position = new Vector3 (
						animObj.transform.position.x,
						animObj.transform.position.y,
						hipsObj.transform.localPosition.z
						);
			}
		}

		void AnimateUpdate()
		{
			currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

			// この状態から戻れない
			if (currentBaseState.fullPathHash == motionDeath) {
				shadowUpdate ();
				// normalizedTime 0.9 means 90% through the motion's first play; gm is told before
				// the object is destroyed.
				if (currentBaseState.normalizedTime >= (0.9f)) {
					// 消す
					gm.DestroyEnemy (gameObject);
					Destroy (gameObject);
				}
			} else if( currentBaseState.fullPathHash == motionWalk ){
			}else if (currentBaseState.fullPathHash == motionDamage) {
				if (!anim.IsInTransition (0)) {
					anim.SetBool ("damage", false);
					// Returns to walk unless a stun or death was set meanwhile, since those states
					// have their own exits.
					if ((state != enemyState.stun) && (state != enemyState.death)) {
						anim.SetBool ("walk", true);
						flagDamageWalk = true;
					}
				}
			} else if (currentBaseState.fullPathHash == motionDamageLoop) {
			} else if (currentBaseState.fullPathHash == motionStun) {
			} else if (currentBaseState.fullPathHash == motionStunWalk) {
				if (!anim.IsInTransition (0) && flagStunWalk) {
					flagStunWalk = false;
					// 復帰したので、歩くへ
					state = enemyState.walk;
					// hp is refilled only on recovery from stun, not after an ordinary hit.
					hp = mhp;
				}
			} else if (currentBaseState.fullPathHash == motionDamageWalk) {
				if (!anim.IsInTransition (0) && flagDamageWalk) {
					flagDamageWalk = false;
					// 復帰したので、歩くへ
					state = enemyState.walk;
				}
			} else if (currentBaseState.fullPathHash == motionSplit) {
				if (!anim.IsInTransition (0)) {
					anim.SetBool ("split", false);
					if ((state != enemyState.stun) && (state != enemyState.death)) {
						anim.SetBool ("walk", true);
						state = enemyState.walk;
					}
				}
			} else if (currentBaseState.fullPathHash == motionAttack) {
				if (!anim.IsInTransition (0)) {
					anim.SetBool ("attack", false);
					if ((state != enemyState.stun) && (state != enemyState.death)) {
						anim.SetBool ("walk", true);
						state = enemyState.walk;
					}
				}
			}
		}

		/// <summary>
		/// Starts the attack motion, which AnimateUpdate ends by clearing attack and returning to
		/// walk. It uses anim and sm, so it must follow SetType and Start.
		/// </summary>
		public void SetParaAttack()
		{
			// ステートの切り替え
			state = enemyState.paraattack;
			// アニメの切り替え
			anim.SetBool ("attack", true);

			sm.Play (SoundType.ENEMY_ATTACK);
		}

		public void SetSplit()
		{
			// ステートの切り替え
			state = enemyState.split;
			// アニメの切り替え
			anim.SetBool ("split", true);

			sm.Play (SoundType.ENEMY_MULTI);
		}

		// div タイマー取得
		public float GetDivTime()
		{
			return divTime;
		}

		// div 子供のタイプ取得
		public int GetDivType()
		{
			// Maps a parent type to its split-off child type: 2→9, 4→10, 6→11, 8→12, and any other
			// type to 1. Types 9 to 12 are the ones SetType marks as children.
			if (type == 2) {
				return 9;
			}
			if (type == 4) {
				return 10;
			}
			if (type == 6) {
				return 11;
			}
			if (type == 8) {
				return 12;
			}
			return 1;
		}

		private List<GameObject> divChList = new List<GameObject>();

		// div 子供の数取得
		public int GetDivChildCount()
		{
			// Walks backwards so that removing an entry does not skip the next one; children that
			// gm no longer reports are pruned before counting.
			for (int i = divChList.Count - 1; i >= 0; i -- ){
				if(gm.CheckEnemy(divChList[i]) == false){
					// リストから外す
					divChList.Remove(divChList[i]);
				}
			}

			return divChList.Count;
		}

		// div 子供設定
		public void SetDivChild(GameObject c)
		{
			divChList.Add(c);
		}

		// div 次の分裂までの時間設定
		public void SetDivTime(float t)
		{
			divTime = t;
		}

		// setget
		public bool IsNormal()
		{
			return (ability == (int)enemyAbility.normal);
		}

		public bool IsAttack()
		{
			return ((ability & (int)enemyAbility.attack) != 0);
		}

		public bool IsParasite()
		{
			return ((ability & (int)enemyAbility.parasite) != 0);
		}
		
		public bool IsDivision()
		{
			return ((ability & (int)enemyAbility.division) != 0);
		}
		
		public bool IsTracking()
		{
			return ((ability & (int)enemyAbility.tracking) != 0);
		}
		
		public bool IsLatency()
		{
			return ((ability & (int)enemyAbility.latency) != 0);
		}
		
		public bool IsDivChild()
		{
			return divChild;
		}

		public void SetTilt(GameObject obj)
		{
			objTilt = obj;
		}

		/// <summary>
		/// Ability flags by type, indexed t-1. Types 1 to 8 give none, division, attack,
		/// attack+division, parasite, parasite+division, tracking and division+tracking. Types 9 to
		/// 12 give none, attack, parasite and tracking. Adding the flags equals OR here because
		/// each pair uses distinct bits.
		/// </summary>
		int[] typeTbl = {0, (int)enemyAbility.division, (int)enemyAbility.attack, 
								 (int)enemyAbility.attack + (int)enemyAbility.division,
									(int)enemyAbility.parasite,
									(int)enemyAbility.parasite + (int)enemyAbility.division,
									(int)enemyAbility.tracking,
									(int)enemyAbility.division + (int)enemyAbility.tracking,
									0,
									(int)enemyAbility.attack,
									(int)enemyAbility.parasite,
									(int)enemyAbility.tracking,
		};

		public void SetType(int t)
		{			
			type = t;
			// t must be 1 to 12; 0 or anything above 12 indexes outside the table and throws.
			ability = typeTbl[t-1];
			divChild = false;
			if (type >= 9 && type <= 12) {
				divChild = true;
			}
				
			// ステートを歩くにしておく
			state = enemyState.walk;
			changeSprite (t);

			pauseFlag = false;

			// Division types wait 10 seconds before they may split.
			divTime = 0.0f;
			if (IsDivision ()) {
				SetDivTime (10.0f);
			}
		}

		void changeSprite(int type)
		{
			// 敵親チェック
			GameObject obj = gameObject.transform.FindChild("sp").gameObject;
			// 以前のアニメがあるか
			if (animObj != null) {
				Destroy(animObj);
			}
			// 新規
			GameObject src = spAnim[type-1];
			animObj = Instantiate(src) as GameObject;
			animObj.transform.position = obj.transform.position;
			animObj.transform.parent = obj.transform;
			animObj.transform.localScale = new Vector3(1f,1f,1f);
			// 影を探す 影の真上に移動させるため
			shadowObj = animObj.transform.FindChild("Shade").gameObject;
			hipsObj = animObj.transform.FindChild("goblinModel/Hips").gameObject;

			GameObject ch = animObj.transform.FindChild("goblinModel").gameObject;
			if (ch) {
				anim = ch.GetComponent<Animator>();
				// The model's rotation as spawned, later combined with the tilt in ModelRotate and
				// GetModelAngle.
				orgRot = ch.transform.rotation;

				anim.SetBool ("walk", true);

				// エフェクトを見つける
				Transform obj1 = ch.transform.FindChild( "StopEffect" );
				if( obj1 != null ){
					objStopEffect = obj1.gameObject;
				}
				// ヒットエフェクト
				Transform obj2 = ch.transform.FindChild( "HitEffect" );
				if( obj2 != null ){
					objHitEffect = obj2.gameObject;
					objHitEffect.SetActive(false);
				}
			}
		}

		// 向きをセットする
		public void SetDir(Vector3 dir_)
		{
			dir = dir_;

			// モデルの回転
			ModelRotate();
		}

		//! キャラ１体の回転をセット
		public void ModelRotate()
		{
			if (animObj != null) {
				GameObject ch2 = animObj.transform.FindChild("goblinModel").gameObject;
				if (ch2) {
					// Measured clockwise from +y in the x-y plane: dir (1,0) gives 90, (0,-1)
					// gives 180 and (-1,0) gives 270. Vector3.Angle only returns 0 to 180, so
					// negative x is mirrored to cover 180 to 360.
					float angle = Vector3.Angle(dir,new Vector3(0f,1f,0f));
					if( dir.x < 0 ){
						angle = 360f - angle;
					}
					if (angle >= (360f)) {
						angle -= 360f;
					}
					Quaternion tilt = orgRot * objTilt.transform.rotation;

					// The heading is applied as a turn about the model's up axis after the spawn
					// rotation and tilt.
					ch2.transform.rotation = tilt * Quaternion.AngleAxis(angle,Vector3.up);
				}
			}
		}

		//! 敵の向きの角度を取得
		public int GetModelAngle()
		{
			if (animObj != null) {
				GameObject ch2 = animObj.transform.FindChild("goblinModel").gameObject;
				if (ch2) {
					// ModelRotate turns the model about its up axis after the tilt: with the tilt taken
					// off, that turn carries the model's front (0,0,1) to (sin, 0, cos) of the heading,
					// which is laid back on the x-y plane to be measured as ModelRotate measured dir.
					Vector3 front = (Quaternion.Inverse(orgRot * objTilt.transform.rotation) * ch2.transform.rotation) * new Vector3(0f,0f,1f);
					float angle = Vector3.Angle( new Vector3(front.x,front.z,0f), new Vector3(0f,1f,0f) );
					if (front.x < 0) {
						angle = 360f - angle;
					}
					if (angle >= (360f)) {
						angle -= 360f;
					}
					// The cast truncates, so a front measured at 89.9 degrees returns 89.
					return (int)angle;
				}
			}
			return 0;
		}

		// スタン状態にセット
		public void SetStun()
		{
			// Deals exactly the remaining hp, so Damage takes its hp-at-zero branch: stun for
			// normal enemies, death for split-off children. The knockback point is the world
			// origin, so the enemy turns to face it. At hp 0 nothing happens.
			Damage(hp,new Vector3(0f,0f,0f));			// ヒット率100%
		}

		/// <summary>
		/// Without an Animator the object is destroyed directly, and the gm.DestroyEnemy call made
		/// at the end of the death motion does not happen.
		/// </summary>
		public void SetDeath()
		{
			if( anim ){
				anim.SetBool ("death", true);
				anim.SetBool ("walk", false);

				sm.Play( SoundType.ENEMY_DEATH );
			} else {
				// アニメがない場合は、直接消す
				Destroy(gameObject);
			}
			state = enemyState.death;
			StopEffect (false);
		}

		// ダメージ．ゼロになったらtrue
		public bool Damage(float d,Vector3 p)
		{
			bool death = false;

			// Hits on an enemy at hp 0, stunned or dying, are ignored and return false.
			if (hp > 0.0f) {
				hp -= d;

				// ノックバック
				Vector2 l = p - this.transform.position;
				SetDir(l.normalized);

				// 攻撃、分裂を中止
				anim.SetBool("attack",false);
				anim.SetBool ("split", false);

				// ヒットエフェクト
				HitEffect();

				// With hp 1, a hit of 0.4 leaves 0.6 and plays damage; a hit of 1.2 clamps hp to
				// 0. The method returns true for both stun and death, so callers need GetState to
				// tell them apart.
				if (hp <= 0.0f) {
					hp = 0.0f;
					death = true;

					// 分裂個体は死亡
					if (IsDivChild ()) {
						anim.SetBool ("death", true);
						anim.SetBool ("walk", false);

						state = enemyState.death;
						StopEffect (false);

						sm.Play( SoundType.ENEMY_DEATH );
					} else {
						// スタン
						state = enemyState.stun;
						stunTime = 0.0f;

						anim.SetBool ("stun", true);
						anim.SetBool ("walk", false);

						sm.Play( SoundType.ENEMY_STAN );
					}
				} else {
					state = enemyState.damage;
					anim.SetBool ("damage", true);

					sm.Play( SoundType.ENEMY_DAMAGE );
				}
			}

			return death;
		}

		void HitEffect()
		{
			// Each hit reactivates the effect and replays its scale and colour tweens.
			if (objHitEffect) {
				objHitEffect.SetActive (true);

				UITween.TweenScale ts = objHitEffect.GetComponent<UITween.TweenScale> ();
				UITween.TweenColor tc = objHitEffect.GetComponent<UITween.TweenColor> ();
				ts.Play(false,null);
				tc.Play(false,null);
			}
		}

		// アニメ，Physicsを止める．死亡アニメは除外
		public void Pause()
		{
			pauseFlag = true;

			if (animObj) {
				// モデル
				GameObject m = animObj.transform.FindChild( "goblinModel" ).gameObject;
				if (m) {
					// アニメ止める
					Animator a = m.GetComponent<Animator>();
					if( a ){
						// Only animator speeds and pauseFlag change; the death motion and physics
						// are not treated separately here.
						a.speed = 0.0f;
					}
				}
			}

			// エフェクト止める
			if (objStopEffect) {
				Animator a = objStopEffect.GetComponent<Animator>();
				if( a ){
					a.speed = 0.0f;
				}
			}
		}
		// アニメ，Physicsを再開
		public void Resume()
		{
			pauseFlag = false;

			if (animObj) {
				// モデル
				GameObject m = animObj.transform.FindChild( "goblinModel" ).gameObject;
				if (m) {
					// アニメ再開
					Animator a = m.GetComponent<Animator>();
					if( a ){
						a.speed = 1.0f;
					}
				}
			}

			// エフェクト再開
			if (objStopEffect) {
				Animator a = objStopEffect.GetComponent<Animator>();
				if( a ){
					a.speed = 1.0f;
				}
			}
		}
		
		/// <summary>
		/// Shows or hides the stop effect; death passes false.
		/// </summary>
		public void StopEffect(bool flag)
		{
			// エフェクト止める on/off
			if (objStopEffect) {
				objStopEffect.SetActive (flag);
			}
		}
	}
}

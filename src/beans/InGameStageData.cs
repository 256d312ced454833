/*
 * Holds the stage-description types used during play and converts a master-data stage record into
 * them. Rule strings from master data become enums, and the enemy, block, tree and wind lists are
 * copied into arrays of structs. Wind can be given either as x/y gravity or as an angle and
 * magnitude. RotMag converts between the two, with angles in degrees measured clockwise from up.
 */
using UnityEngine;
using System;

namespace beans
{
	public class InGameStageData : MonoBehaviour 
	{

		public enum enumIgsdClearRule
		{
			area,
			enemy,
			create,
			max
		};
		public enum enumIgsdEndRule
		{
			time,
			count,
			max
		};
		public enum enumIgsdRankType
		{
			score,
			time,
			rate,
			max
		};


		public struct Setting
		{
			public enumIgsdClearRule clearRule;		// クリアルール
			public enumIgsdEndRule endRule;	// 終了ルール
			public float area;								// クリア面積
			public float time;								// 制限時間
			public int count;									// 制限回数
			public enumIgsdRankType rankType;	// ランクタイプ
			public float rank1;								// ランク数値1
			public float rank2;								// ランク数値2
			public float rank3;								// ランク数値3
		}

		public struct Map
		{
			public int frame;									// フレーム
			public int bg;										// 背景
			public float size;									// マップサイズ
			public float area;									// マップ面積
		}

		public struct Enemy
		{
			public int type;									// 敵の種類
			public float pos_x;									// X座標
			public float pos_y;									// Y座標
			public float size;									// 大きさ
			public float hp;									// HP
			public float speed;									// スピード
			public int dir;										// 向き
			public float ret;									// リターン値
			public bool rand;									// ランダム配置
		}

		public struct Block
		{
			public int type;									// 障害物の種類
			public float pos_x;									// X座標
			public float pos_y;									// Y座標
			public float size;									// 大きさ
			public float rot;									// 角度
		}

		public struct Tree
		{
			public int type;									// オブジェクトの種類
			public float pos_x;									// X座標
			public float pos_y;									// Y座標
			public float size;									// 大きさ
			public float rot;									// 角度
		}

		public struct Wind 
		{
			public float grav_x;								// 重力(X)
			public float grav_y;								// 重力(Y)
			public float time;									// 持続時間
		}

		// ここからnet用
		[Serializable]
		public class StageData
		{
			public	bool			flag;							// ステージ層が開放された
			public	Setting 		setting;						// ステージ設定
			public	Map 			map;							// マップ
			public	Enemy[]			enemy;							// 敵
			public	Block[]			block;							// ブロック
			public	Tree[]			tree;							// 木
			public	Wind[]			wind;							// 風
		}


		// gravのx,yをangleとmaginitudeに変換する
		public struct RotMag
		{
			public float ang;		// 角度
			public float mag;		// 強さ
			/// <summary>
			/// Takes the unsigned angle from +Y and mirrors it for negative x, giving 0 to 360
			/// degrees clockwise. For example, (1,0) gives 90 and (-1,0) gives 270. mag is the
			/// vector's length.
			/// </summary>
			public void Set( Vector2 v )
			{
				ang = Vector2.Angle(v,new Vector2(0.0f,1.0f) );
				if ( v.x < 0.0f) {
					ang = 360.0f-ang;
				}

				mag = v.magnitude;
			}
			
			/// <summary>
			/// The inverse of Set: sin gives x and cos gives y for a unit vector at ang, which is
			/// then scaled by mag.
			/// </summary>
			public Vector2 GetVec()
			{
				Vector2 v = new Vector2 ( 0.0f,0.0f);
				v.x = Mathf.Sin( ang * Mathf.Deg2Rad);
				v.y = Mathf.Cos(ang * Mathf.Deg2Rad);
				// Tiny components are snapped to zero because sin and cos at multiples of 90
				// degrees are not exact. For example, ang 180 with mag 2 yields (0,-2) with no
				// stray x.
				if (Mathf.Abs (v.x) < 1e-6f){
					v.x = 0;
				}
				if (Mathf.Abs (v.y) < 1e-6f){
					v.y = 0;
				}
				v *= mag;
				return v;
			}
		}


		public InGameStageData()
		{
		}


		// ステージデータをインゲームデータに張り付けるだけの関数
		public InGameStageData.StageData GetStageData2MasterData(int stageId)
		{
			// Looks up the stage by ID in master data. A new StageData is built on every call.
			InGame.Data.Stage igmw = MasterDataManager.Instance.InGameStageData [stageId];


			InGameStageData.StageData sd = new InGameStageData.StageData ();

			
			// Setting
			string clearRule = igmw.GetSetting_ ().GetClearRule_ ();
			// A rule string that matches no case leaves the field at its default, the first enum
			// member: area here, and time and score for the other two rules.
			if (clearRule == "area")			sd.setting.clearRule = enumIgsdClearRule.area;
			if (clearRule == "enemy")			sd.setting.clearRule = enumIgsdClearRule.enemy;
			if (clearRule == "create")			sd.setting.clearRule = enumIgsdClearRule.create;

			string endRule = igmw.GetSetting_ ().GetEndRule_ ();
			if (endRule == "time")		sd.setting.endRule = enumIgsdEndRule.time;
			if (endRule == "count")		sd.setting.endRule = enumIgsdEndRule.count;
				


			sd.setting.area = igmw.GetSetting_ ().GetArea_ ();
			sd.setting.time = igmw.GetSetting_ ().GetTime_ ();
			sd.setting.count = igmw.GetSetting_ ().GetCount_ ();


			string rankType = igmw.GetSetting_ ().GetRankType_ ();
			if (rankType == "score")			sd.setting.rankType = enumIgsdRankType.score;
			if (rankType == "time")		sd.setting.rankType = enumIgsdRankType.time;
			if (rankType == "rate")		sd.setting.rankType = enumIgsdRankType.rate;

			sd.setting.rank1 = igmw.GetSetting_ ().GetRank1_ ();
			sd.setting.rank2 = igmw.GetSetting_ ().GetRank2_ ();
			sd.setting.rank3 = igmw.GetSetting_ ().GetRank3_ ();

			// Map
			sd.map.frame = igmw.GetMap_ ().GetFrame_ ();
			sd.map.bg = igmw.GetMap_ ().GetBg_ ();
			sd.map.size = igmw.GetMap_ ().GetSize_ ();
			sd.map.area = igmw.GetMap_ ().GetArea_ ();


			// Arrays are sized from the source list counts, so an empty list gives a zero-length
			// array, not null.
			sd.enemy = new InGameStageData.Enemy[igmw.GetEnemy_ ().Count];
			for (int i = 0; i < sd.enemy.Length; i++) {

				sd.enemy [i].type = igmw.GetEnemy_ () [i].GetType_ ();
				sd.enemy [i].pos_x = igmw.GetEnemy_ () [i].GetPos_x_ ();
				sd.enemy [i].pos_y = igmw.GetEnemy_ () [i].GetPos_y_ ();
				sd.enemy [i].size = igmw.GetEnemy_ () [i].GetSize_ ();
				sd.enemy [i].speed = igmw.GetEnemy_ () [i].GetSpeed_ ();
				sd.enemy [i].hp = igmw.GetEnemy_ () [i].GetHp_ ();
				sd.enemy [i].dir = igmw.GetEnemy_ () [i].GetDir_ ();
				sd.enemy [i].ret = igmw.GetEnemy_ () [i].GetRet_ ();
				string rand = igmw.GetEnemy_ () [i].GetRand_ ();
				// Only the exact string "true" turns on random placement. Any other value leaves
				// it false.
				sd.enemy[i].rand = false;
				if ( rand == "true")							sd.enemy[i].rand = true;
				

			}


			sd.block = new InGameStageData.Block[igmw.GetBlock_ ().Count];
			for (int i = 0; i < sd.block.Length; i++) {

				sd.block [i].type = igmw.GetBlock_ () [i].GetType_ ();
				sd.block [i].pos_x = igmw.GetBlock_ () [i].GetPos_x_ ();
				sd.block [i].pos_y = igmw.GetBlock_ () [i].GetPos_y_ ();
				sd.block [i].size = igmw.GetBlock_ () [i].GetSize_ ();
				sd.block [i].rot = igmw.GetBlock_ () [i].GetRot_ ();

			}

			sd.tree = new InGameStageData.Tree[igmw.GetTree_ ().Count];
			for (int i = 0; i < sd.tree.Length; i++) {

				sd.tree [i].type = igmw.GetTree_ () [i].GetType_ ();
				sd.tree [i].pos_x = igmw.GetTree_ () [i].GetPos_x_ ();
				sd.tree [i].pos_y = igmw.GetTree_ () [i].GetPos_y_ ();
				sd.tree [i].size = igmw.GetTree_ () [i].GetSize_ ();
				sd.tree [i].rot = igmw.GetTree_ () [i].GetRot_ ();

			}

			sd.wind = new InGameStageData.Wind[igmw.GetWind_ ().Count];
			for (int i = 0; i < sd.wind.Length; i++) {
				
				// grav
				if ( igmw.GetWind_()[i].CheckGrav_x_() ) {
					sd.wind [i].grav_x = igmw.GetWind_ () [i].GetGrav_x_ ();
					sd.wind [i].grav_y = igmw.GetWind_ () [i].GetGrav_y_ ();
				}
				if (igmw.GetWind_ () [i].CheckMag_ ()) {
					InGameStageData.RotMag rotmag = new InGameStageData.RotMag();
					rotmag.mag = igmw.GetWind_ () [i].GetMag_ ();
					rotmag.ang = igmw.GetWind_ () [i].GetAng_ ();
					// The angle goes straight into GetVec, so ang 90 with mag 3 gives gravity
					// (3,0).
					Vector2 newGrav = rotmag.GetVec();
					sd.wind [i].grav_x = newGrav.x;
					sd.wind [i].grav_y = newGrav.y;
				}
				// time
				sd.wind [i].time = igmw.GetWind_ () [i].GetTime_ ();
			}

			return sd;

		}
	
	}

}

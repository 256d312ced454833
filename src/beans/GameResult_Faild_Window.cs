/*
 * Result window for a failed stage. It shows the stage name and a ranking panel seeded with the
 * score, and passes button numbers to the level's InGameMain. The platform back key acts like
 * button 2.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;

using Home;			// RankingWindow

namespace beans
{
	public class GameResult_Faild_Window : MonoBehaviour
	{
		// Ranking
		[SerializeField]
		private GameObject prefabRanking;		// Prefab
		private GameObject objRanking;			// obj

		// level
		private GameObject objGM;
		private InGameMain gm;

		void Update()
		{
			// back key
			if( SingletonMonobehaviour<Platform>.Instance.IsBackKey() ){
				// Fires on every frame the back key reports as pressed; if gm has not been set,
				// nothing happens.
				OnButton(2);
			}
		}

		// レベルからGameMainを設定
		public void SetGameMain(GameObject o)
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain>();
		}
		
		// Windowのデータ表示
		public void SetScore(int stage,int score)
		{
			// ランキング
			if (objRanking == null) {
				objRanking = Instantiate (prefabRanking) as GameObject;
				objRanking.transform.SetParent(transform,false);
				objRanking.GetComponent<RankingWindow>().CreateRanking(score);
			}

			// ステージ番号
			string level = "ステージ" + MasterDataManager.Instance.StageData[ stage ].GetName_();
			// The window prefab must have this child path, or reading gameObject throws.
			GameObject obj = this.gameObject.transform.FindChild ("Tweener/content/Header/(text)Level_num").gameObject;
			Text t = obj.GetComponent<Text> ();
			t.text = level;
		}

		// Closeを押したとき
		public void OnClose()
		{
			objRanking.GetComponent<RankingWindow> ().Close ();
		}
		
		// ボタンを押したとき
		public void OnButton(int num)
		{
			if( gm ){
				gm.PushResultFaildButton(num);
			}
		}
	}
}

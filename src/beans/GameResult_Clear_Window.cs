/*
 * Result window for a cleared stage. SetScore fills in the stage name, the score, one to three
 * stars by rank, a ranking panel and an icon for the clear rule. It then restarts a timer that
 * Update uses to play a star sound at 1.0, 1.2 and 1.4 seconds for each earned star, and a score
 * sound at 1.8 seconds. sm is null until SetScore fetches it, so SetScore must run before the
 * timer reaches the first cue. Button presses go to the InGameMain set through SetGameMain.
 */
using UnityEngine;
using UnityEngine.UI;
using Sound;
using Home;			// RankingWindow

namespace beans
{
	public class GameResult_Clear_Window : MonoBehaviour
	{
		// Public
		[SerializeField]
		private GameObject objTextScore;
		[SerializeField]
		private GameObject objStar1;
		[SerializeField]
		private GameObject objStar2;
		[SerializeField]
		private GameObject objStar3;

		// Ranking
		[SerializeField]
		private GameObject prefabRanking;		// Prefab
		
		[SerializeField]
		private Sprite spIconArea;
		[SerializeField]
		private Sprite spIconCreate;
		[SerializeField]
		private Sprite spIconEnemy;
		private GameObject objRanking;			// obj

		private GameObject objStageNum;
		private GameObject objIcon;

		/// <summary>
		/// Seconds after SetScore at which each cue fires; the star cues are spaced 0.2 seconds
		/// apart.
		/// </summary>
		private float timeStar1 = 1.0f;
		private float timeStar2 = 1.2f;
		private float timeStar3 = 1.4f;
		private float timeScore = 1.8f;

		private bool startStar1 = false;
		private bool startStar2 = false;
		private bool startStar3 = false;
		private bool startScore = false;

		private float animeTime = 0;

		// level
		private GameObject objGM;
		private InGameMain gm;

		private Sound.SoundManager sm;

		// Data
		private int score = 0;					// スコア
		private int rank = 0;					// 評価
		private int stageNum = 0;				// ステージ番号

		void createSoundManager()
		{
			sm = SoundManager.Instance;
		}

		// Use this for initialization
		void Awake ()
		{
			objStageNum = this.gameObject.transform.FindChild ("Tweener/content/Header/(text)Stage").gameObject;
			objIcon = this.gameObject.transform.FindChild ("Tweener/content/StageType").gameObject;
		}
		
		// Update is called once per frame
		void Update () {

			// Once all four flags are set, the timer stops advancing until SetScore clears them
			// again.
			if (startStar1 == false || startStar2 == false || startStar3 == false || startScore == false) {
				animeTime += Time.deltaTime;
				if (startStar1 == false && animeTime >= timeStar1) {
					startStar1 = true;

					// Each step is marked done even when its star is not earned. With rank 1 only
					// one star sound plays, and the score sound still follows at 1.8.
					if (rank >= 1) {
						sm.Play (SoundType.RESULT_STAR);
					}
				}
				if (startStar2 == false && animeTime >= timeStar2) {
					startStar2 = true;

					if (rank >= 2) {
						sm.Play (SoundType.RESULT_STAR);
					}
				}
				if (startStar3 == false && animeTime >= timeStar3) {
					startStar3 = true;

					if (rank >= 3) {
						sm.Play (SoundType.RESULT_STAR);
					}
				}
				if (startScore == false && animeTime >= timeScore) {
					startScore = true;

					sm.Play (SoundType.RESULT_SCORE);
				}
			}
		}

		// レベルからGameMainを設定
		public void SetGameMain(GameObject o)
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain>();
		}
		
		// スコアと評価のセットと星を表示
		public void SetScore(int s,int r,int st,InGameStageData.enumIgsdClearRule clearRule,int hiscore)
		{
			score = s;
			rank = r;
			stageNum = st;

			// ステージ番号
			if( objStageNum ){
				// stageNum indexes the master stage table directly.
				string level = MasterDataManager.Instance.StageData[ stageNum ].GetName_();
				objStageNum.GetComponent<Text>().text = "ステージ" + level;
			}
			// score
			if (objTextScore) {
				string tx = "" + score;
				objTextScore.GetComponent<Text>().text = tx;
			}
			// Star
			if (objStar1) {
				objStar1.SetActive( rank >= 1 );
			}
			if (objStar2) {
				objStar2.SetActive( rank >= 2 );
			}
			if (objStar3) {
				objStar3.SetActive( rank >= 3 );
			}

			// ランキング
			if (objRanking == null) {
				objRanking = Instantiate (prefabRanking) as GameObject;
				objRanking.transform.SetParent(transform,false);
				objRanking.GetComponent<RankingWindow>().CreateRanking(hiscore);
			}

			// ゲームタイプ
			if( objIcon ){
				// Any rule other than create or enemy shows the area icon.
				Sprite sp = spIconArea;
				if ( clearRule == InGameStageData.enumIgsdClearRule.create ) {
					// 作成ボーナスもあり
					sp = spIconCreate;
				}
				if ( clearRule == InGameStageData.enumIgsdClearRule.enemy ) {
					// 敵クリアあり
					sp = spIconEnemy;
				}
				Image img = objIcon.GetComponent<Image>();
				img.sprite = sp;
			}
			

			// 星表示の演出を最初から
			animeTime = 0.0f;
			startStar1 = false;
			startStar2 = false;
			startStar3 = false;
			startScore = false;

			createSoundManager ();
		}

		// Closeを押したとき
		public void OnClose()
		{
			// Requires SetScore to have created objRanking first.
			objRanking.GetComponent<RankingWindow> ().Close ();
		}
		
		// ボタンを押したとき
		public void OnButton(int num)
		{
			if( gm ){
				gm.PushResultClearButton(num);
			}
		}
	}
}

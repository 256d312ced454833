/*
 * Runs one play session as a state machine polled from Update. It spawns the InGameMain prefab,
 * starts it on the selected stage, watches for the game to end, reports results to the server, and
 * then loads the Home scene. How the stage ended is written to the shared GlobalValue for Home to
 * read. While a server call is pending the state is connect_wait, in which Update does nothing,
 * and the response callback moves it on. Tutorial play sends a stage-start request for stage 1
 * before sending the stage end.
 */
using UnityEngine;
using System;

namespace beans
{
	public class InGameScene : MonoBehaviour 
	{

		enum enumState
		{
			init,
			game,
			clear,
			connect_wait,
			tutorial,
			end,
			max
		}


		[SerializeField]
		GameObject prefabInGameMain;

		GameObject objInGameMain;
		InGameMain inGameMain;

		// enumInitState
		enumState state;


		GlobalValue global;

		/// <summary>
		/// GlobalValue must be set before Update_init reads selectedStageID. The state field starts
		/// at init because that is the enum's default value.
		/// </summary>
		void Start()
		{
			CreateGlobalValue ();				// GlobalValue作成

			CreateInGameMain ();					// InGameMain作成
		}


		void Update()
		{
			// Each handler sets the next state. clear and tutorial switch to connect_wait at once,
			// so each request is sent only once.
			switch( state ){
			case enumState.init:
				Update_init();
				break;
			case enumState.game:
				Update_game();
				break;
			case enumState.clear:
				Update_clear();
				break;
			case enumState.connect_wait:
				break;
			case enumState.tutorial:
				Update_tutorial();
				break;
			case enumState.end:
				Update_end();
				break;
			}
		}


		void Update_init()
		{
			// 指定ステージ番号の取得
			inGameMain.SetInit ( global.selectedStageID );
			state = enumState.game;
		}


		void Update_game()
		{
			
			if ( inGameMain.CheckGameEnd () ) {		// 終了判定
				// end is the fallback: failed and failed_retry go straight to Home without
				// contacting the server, while clear and clear_close go through clear to send
				// results.
				state = enumState.end;
				switch (inGameMain.GetEndType ()) {
				case InGameMain.enumInGameEndType.clear:
					global.mapRetType = GlobalValue.enumMapRetType.type_clear;
					state = enumState.clear;
				break;
				case InGameMain.enumInGameEndType.clear_close:
					global.mapRetType = GlobalValue.enumMapRetType.type_close;
					state = enumState.clear;
					break;
				case InGameMain.enumInGameEndType.failed:
					global.mapRetType = GlobalValue.enumMapRetType.type_failed;
					break;
				case InGameMain.enumInGameEndType.failed_retry:
					global.mapRetType = GlobalValue.enumMapRetType.type_retry;
					break;
				}
				//　チュートリアルなら
				if (ConnectionData.Instance.IsTutorial) {
					// A tutorial overrides every end type. The result becomes type_tutorial, and a
					// stage-start request runs before results are sent.
					state = enumState.tutorial;
					global.mapRetType = GlobalValue.enumMapRetType.type_tutorial;
				}
			}

		}


		void Update_tutorial()
		{
			state = enumState.connect_wait;

			StageStart.Request request = new StageStart.Request ();
			// The tutorial always starts stage 1, with a fresh GUID as the request token.
			request.SetStageId_ 	( 1 );
			request.SetRequestToken_ 	( Guid.NewGuid ().ToString ());
			// ステージ開始のリクエスト
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunStageStart( request, (response) => {
				// ステージ開始を受け取る
				ConnectionData.Instance.SetStageStart(response);
				// The response is stored in ConnectionData first, then the state moves to clear,
				// which builds the stage-end request.
				state = enumState.clear;
			});
		}


		void Update_clear()
		{

			state = enumState.connect_wait;

			// サーバーへリクエスト
			var request = new StageEnd.Request();
			request.SetSession_	( ConnectionData.Instance.StageSession );
			request.SetScore_		( inGameMain.GetStageScore() );
			request.SetGrade_		( inGameMain.GetStageRank() );
			request.SetCombo_		( inGameMain.GetComboCount() );
			request.SetMaxCombo_	( inGameMain.GetMaxChainCount() );

			//　スペルカウント
			var spellcount1 = new StageEnd.Request.Skill();
			// Skill id 1 is always sent with a count of 0.
			spellcount1.SetId_ ( 1 );
			spellcount1.SetCount_ ( 0 );
			request.AddSkill_ ( spellcount1 );

			request.SetContinue_	( inGameMain.GetContinueCount() );

			// 敵
			for (int i = 0; i < 8; i++) {
				// Enemy types 1 to 8 are queried but sent as types 0 to 7, and only nonzero counts
				// are added. For example, 3 kills of type 2 are sent as Type 1, Count 3.
				var n = inGameMain.GetEnemyDeathCount (i + 1);
				if (n > 0) {
					var param = new StageEnd.Request.Enemy ();
					param.SetCount_ ( n );
					param.SetType_ ( i );
					request.AddEnemy_ ( param );
				}
			}

			// 円

			for ( int i = 0; i < 6; i++ ) {
				// Circle sizes 0 to 5 use the same index for the query and the request, and zero
				// counts are left out.
				int n = inGameMain.GetMakeCircleCount( i );
				if( n > 0 ){
					var param = new StageEnd.Request.Make ();
					param.SetSize_ ( i );
					param.SetCount_ ( n );
					request.AddMake_ ( param );
				}
			}
			for ( int i = 0; i < 6; i++ ) {
				int n = inGameMain.GetBurstCircleCount( i );
				if( n > 0 ){
					var param = new StageEnd.Request.Burst ();
					param.SetSize_ ( i );
					param.SetCount_ ( n );
					request.AddBurst_ ( param );
				}
			}

			// 動作
			request.SetBreak_		( inGameMain.GetBreakCount() );
			request.SetAttack_	( inGameMain.GetAttackCount() );

			// 殲滅
			int annihilate = 0;
			if ( inGameMain.CheckAllEnemyDestroy() ) {
				annihilate = 1;
			}
			request.SetAnnihilate_	( annihilate );
		
			// ノルマ
			if ( inGameMain.CheckEndRule_Time() ) {
				// Time-limited stages send the remaining seconds truncated to an int, so 12.8
				// becomes 12. Other stages send the remaining turns.
				request.SetTime_	( (int)inGameMain.GetLeftTime() );
			} else {
				request.SetTurn_	( inGameMain.GetLeftCount() );
			}

			int old_score = ConnectionData.Instance.Stages [global.selectedStageID].GetScore_();
			int old_grade = ConnectionData.Instance.Stages [global.selectedStageID].GetGrade_();
			int setScore = inGameMain.GetStageScore ();
			int setGrade = inGameMain.GetStageRank ();
			// Score and grade are each raised separately to the stored best. For example, a stored
			// 500 and grade 2 against a new 450 and grade 3 gives 500 and 3.
			if (old_score > setScore)
				setScore = old_score;
			if (old_grade > setGrade)
				setGrade = old_grade;

			// The state stays connect_wait until this callback sets it to end and stores the
			// response along with the best values.
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunStageEnd(request, (response) =>
				{
					// 通信終了
					state = enumState.end;
					// ステージ終了
					ConnectionData.Instance.SetStageEnd(response, global.selectedStageID, setScore, setGrade ,global);
				}
			);

		}	



		/// <summary>
		/// Tears down the play objects and stops profile picture downloads, then loads Home and
		/// resets to init.
		/// </summary>
		void Update_end()
		{
			// InGameMain削除
			destroyInGameMain();
			//　FacebookプロフィールのDownload　ストップ
			Utility.SingletonMonobehaviour<FacebookController>.Instance.StopPictureDownload();
			//　マップ画面一旦表示
			Application.LoadLevel("Home");
			state = enumState.init;
		}



		// GlobalValue結果作成
		void CreateGlobalValue()
		{
			global = GlobalValue.Instance;
		}


		// InGameMain作成
		void CreateInGameMain()
		{
			if (prefabInGameMain) {
				objInGameMain = GameObject.Instantiate (prefabInGameMain) as GameObject;
				// The spawned instance is parented under this object. Its InGameMain component is
				// kept for all later calls.
				objInGameMain.transform.parent = transform;
				inGameMain = objInGameMain.GetComponent<InGameMain> ();
			}
		}


		// InGameMain削除
		void destroyInGameMain()
		{
			if (objInGameMain) {
				// AllDestroy runs on the component before its object is destroyed. Both references
				// are then cleared, so a second call does nothing.
				inGameMain.AllDestroy ();
				GameObject.Destroy (objInGameMain);
				objInGameMain = null;
				inGameMain = null;
			}
		}


	}

}

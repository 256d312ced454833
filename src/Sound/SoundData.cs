/*
 * Maps each SoundType that a game event asks for to the sound file to play and to the category it
 * belongs to. Both lookups read one table that is built when the component is created, so a type
 * either resolves in both or throws in both. Many UI events share SE_UI_Tap and differ only by
 * SoundType, while every SE_BATTLE and JINGLE_BATTLE entry has its own file. Music is split
 * between BGM_UI and BGM_BATTLE, effects between SE_UI and SE_BATTLE, and the clear and game-over
 * jingles sit in JINGLE_BATTLE.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sound
{
	/// <summary>
	/// SOUND_SET is a private instance field and is not serialized, so each SoundData component
	/// builds its own copy in the field initializer, and Inspector edits cannot change it. A new
	/// SoundType becomes playable only once an entry for it is added there. The collection
	/// initializer calls Add for every entry, so listing the same SoundType twice throws
	/// ArgumentException as soon as the component is constructed.
	/// </summary>
	public class SoundData : MonoBehaviour
	{
		/*************************************************************
		 * 構造体
		 *************************************************************/
		private struct SoundFileData
		{
			/// <summary>
			/// Selects the audio file. Several keys may share one: all the plain button taps use
			/// SE_UI_Tap. The five GRASS_GROW types each point at a separate ObGrow file.
			/// </summary>
			public SoundFileId fileId;
			/// <summary>
			/// Groups the sound. For example, the result screen's star and score sounds are filed
			/// under SE_BATTLE, and TREE_GROW is filed under SE_UI.
			/// </summary>
			public SoundCategory category;
			
			/// <summary>
			/// A struct constructor has to assign both fields. The struct is a value type, so the
			/// dictionary holds copies and indexing returns a copy; changing a field on a looked-up
			/// value would not alter the table.
			/// </summary>
			public SoundFileData(SoundFileId fid, SoundCategory ca)
			{
				// Stores the arguments as given. Nothing checks that a file and its category fit
				// together, so TREE_GROW counts as a UI effect only because its entry says so.
				fileId = fid;
				category = ca;
			}
		}
		
		/*************************************************************
		* メンバ変数
		*************************************************************/
		private Dictionary<SoundType, SoundFileData> SOUND_SET = new Dictionary<SoundType, SoundFileData>() {
			
			// タイトル
			{SoundType.TITLE_BGM,			new SoundFileData(SoundFileId.BGM_Title,		SoundCategory.BGM_UI)},
			{SoundType.START_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.FACEBOOK_CONNECT,	new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.FACEBOOK_DISCONNECT,	new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			
			// マップ
			{SoundType.MAP_BGM,				new SoundFileData(SoundFileId.BGM_Map,			SoundCategory.BGM_UI)},
			{SoundType.LIFE_ICON,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.GOLD_ICON,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.GATE_STAGE,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.OPTION_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.STAGE,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.MAIL_ICON,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.BINGO_ICON,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			
			// 共通
			{SoundType.WINDOW_OK_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.WINDOW_CLOSE_BUTTON,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.CHECK_BOX,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.CHECK_BOX_ALL_SELECT,	new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.ITEM_SELECT,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.CLEAR_CONDITION,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			
			// ステージ
			{SoundType.PLAY_BUTTON,			new SoundFileData(SoundFileId.SE_UI_PlayStart,	SoundCategory.SE_UI)},
			{SoundType.RANKING_MINE,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.RANKIG_INVITE,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.RANKING_TOP,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.RANKING_LIFE_SEND,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.HOW_TO_PLAY,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.GIVE_UP,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			
			// ゲーム中
			{SoundType.GAME_OPTION_CLOSE,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.SE_VOLUME,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.CONTINUE_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.NEXT_BUTTON,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.RETRY_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			
			// オプション
			{SoundType.PUSH_SETTING,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.TERM_BUTTON,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.HELP_BUTTON,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.CONTACT_US_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			
			// ゴールド購入
			{SoundType.BUY_INFO,			new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.PRESENT_ACCEPT,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.DETAIL_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.LIFE_REQUEST,		new SoundFileData(SoundFileId.SE_UI_Tap,		SoundCategory.SE_UI)},
			{SoundType.BUY_BUTTON,			new SoundFileData(SoundFileId.SE_UI_Tap, 		SoundCategory.SE_UI)},
			{SoundType.LIFE_BUY_CONTINUE,		new SoundFileData(SoundFileId.SE_UI_Tap, 		SoundCategory.SE_UI)},

			// ライフ購入
			{SoundType.MONEY_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.BUY_LIMIT_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.SETTLEMENT_LAW,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.TRADE_LAW,			new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.BUY_HISTORY,			new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.BUY_ITEM_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.MISSION,			new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},

			// 汎用
			{SoundType.SHEET_CHANGE_ARRAW,		new SoundFileData(SoundFileId.SE_UI_WindowSlide, SoundCategory.SE_UI)},
			{SoundType.ACTIVE_SHEET_CHANGE,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.GATE_UNLOCK_REQUEST,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.PRESENT_TAB,			new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.INFO_TAB,			new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.WINDOW_OPEN,			new SoundFileData(SoundFileId.SE_UI_WindowOpen, SoundCategory.SE_UI)},
			{SoundType.GATE_CLEAR,			new SoundFileData(SoundFileId.SE_UI_GateOpen, SoundCategory.SE_UI)},
			{SoundType.WINDOW_CLOSE,		new SoundFileData(SoundFileId.SE_UI_WindowClose, SoundCategory.SE_UI)},

			// ユーザー登録画面 
			{SoundType.REGISTRATION_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.CORRECTION_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},

			// ゴールド購入画面  
			{SoundType.GOLD_BUY_CONTINUE,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},

			// フェイスブック接続  
			{SoundType.CONNECTION_OK,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.CONNECTION_CANCEL,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.FB_CONNECT_WARNING,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.FB_DISCONNECT_WARNING,	new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.FB_CONNECT_ERROR,		new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},

			// フッター 
			{SoundType.GO_TO_TITLE,			new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
			{SoundType.E_MARK,			new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},

            // WEBビュー上 ボタン
            {SoundType.WEBVIEW_CLOSE,   new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},

            // WEBビュー内 リンク
            {SoundType.COPYRIGHT,   new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},
            {SoundType.CREDIT,    new SoundFileData(SoundFileId.SE_UI_Tap, SoundCategory.SE_UI)},

            /*-------------- 戦闘 ------------*/
			{SoundType.PUZZLE_BGM,			new SoundFileData(SoundFileId.BGM_Puzzle,SoundCategory.BGM_BATTLE)},
			{SoundType.WINDOW_SLIDE,		new SoundFileData(SoundFileId.SE_UI_WindowSlide,SoundCategory.SE_UI)},
			// カウントダウン
			{SoundType.COUNTDOWN_3,			new SoundFileData(SoundFileId.SE_Battle_CountDown3,SoundCategory.SE_BATTLE)},
			{SoundType.COUNTDOWN_2,			new SoundFileData(SoundFileId.SE_Battle_CountDown2,SoundCategory.SE_BATTLE)},
			{SoundType.COUNTDOWN_1,			new SoundFileData(SoundFileId.SE_Battle_CountDown1,SoundCategory.SE_BATTLE)},
			{SoundType.COUNTDOWN_GO,		new SoundFileData(SoundFileId.SE_Battle_Go,SoundCategory.SE_BATTLE)},
			// パズル共通
			{SoundType.BALL_GROW,		new SoundFileData(SoundFileId.SE_Battle_BallExpant,SoundCategory.SE_BATTLE)},
            // 成長音ランダム
			{SoundType.GRASS_GROW1,		new SoundFileData(SoundFileId.SE_Battle_ObGrow_1,SoundCategory.SE_BATTLE)},
			{SoundType.GRASS_GROW2,		new SoundFileData(SoundFileId.SE_Battle_ObGrow_2,SoundCategory.SE_BATTLE)},
			{SoundType.GRASS_GROW3,		new SoundFileData(SoundFileId.SE_Battle_ObGrow_3,SoundCategory.SE_BATTLE)},
			{SoundType.GRASS_GROW4,		new SoundFileData(SoundFileId.SE_Battle_ObGrow_4,SoundCategory.SE_BATTLE)},
			{SoundType.GRASS_GROW5,		new SoundFileData(SoundFileId.SE_Battle_ObGrow_5,SoundCategory.SE_BATTLE)},

			{SoundType.OBJ_TOUCH,		new SoundFileData(SoundFileId.SE_Battle_FailureTouch,SoundCategory.SE_BATTLE)},
			{SoundType.BALL_CREATE,		new SoundFileData(SoundFileId.SE_Battle_BallComplete,SoundCategory.SE_BATTLE)},
			{SoundType.BALL_BRAKE,		new SoundFileData(SoundFileId.SE_Battle_BallBrake,SoundCategory.SE_BATTLE)},
			{SoundType.BALL_MOVE,		new SoundFileData(SoundFileId.SE_Battle_BallMove,SoundCategory.SE_BATTLE)},
			{SoundType.BALL_SCRAPE,		new SoundFileData(SoundFileId.SE_Battle_BallScrape,SoundCategory.SE_BATTLE)},
			// スキル
			{SoundType.SKILL_2,			new SoundFileData(SoundFileId.SE_Battle_SkillLv2,SoundCategory.SE_BATTLE)},
			{SoundType.SKILL_3,			new SoundFileData(SoundFileId.SE_Battle_SkillLv3,SoundCategory.SE_BATTLE)},
			{SoundType.SKILL_4,			new SoundFileData(SoundFileId.SE_Battle_SkillLv4,SoundCategory.SE_BATTLE)},
			{SoundType.SKILL_5,			new SoundFileData(SoundFileId.SE_Battle_SkillLv5,SoundCategory.SE_BATTLE)},
			// チェイン
			{SoundType.CHAIN,			new SoundFileData(SoundFileId.SE_Battle_Chain,SoundCategory.SE_BATTLE)},
			// リカバリ音
			{SoundType.ITEM_HEAL,		new SoundFileData(SoundFileId.SE_Battle_Item_Heal,SoundCategory.SE_BATTLE)},
			// 敵キャラクター
			{SoundType.ENEMY_ATTACK,		new SoundFileData(SoundFileId.SE_Battle_Bite_e,SoundCategory.SE_BATTLE)},
			{SoundType.ENEMY_MULTI,		new SoundFileData(SoundFileId.SE_Battle_Increase_e,SoundCategory.SE_BATTLE)},
			{SoundType.ENEMY_NOTICE,		new SoundFileData(SoundFileId.SE_Battle_Notice_e,SoundCategory.SE_BATTLE)},
			{SoundType.ENEMY_DIVE,		new SoundFileData(SoundFileId.SE_Battle_Dive_e,SoundCategory.SE_BATTLE)},
			{SoundType.ENEMY_DAMAGE,		new SoundFileData(SoundFileId.SE_Battle_Damage_e,SoundCategory.SE_BATTLE)},
			{SoundType.ENEMY_DEATH,		new SoundFileData(SoundFileId.SE_Battle_Death_e,SoundCategory.SE_BATTLE)},
			{SoundType.ENEMY_STAN,		new SoundFileData(SoundFileId.SE_Battle_Stan_e,SoundCategory.SE_BATTLE)},
			// ジングル
			{SoundType.JINGLE_CLEAR,		new SoundFileData(SoundFileId.BGM_JingleClear,SoundCategory.JINGLE_BATTLE)},
			{SoundType.JINGLE_GAMEOVER,		new SoundFileData(SoundFileId.BGM_JingleGameOver,SoundCategory.JINGLE_BATTLE)},

			// シート切り替え
			{SoundType.SEAT_CHANGE,		new SoundFileData(SoundFileId.SE_UI_Tap,SoundCategory.SE_UI)},
			// ちゅちゅるの情報画面＞ちゅるの国、に戻る
			{SoundType.CHANGE_BUTTON,		new SoundFileData(SoundFileId.SE_UI_Tap,SoundCategory.SE_UI)},

			{SoundType.TREE_GROW,		new SoundFileData(SoundFileId.SE_UI_GateOpen_Tree,SoundCategory.SE_UI)},
			// アイテム
			{SoundType.ITEM_BARRIRER,		new SoundFileData(SoundFileId.SE_Battle_Item_Barrirer,SoundCategory.SE_BATTLE)},
			{SoundType.ITEM_HURRY,		new SoundFileData(SoundFileId.SE_Battle_Item_Hurry,SoundCategory.SE_BATTLE)},
			{SoundType.ITEM_SLOW,		new SoundFileData(SoundFileId.SE_Battle_Item_Slow,SoundCategory.SE_BATTLE)},

			// リザルト
			{SoundType.RESULT_STAR,		new SoundFileData(SoundFileId.SE_Result_Star,SoundCategory.SE_BATTLE)},
			{SoundType.RESULT_SCORE,		new SoundFileData(SoundFileId.SE_Result_Score,SoundCategory.SE_BATTLE)},
			{SoundType.CLEAR_SHINE,		new SoundFileData(SoundFileId.SE_Battle_Clear,SoundCategory.SE_BATTLE)},
			
		};

		/// <summary>
		/// Public, so Unity serializes this array and it is assigned in the Inspector rather than
		/// in code here.
		/// </summary>
		public TextAsset[] soundFileTbl;

		/// <summary>
		/// Looks the type up in SOUND_SET and returns only the file half of the entry. For example,
		/// PLAY_BUTTON gives SE_UI_PlayStart, while START_BUTTON and WINDOW_OK_BUTTON both give
		/// SE_UI_Tap, so different buttons can resolve to the same file.
		/// </summary>
		public SoundFileId GetSoundFileId(SoundType soundType)
		{
			// The Dictionary indexer throws KeyNotFoundException for a SoundType that has no
			// entry, so every type passed in must be listed in the table.
			return SOUND_SET[soundType].fileId;
		}
		
		/// <summary>
		/// Reads the category half of the same entry. For example, JINGLE_CLEAR gives JINGLE_BATTLE
		/// and PUZZLE_BGM gives BGM_BATTLE, while TITLE_BGM and MAP_BGM both give BGM_UI. Title and
		/// map music therefore share a category that is separate from in-puzzle music.
		/// </summary>
		public SoundCategory GetSoundCategory(SoundType soundType)
		{
			// Uses the same lookup as GetSoundFileId, so an unlisted SoundType throws here too
			// instead of returning a default category.
			return SOUND_SET[soundType].category;
		}
	}
}

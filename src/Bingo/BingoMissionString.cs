
/*
 * Turns a master-data mission into its display text. The mission's type picks a format string, and
 * the mission's value fills {0} while its id fills {1}. Formats with no {1} ignore the id, and the
 * first format uses neither. A type outside the table's index range throws
 * IndexOutOfRangeException.
 */
namespace Bingo {
	public static class BingoMissionString {
		private static readonly string[] BingoMissionType = {
			"BINGOを開始",
			"1プレイでの累計チェイン回数 {0}",
			"累計チェイン回数 {0}",
			"1プレイでの最高連続チェイン数 {0}",
			"最高連続チェイン数 {0}",
			"1プレイでのスコア {0}",
			"累計スコア {0}",
			"1プレイでのスキル使用回数 {0} ステージ {1}",
			"累計スキル使用回数 {0} ステージ {1}",
			"1プレイでのコンティニュー回数 {0}",
			"累計コンティニュー回数 {0}",
			"1プレイでの敵タイプ討伐回数 {0} ステージ {1}",
			"累計敵タイプ討伐回数 {0} ステージ {1}",
			"1プレイでの玉作成回数 {0} ステージ {1}",
			"累計玉作成回数 {0} ステージ {1}",
			"1プレイでの玉破裂回数 {0} ステージ {1}",
			"累計玉破裂回数 {0} ステージ {1}",
			"1日でのライフ送信回数 {0}",
			"累計ライフ送信回数 {0}",
			"1日でのライフ受信回数 {0}",
			"累計ライフ受信回数 {0}",
			"累計ロック解除した回数 {0}",
			"累計ロック解除してもらう回数 {0}",
			"1日での招待回数 {0}",
			"累計招待回数 {0}",
			"1日でのステージ挑戦回数 {0} ステージ {1}",
			"累計ステージ挑戦回数 {0} ステージ {1}",
			"1日でのステージクリア回数 {0} ステージ {1}",
			"累計ステージクリア回数 {0} ステージ {1}",
			"1日でのアイテム使用回数 {0} ステージ {1}",
			"累計アイテム使用回数 {0} ステージ {1}",
			"Facebookフレンド数 {0}",
			"連続ログイン {0}",
			"評価3でのステージクリア回数 {0}",
			"玉非破壊クリア回数 {0}",
			"非攻撃クリア回数 {0}",
			"全滅クリア回数 {0}",
			"クリア時の残時間 {0}",
			"クリア時の残手数 {0}",
			"ライフ0 {0}",
			"facebook連携 {0}"
		};
		public static string GetMissionClearCondition(BingoMaster.Response.Bingo.Mission mission) {
			return string.Format(BingoMissionString.BingoMissionType[mission.GetType_()], mission.GetVal_(), mission.GetId_());
		}
	}
}

/*
 * Pairs the two sprites a stage uses: its map icon and stage-select icon.
 */
using UnityEngine;

namespace ScriptableObjectData {
	[System.Serializable]
	public struct StageIcon {
		public Sprite mapIcon_;// マップ画面で表示されるアイコン
		public Sprite stageSelectWindowIcon_;// ステージ選択画面で表示されるアイコン
	}
}

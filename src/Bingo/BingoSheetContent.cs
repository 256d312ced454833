using System;
using System.Collections.Generic;
using APICommon;
using UnityEngine;
using UnityEngine.UI;

namespace Bingo {
	/// <summary>
	/// One bingo sheet: its cells, one per mission in master order, and its lines (the rows, then
	/// the columns, then the diagonal from the top left and the one from the top right). A
	/// mission state of -1 means cleared; a line is a bingo when all its cells are cleared.
	/// </summary>
	public class BingoSheetContent : MonoBehaviour {
		public enum MatrixType {
			Matrix3,
			Matrix5
		}
		[SerializeField]
		private BingoCell[] cells_;
		[SerializeField]
		private Text missionText_;
		private int id_;
		private Action close_;
		private bool[] bingoLines_ = new bool[0];
		/// <summary>
		/// Cells playing an animation, with the state each takes when it ends.
		/// </summary>
		private List<KeyValuePair<BingoCell, BingoCell.State>> animations_ = new List<KeyValuePair<BingoCell, BingoCell.State>>();
		public int ID {
			get { return this.id_; }
		}
		public void Setup(BingoMaster.Response.Bingo bingo, Action close, Action<Vector3> onPushCell) {
			this.id_ = bingo.GetId_();
			this.close_ = close;
			List<BingoMaster.Response.Bingo.Mission> missions = bingo.GetMission_();
			for (int i = 0; i < this.cells_.Length && i < missions.Count; i++) {
				this.cells_[i].Setup(missions[i], delegate(Vector3 position, string condition) {
					this.SetMissionText(condition);
					onPushCell(position);
				});
			}
			this.bingoLines_ = new bool[this.Lines().Count];
		}
		/// <summary>
		/// Shows the saved states at once, without animation.
		/// </summary>
		public void UpdateCellStatus(List<int> missionData) {
			for (int i = 0; i < this.cells_.Length && i < missionData.Count; i++) {
				this.cells_[i].SetState(missionData[i] == -1 ? BingoCell.State.Hit : BingoCell.State.Non);
			}
		}
		/// <summary>
		/// Animates the cells the server reports cleared that are not shown so yet.
		/// </summary>
		public void UpdateCellStatus(BingoData bingoData) {
			List<int> mission = bingoData.GetMission_();
			for (int i = 0; i < this.cells_.Length && i < mission.Count; i++) {
				if (mission[i] == -1 && !this.IsCleared(this.cells_[i])) {
					this.Animate(this.cells_[i], BingoCell.State.Hit);
				}
			}
		}
		/// <summary>
		/// Shows as bingo, at once, the lines cleared both on the sheet and on the server.
		/// </summary>
		public void UpdateLineStatus(BingoData bingoData) {
			List<int> mission = bingoData.GetMission_();
			List<int[]> lines = this.Lines();
			for (int line = 0; line < lines.Count; line++) {
				bool cleared = true;
				foreach (int cell in lines[line]) {
					cleared &= cell < mission.Count && mission[cell] == -1 && this.IsCleared(this.cells_[cell]);
				}
				if (cleared) {
					this.bingoLines_[line] = true;
					foreach (int cell in lines[line]) {
						this.cells_[cell].SetState(BingoCell.State.Bingo);
					}
				}
			}
		}
		/// <summary>
		/// Animates the lines the server rewarded.
		/// </summary>
		public void UpdateLineStatus(List<BingoReward.Response.Reward> rewards) {
			List<int[]> lines = this.Lines();
			foreach (BingoReward.Response.Reward reward in rewards) {
				int line = reward.GetLine_();
				if (line < 0 || line >= lines.Count || this.bingoLines_[line]) {
					continue;
				}
				this.bingoLines_[line] = true;
				foreach (int cell in lines[line]) {
					this.Animate(this.cells_[cell], BingoCell.State.Bingo);
				}
			}
		}
		/// <summary>
		/// True once every cell's animation has ended (the animator clears the cell's flag); the
		/// cells then take their new state.
		/// </summary>
		public bool IsAnimationEnd() {
			foreach (KeyValuePair<BingoCell, BingoCell.State> animation in this.animations_) {
				if (animation.Key.IsAnimation) {
					return false;
				}
			}
			foreach (KeyValuePair<BingoCell, BingoCell.State> animation in this.animations_) {
				animation.Key.SetState(animation.Value);
			}
			this.animations_.Clear();
			return true;
		}
		/// <summary>
		/// True when a line has all its cells cleared on the sheet but is not a bingo yet.
		/// </summary>
		public bool IsNewBingoLines() {
			List<int[]> lines = this.Lines();
			for (int line = 0; line < lines.Count; line++) {
				bool cleared = !this.bingoLines_[line];
				foreach (int cell in lines[line]) {
					cleared &= this.IsCleared(this.cells_[cell]);
				}
				if (cleared) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// True when the server reports a mission cleared that the saved progress does not have.
		/// </summary>
		public bool IsNewClearMission(BingoLocalMissionData localMissionData) {
			BingoData bingoData = ConnectionData.Instance.BingoChallengeData(this.id_);
			if (bingoData == null || localMissionData.GetMissionData(this.id_) == null) {
				return false;
			}
			return localMissionData.IsChangedMissionStatus(this.id_, bingoData.GetMission_());
		}
		public void SetMissionText(string text) {
			this.missionText_.text = text;
		}
		/// <summary>
		/// The sheet's close button.
		/// </summary>
		public void OnPushClose() {
			this.close_();
		}
		private void Animate(BingoCell cell, BingoCell.State state) {
			cell.PlayAnimation(state);
			this.animations_.Add(new KeyValuePair<BingoCell, BingoCell.State>(cell, state));
		}
		private bool IsCleared(BingoCell cell) {
			return !cell.IsChangeState(BingoCell.State.Non);
		}
		private List<int[]> Lines() {
			int size = (int)Math.Round(Math.Sqrt(this.cells_.Length));
			List<int[]> lines = new List<int[]>();
			for (int row = 0; row < size; row++) {
				int[] line = new int[size];
				for (int i = 0; i < size; i++) {
					line[i] = row * size + i;
				}
				lines.Add(line);
			}
			for (int column = 0; column < size; column++) {
				int[] line = new int[size];
				for (int i = 0; i < size; i++) {
					line[i] = i * size + column;
				}
				lines.Add(line);
			}
			int[] down = new int[size];
			int[] up = new int[size];
			for (int i = 0; i < size; i++) {
				down[i] = i * size + i;
				up[i] = i * size + (size - 1 - i);
			}
			lines.Add(down);
			lines.Add(up);
			return lines;
		}
	}
}

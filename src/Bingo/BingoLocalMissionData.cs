/*
 * Holds the last saved cell states for every bingo sheet, keyed by bingo id, and moves them to and
 * from the bingo mission file through BingoLocalData. Load prefers the file and falls back to
 * all-zero lists sized from the master data. Callers then read a sheet's list with GetMissionData,
 * overwrite it with UpdateMissionData, and persist it with Save. IsChangedMissionStatus compares a
 * newer list against the stored one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Bingo {
	public class BingoLocalMissionData {
		/// <summary>
		/// Template lists: 9 zeros for a 3x3 sheet and 25 zeros for a 5x5 sheet. AddRange copies
		/// them, so these arrays are never changed.
		/// </summary>
		private static readonly Dictionary<BingoSheetContent.MatrixType, int[]> DefaultData = new Dictionary<BingoSheetContent.MatrixType, int[]>() {
			{
				BingoSheetContent.MatrixType.Matrix3,
				new int[9]
			},
			{
				BingoSheetContent.MatrixType.Matrix5,
				new int[25]
			}
		};
		private Dictionary<int, List<int>> missionData_ = new Dictionary<int, List<int>>();
		public BingoLocalMissionData() {
		}
		public void Load() {
			this.missionData_.Clear();
			string jsonText = Utility.Reader.ReadText(LoadFilePath.BingoMissionFilePath);
			if (!string.IsNullOrEmpty(jsonText)) {
				BingoLocalData bingoLocalData = BingoLocalData.Parse(jsonText);
				foreach (BingoLocalData.MissionData saved in bingoLocalData.GetMissionData_()) {
					// An id that appears twice in the file makes Dictionary.Add throw.
					this.missionData_.Add(saved.GetId_(), saved.GetMission_());
				}
				// Once a non-empty file is read, master data is ignored. A sheet missing from the
				// file gets no entry until UpdateMissionData adds one.
				return;
			}
			foreach (KeyValuePair<int, BingoMaster.Response.Bingo> bingo in MasterDataManager.Instance.BingoData) {
				List<int> missions = new List<int>();
				// Bingos whose type is neither 3x3 nor 5x5 get no entry.
				if (bingo.Value.GetType_() == BingoMaster.Response.TYPE_MATRIX3x3) {
					missions.AddRange(BingoLocalMissionData.DefaultData[BingoSheetContent.MatrixType.Matrix3]);
					this.missionData_.Add(bingo.Value.GetId_(), missions);
				} else if (bingo.Value.GetType_() == BingoMaster.Response.TYPE_MATRIX5x5) {
					missions.AddRange(BingoLocalMissionData.DefaultData[BingoSheetContent.MatrixType.Matrix5]);
					this.missionData_.Add(bingo.Value.GetId_(), missions);
				}
			}
		}
		public List<int> GetMissionData(int bingoID) {
			if (this.missionData_.ContainsKey(bingoID)) {
				return this.missionData_[bingoID];
			}
			return null;
		}
		public void UpdateMissionData(int bingoID, List<int> updateMissionData) {
			if (!this.missionData_.ContainsKey(bingoID)) {
				// An unknown id stores the caller's list by reference.
				this.missionData_.Add(bingoID, updateMissionData);
				return;
			}
			List<int> missions = this.missionData_[bingoID];
			// A known id is overwritten element by element over the stored count, so
			// updateMissionData must have at least that many items.
			for (int i = 0; i < missions.Count; i++) {
				missions[i] = updateMissionData[i];
			}
		}
		public void Save() {
			BingoLocalData bingoLocalData = new BingoLocalData();
			foreach (KeyValuePair<int, List<int>> sheet in this.missionData_) {
				BingoLocalData.MissionData missionData = new BingoLocalData.MissionData();
				missionData.SetId_(sheet.Key);
				foreach (int state in sheet.Value) {
					missionData.AddMission_(state);
				}
				bingoLocalData.AddMissionData_(missionData);
			}
			Utility.Writer.Create(LoadFilePath.BingoMissionFilePath, bingoLocalData.ToJsonObject().ToString());
		}
		/// <summary>
		/// Returns true at the first index where the stored value is not -1 and the new value is
		/// -1. For example, stored [0,-1] and new [-1,-1] give true at index 0. The id must exist,
		/// and the stored list must be at least as long as lateMissionStatus.
		/// </summary>
		public bool IsChangedMissionStatus(int bingoID, List<int> lateMissionStatus) {
			List<int> missionData = this.GetMissionData(bingoID);
			int count = lateMissionStatus.Count;
			for (int i = 0; i < count; i++) {
				if (missionData[i] != -1 && lateMissionStatus[i] == -1) {
					return true;
				}
			}
			return false;
		}
	}
}

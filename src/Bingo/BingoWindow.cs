/*
 * Drives the bingo window: one paged sheet per master-data bingo, plus animating newly cleared
 * cells and claiming line rewards for the selected sheet. Initialize builds the sheets, hooks page
 * changes, loads local mission data and records the Facebook login state. Each time the window
 * shows, it scrolls to the selected sheet, paints cells from the locally saved state and paints
 * lines from server data. After the show tween, MissionStatusUpdate applies the server's cell
 * state when it differs, waits for the animation and saves. If a new line exists, it requests the
 * reward and shows the complete window. The selected sheet is always resolved through
 * ConnectionData's SelectedSheetID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using APICommon;
using beans;
using UnityEngine;
using UnityEngine.UI;
using UIParts;

namespace Bingo {
	public class BingoWindow : Home.WindowBase {
		[SerializeField]
		private GameObject sheetMatrix3Prefab_;
		[SerializeField]
		private GameObject sheetMatrix5Prefab_;
		[SerializeField]
		private Transform sheetRoot_;
		[SerializeField]
		private ScrollRect scrollRect_;
		[SerializeField]
		private Button sheetSelectButton_;
		[SerializeField]
		private GameObject cursol_;
		[SerializeField]
		private BingoCompleteWindow bingoCompleteWindow_;
		[SerializeField]
		private GameObject allowRight_;
		[SerializeField]
		private GameObject allowLeft_;
		[SerializeField]
		private Home.BingoIcon bingoIcon_;
		/// <summary>
		/// Login state at the time of the last Load. ShowCalledTask reloads local data when the
		/// current state differs.
		/// </summary>
		private bool facebookLoginStatus_;
		private BingoLocalMissionData localMissionData_ = new BingoLocalMissionData();
		/// <summary>
		/// Keys are page indices 0..n-1 in BingoData.Values enumeration order, matching the paging
		/// controller's PageIndex.
		/// </summary>
		private Dictionary<int, BingoSheetContent> bingoSheetContents_ = new Dictionary<int, BingoSheetContent>();
		public BingoWindow() {
		}
		protected void Awake() {
			// Kept hidden until BingoStateUpdate shows it after a reward.
			this.bingoCompleteWindow_.gameObject.SetActive(false);
		}
		protected override void Initialize() {
			this.CreateSheet();
			PagingScrollViewController pagingController = this.scrollRect_.gameObject.GetComponent<PagingScrollViewController>();
			// OnPageChanged indexes bingoSheetContents_, so the sheets are created before this
			// listener is added.
			pagingController.AddListener(this.OnPageChanged);
			this.localMissionData_.Load();
			this.facebookLoginStatus_ = Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin();
		}
		private void CreateSheet() {
			int pageIndex = 0;
			foreach (BingoMaster.Response.Bingo bingo in MasterDataManager.Instance.BingoData.Values) {
				// Every bingo type must be 3x3 or 5x5. Otherwise CreateSheetObject returns null
				// and the next line throws.
				GameObject sheetObject = this.CreateSheetObject(bingo.GetType_());
				sheetObject.transform.SetParent(this.sheetRoot_, false);
				sheetObject.name = bingo.GetName_();
				BingoSheetContent sheet = sheetObject.GetComponent<BingoSheetContent>();
				sheet.Setup(bingo, this.Close, this.OnPushCell);
				this.bingoSheetContents_.Add(pageIndex, sheet);
				pageIndex++;
			}
		}
		private GameObject CreateSheetObject(int type) {
			if (type == BingoMaster.Response.TYPE_MATRIX5x5) {
				return UnityEngine.Object.Instantiate<GameObject>(this.sheetMatrix5Prefab_);
			}
			if (type == BingoMaster.Response.TYPE_MATRIX3x3) {
				return UnityEngine.Object.Instantiate<GameObject>(this.sheetMatrix3Prefab_);
			}
			return null;
		}
		protected override void ShowCalledTask() {
			if (this.facebookLoginStatus_ != Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin()) {
				this.localMissionData_.Load();
				this.facebookLoginStatus_ = Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin();
			}
			// Cells first show the saved local state. The server's newer cell state is applied
			// later in MissionStatusUpdate, after the show tween.
			this.SetActiveSheet();
			this.SetMissionStatusForLocal();
			this.SetBingoLineStatus();
			this.bingoIcon_.BadgeDisable();
		}
		private void SetMissionStatusForLocal() {
			foreach (BingoSheetContent sheet in this.bingoSheetContents_.Values) {
				List<int> missionData = this.localMissionData_.GetMissionData(sheet.ID);
				if (missionData != null) {
					sheet.UpdateCellStatus(missionData);
				}
			}
		}
		private void SetBingoLineStatus() {
			foreach (BingoSheetContent sheet in this.bingoSheetContents_.Values) {
				APICommon.BingoData bingoData = ConnectionData.Instance.BingoChallengeData(sheet.ID);
				if (bingoData != null) {
					sheet.UpdateLineStatus(bingoData);
				}
			}
		}
		private void SetActiveSheet() {
			int pageIndex = 0;
			this.PassSelectedSheetContent(delegate(int key, BingoSheetContent sheetContent) {
				// pageIndex stays 0 if no sheet matches the selected id.
				pageIndex = key;
			});
			PagingScrollViewController pagingController = this.scrollRect_.gameObject.GetComponent<PagingScrollViewController>();
			pagingController.PageSet(pageIndex);
		}
		protected override void ShowTransformTweenExit() {
			// Close disabled the scroll rect, so it is re-enabled for each showing.
			this.scrollRect_.enabled = true;
			this.StartCoroutine(this.MissionStatusUpdate());
		}
		private IEnumerator MissionStatusUpdate() {
			GameObject eventSystem = GameObject.FindGameObjectWithTag("EventSystem");
			// Deactivating the tagged EventSystem object blocks UI input while cells animate.
			eventSystem.SetActive(false);
			if (this.IsNewClearMission()) {
				this.UpdateMissionClear();
				BingoSheetContent activeBingoSheet = null;
				this.PassSelectedSheetContent(delegate(int page, BingoSheetContent content) {
					activeBingoSheet = content;
				});
				// activeBingoSheet is non-null here, because IsNewClearMission returns true only
				// after a selected sheet matched.
				while (!activeBingoSheet.IsAnimationEnd()) {
					yield return null;
				}
				// Only the in-memory data changed in UpdateMissionClear. This writes it to the
				// file, and only after the animation has finished.
				this.localMissionData_.Save();
			}
			eventSystem.SetActive(true);
			if (this.IsNewBingoLine()) {
				BingoReward.Request bingoRewardRequest = new BingoReward.Request();
				// Each reward request carries a fresh GUID as its token.
				bingoRewardRequest.SetRequestToken_(Guid.NewGuid().ToString());
				Utility.SingletonMonobehaviour<NetAPI>.Instance.RunBingoReward(bingoRewardRequest, delegate(BingoReward.Response response) {
					this.StartCoroutine(this.BingoStateUpdate(response, eventSystem));
					ConnectionData.Instance.SetBingoReward(response);
					// The back key is enabled in both branches, but in the reward branch only once
					// the response arrives.
					this.BackKeyEnable(true);
				}, null);
			} else {
				this.BackKeyEnable(true);
			}
		}
		private IEnumerator BingoStateUpdate(BingoReward.Response response, GameObject eventSystem) {
			// Input is blocked again until the line animation ends and the complete window has
			// been shown.
			eventSystem.SetActive(false);
			BingoSheetContent activeBingoSheet = null;
			this.PassSelectedSheetContent(delegate(int key, BingoSheetContent sheetContent) {
				activeBingoSheet = sheetContent;
			});
			activeBingoSheet.UpdateLineStatus(response.GetReward_());
			while (!activeBingoSheet.IsAnimationEnd()) {
				yield return null;
			}
			this.bingoCompleteWindow_.Setup(response);
			this.bingoCompleteWindow_.Show(null, null);
			eventSystem.SetActive(true);
		}
		public bool IsNewClearMission() {
			bool newClearMission = false;
			this.PassSelectedSheetContent(delegate(int pageIndex, BingoSheetContent sheetContent) {
				// Stays false when no sheet matches the selected id.
				newClearMission = sheetContent.IsNewClearMission(this.localMissionData_);
			});
			return newClearMission;
		}
		public void UpdateMissionClear() {
			this.PassSelectedSheetContent(delegate(int page, BingoSheetContent sheetContent) {
				APICommon.BingoData bingoData = ConnectionData.Instance.BingoChallengeData(sheetContent.ID);
				if (bingoData != null) {
					sheetContent.UpdateCellStatus(bingoData);
					// Both the sheet view and the local copy take the server's cell list. The
					// local copy is not written to disk here.
					this.localMissionData_.UpdateMissionData(sheetContent.ID, bingoData.GetMission_());
				}
			});
		}
		public bool IsNewBingoLine() {
			bool newBingoLine = false;
			this.PassSelectedSheetContent(delegate(int pageIndex, BingoSheetContent sheetContent) {
				newBingoLine = sheetContent.IsNewBingoLines();
			});
			return newBingoLine;
		}
		public override void Close() {
			this.scrollRect_.enabled = false;
			base.Close();
		}
		public void OnPageChanged(int pageIndex, PagingScrollViewController.Status status) {
			// The select button is disabled when the page shown is already the selected sheet.
			int selectedSheetID = ConnectionData.Instance.SelectedSheetID;
			if (selectedSheetID == this.bingoSheetContents_[pageIndex].ID) {
				this.sheetSelectButton_.interactable = false;
			} else {
				this.sheetSelectButton_.interactable = true;
			}
			// The cursor is hidden, the mission text cleared and the cursor reparented to the new
			// page, so it never stays on a page that is off screen.
			this.cursol_.SetActive(false);
			this.bingoSheetContents_[pageIndex].SetMissionText(string.Empty);
			this.cursol_.transform.SetParent(this.bingoSheetContents_[pageIndex].transform, false);
			this.UpdateAllow(status);
		}
		public void OnPushSheetChallenge() {
			Sound.SoundManager.Instance.Play(Sound.SoundType.ACTIVE_SHEET_CHANGE);
			BingoSelect.Request request = new BingoSelect.Request();
			PagingScrollViewController pagingController = this.scrollRect_.gameObject.GetComponent<PagingScrollViewController>();
			// Sends the current page's sheet id. The response updates the selected sheet, then the
			// window scrolls to it and reruns the clear and line checks against it.
			request.SetBingoId_(this.bingoSheetContents_[pagingController.PageIndex].ID);
			Utility.SingletonMonobehaviour<NetAPI>.Instance.RunBingoSelect(request, delegate(BingoSelect.Response response) {
				ConnectionData.Instance.SetBingoSelect(response);
				this.SetActiveSheet();
				this.StartCoroutine(this.MissionStatusUpdate());
			});
		}
		public void OnPushCell(Vector3 position) {
			Sound.SoundManager.Instance.Play(Sound.SoundType.MISSION);
			this.cursol_.SetActive(true);
			this.cursol_.transform.position = position;
		}
		/// <summary>
		/// Linear search by sheet id. The callback runs at most once, for the first match, and not
		/// at all if nothing matches.
		/// </summary>
		private void PassSelectedSheetContent(Action<int, BingoSheetContent> callback) {
			int selectedSheetID = ConnectionData.Instance.SelectedSheetID;
			foreach (KeyValuePair<int, BingoSheetContent> page in this.bingoSheetContents_) {
				if (page.Value.ID == selectedSheetID) {
					callback(page.Key, page.Value);
					break;
				}
			}
		}
		public void OnPushAllowLeft() {
			Sound.SoundManager.Instance.Play(Sound.SoundType.SHEET_CHANGE_ARRAW);
			PagingScrollViewController pagingController = this.scrollRect_.gameObject.GetComponent<PagingScrollViewController>();
			int pageIndex = pagingController.PageIndex;
			pagingController.PageSet(pageIndex - 1);
		}
		public void OnPushAllowRight() {
			Sound.SoundManager.Instance.Play(Sound.SoundType.SHEET_CHANGE_ARRAW);
			PagingScrollViewController pagingController = this.scrollRect_.gameObject.GetComponent<PagingScrollViewController>();
			int pageIndex = pagingController.PageIndex;
			pagingController.PageSet(pageIndex + 1);
		}
		private void UpdateAllow(PagingScrollViewController.Status status) {
			// Left hides the left arrow, Right hides the right arrow, and Medium shows both. Any
			// other status leaves them as they are.
			switch (status) {
			case PagingScrollViewController.Status.Left:
				this.allowLeft_.SetActive(false);
				this.allowRight_.SetActive(true);
				break;
			case PagingScrollViewController.Status.Medium:
				this.allowLeft_.SetActive(true);
				this.allowRight_.SetActive(true);
				break;
			case PagingScrollViewController.Status.Right:
				this.allowLeft_.SetActive(true);
				this.allowRight_.SetActive(false);
				break;
			}
		}
	}
}

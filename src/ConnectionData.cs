/*
 * Caches the player's state from server responses behind one lazily created shared instance:
 * stages, gold, items, messages, notices, friend progress, bingo sheets, the gate at the deepest
 * stage and the life snapshot. Most Set methods copy the parts of one response into fields and
 * then call UpdateServerTime, which stores the server timestamp together with
 * Time.realtimeSinceStartup. CurrentServerTime and GetLifeStatus add the real time elapsed since
 * then, so time-based checks do not need a new request. InitUserStageInfo, AddNextStageData and
 * AddStageData keep deepestStageID_, the saved local deepest ID and the gate flag in step with the
 * master stage data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ConnectionData
{
	/// <summary>
	/// The struct is held by value in gateInfo_, and every method writes gateInfo_'s own fields, so
	/// the changes stay in the stored state.
	/// </summary>
	[Serializable]
	public struct GateInfoDesc
	{
		//コラボレーターの配列
		public List<long> collaborators_;
		//解除されるまでの時間
		public long unlockTime_;
		//ゲートがあるかどうか
		public bool gateCheck_;
		//協力者から開けられたかどうか
		public bool open_;
		//ログイン直後の演出用
		public bool loginGateOpenEffect_;
		//課金でロックを解除したかどうか
		public bool buy_;

		//情報をクリアする
		public void Initialize() {
			unlockTime_ = 0;
			gateCheck_ = false;
			loginGateOpenEffect_ = false;
			// With no collaborator list, IsGateOpenConditions returns false until SetGateInfo
			// supplies one.
			collaborators_ = null;
			open_ = false;
			buy_ = false;
		}
	}

	/// <summary>
	/// サーバー時間を保存
	/// </summary>
	private long serverTime_;
	/// <summary>
	/// サーバーのレスポンスを受け取った時の時間を保存
	/// </summary>
	private float receveResponseTime_;

	/// <summary>
	/// Holds the last life snapshot from a response; each Initialize call replaces it.
	/// </summary>
	private LifeCalculate lifeCalculate_ = new LifeCalculate();
	//各ステージごとのデータ
	private Dictionary<int, APICommon.Stage> stages_ = new Dictionary<int, APICommon.Stage>();
	//保持している中で一番深いステージのID
	private int deepestStageID_;
	//ゴールドの保有数
	private int gold_;
	//今月に課金した額
	private int chargeMoneyThisMonth_;
	//メッセージのリスト
	private List<MessageData> messageList_ = new List<MessageData>();
	//お知らせリスト
	private List<InformationData> infoList_ = new List<InformationData>();
	//各ユーザーFacebookIDと進捗の情報
	private Dictionary<long, int> friendStageProgress_ = new Dictionary<long, int>();
	//プレイヤーの持っているアイテムとその個数
	private Dictionary<int, int> itemCount_ = new Dictionary<int, int>();
	//プレイヤーの誕生日
	private string birth_ = string.Empty;
	/// <summary>
	/// Tracks the gate at the deepest stage; gateCheck_ is set when AddStageData or
	/// InitUserStageInfo finds that stage's master type is a gate.
	/// </summary>
	private GateInfoDesc gateInfo_;
	//タグの文字列
	private string nativeTagName_;
	//ステージセッション
	private string stageSession_;
	//広告情報
	private APICommon.Ad ad_;
	//ビンゴのデータ
	private Dictionary<int, APICommon.BingoData> bingoData_ = new Dictionary<int, APICommon.BingoData>();
	//ログインの時の選択シート
	private int selectedSheetID_;
	//ステージのスコアデータ
	private List<StageScore.Response.Friend> frinedScore_;

	//保持しているメッセージの数
	private int messageCount_;
	//保持しているお知らせ情報
	private int infoCount_;

	/// <summary>
	/// Created on first access to Instance; Initialize empties its data in place and keeps the same
	/// object.
	/// </summary>
	private static ConnectionData instance_;
	public static ConnectionData Instance {
		get {
			if(instance_ == null) {
				instance_ = new ConnectionData();
			}
			return instance_;
		}
	}

	public ConnectionData() {
		gateInfo_ = new GateInfoDesc();
		gateInfo_.Initialize();
	}
	/// <summary>
	/// True only while stages_ holds exactly one entry.
	/// </summary>
	public bool IsTutorial {
		get {
			return Stages.Count == 1;
		}
	}
	public long GateUnlockTime {
		get { return gateInfo_.unlockTime_; }
	}
	//初期化する
	public void Initialize() {
		serverTime_ = 0;
		receveResponseTime_ = 0;

		// With no life, CalculateLife returns its cached LifeData until a response supplies one.
		lifeCalculate_.Initialize(null);

		stages_.Clear();
		deepestStageID_ = 0;
		gold_ = 0;
		chargeMoneyThisMonth_ = 0;
		messageList_.Clear();
		infoList_.Clear();
		friendStageProgress_.Clear();
		itemCount_.Clear();
		birth_ = string.Empty;
		gateInfo_.Initialize();
		stageSession_ = string.Empty;
		bingoData_.Clear();
		selectedSheetID_ = 0;
		// Leaves FriendsScore as an empty list; before the first Initialize, SetStageScore or
		// ResetStageScore call it is still null.
		ResetStageScore();
		nativeTagName_ = string.Empty;
	}
	public int DeepestStageID {
		get {
			return deepestStageID_;
		}
	}
	public Dictionary<int, APICommon.Stage> Stages {
		get {
			return stages_;
		}
	}
	public int GoldCount {
		get {
			return gold_;
		}
	}
	public int ChargeMoneyThisMonth {
		get {
			return chargeMoneyThisMonth_;
		}
	}
	public List<MessageData> MessageList {
		get {
			return messageList_;
		}
	}
	public List<InformationData> InfoList {
		get {
			return infoList_;
		}
	}

	public bool IsBirthRegisted {
		get {
			return !string.IsNullOrEmpty(birth_);
		}
	}
	public string StageSession {
		get {
			return stageSession_;
		}
	}
	public string NativeTagName {
		get {
			return nativeTagName_;
		}
	}
	public int SelectedSheetID {
		get {
			return selectedSheetID_;
		}
	}
	public List<StageScore.Response.Friend> FriendsScore {
		get {
			return frinedScore_;
		}
	}
	/// <summary>
	/// ad_ is set only by SetStageStart and SetStageContinue, so these three reflect the last of
	/// those responses.
	/// </summary>
	public bool IsUseAdvertisment {
		get {
			return ad_.GetCount_() > 0;
		}
	}
	public int AdvertismentCount {
		get {
			return ad_.GetCount_();
		}
	}
	public int AdvertisMentType{
		get {
			return ad_.GetNo_();
		}
	}

	/*
	 * 現在のサーバー時間を取得
	 */
	private long CurrentServerTime() {
		// Whole seconds since the last response are added to the stored server time: server time
		// 1000, response at realtime 50.0 and now 53.7 give 1003.
		long elaspedTime = (long)(Time.realtimeSinceStartup - receveResponseTime_);
		return serverTime_ + elaspedTime;
	}
	//各ユーザーのステージ進捗
	public int FrinedStageProgress(long friendFacebookID) {
		//ここで落ちることがあるので注意
		return friendStageProgress_[friendFacebookID];
	}
	//ForでCallbackが呼ばれる
	public void FrinedStageProgress(Action<long, int> callback) {
		// The callback must not change friendStageProgress_, for example through
		// SetFriendStageProgress, or the dictionary enumerator throws.
		foreach (KeyValuePair<long, int> pair in friendStageProgress_) {
			callback(pair.Key, pair.Value);
		}
	}
	//現在のライフの情報を取得
	public LifeData GetLifeStatus() {
		// The stored server time and the elapsed real seconds are passed separately; LifeCalculate
		// subtracts both from the recovery time.
		return lifeCalculate_.CalculateLife(serverTime_, Time.realtimeSinceStartup - receveResponseTime_);
	}
	//誕生日の情報を取得
	public string[] GetBirthInfo() {
		// An empty birth_ yields an array holding one empty string.
		return birth_.Split('-');
	}
	//ゲートが開いているかどうか
	public bool IsGateOpen() {
		//ゲートがあるかどうかと、ゲートが開いてもいい状態かどうか
		return gateInfo_.gateCheck_ && IsGateOpenConditions();
	}
	//ログイン直後の演出の情報
	public bool LoginGateOpenEffect {
		get {
			return gateInfo_.loginGateOpenEffect_;
		}
		set {
			// Writes straight into the stored struct's field.
			gateInfo_.loginGateOpenEffect_ = value;
		}
	}
	private bool IsGateOpenConditions() {
		//コラボレーターがゲートの情報をもっていない
		if(gateInfo_.collaborators_ == null) {
			return false;
		}
		//協力者からロックを解除してもらったか、現在のサーバ時間から考えてロックが解除されていた場合=trueを返す
		if(CollaboratorsCondition() || CurrentServerTime() > gateInfo_.unlockTime_) {
			return true;
		}
		return false;
	}
	//ゲートが開くまでの時間
	public int GateOpenTime() {
		// An unlock time of 0, set after a purchase or a message read, means no wait. Otherwise
		// the result goes negative once the time has passed: unlock 1100 at server time 1130 gives
		// -30.
		if(gateInfo_.unlockTime_ > 0) {
			int time = (int)(gateInfo_.unlockTime_ - CurrentServerTime());
			return time;
		}
		return 0;
	}
	//協力者によるロック解除か、購入によるロック解除の状態か
	private bool CollaboratorsCondition() {
		// SetGateInfo clears both flags; SetGateOpenBuy and SetMessageRead set them.
		return gateInfo_.open_ || gateInfo_.buy_;
	}
	//アイテムの個数を引き出す
	public int ItemCount(int itemID) {
		// Both a missing key and a count of zero or less give 0, so the dictionary indexer is
		// never reached with an absent ID.
		if(!HaveItem(itemID)) {
			return 0;
		}
		return itemCount_[itemID];
	}
	//アイテムを持っているかどうか調べる
	public bool HaveItem(int itemID) {
		if(!itemCount_.ContainsKey(itemID)) {
			return false;
		}
		return itemCount_[itemID] > 0;
	}

	//ロックをはずしてくれた人のアイコン
	public void PassCollaboratorIcon(Action<Texture2D> callback) {
		// For each collaborator ID this looks up the friend's data and registers a picture
		// callback that removes itself after firing, so it runs once per downloaded picture.
		if(gateInfo_.collaborators_ != null) {
			//協力者の数だけ呼び出す
			foreach(long id in gateInfo_.collaborators_) {
				Utility.SingletonMonobehaviour<FacebookController>.Instance.FindFriendData(id, (friendData) => {
					// The delegate is declared before it is assigned so that the lambda can refer
					// to itself when it unregisters.
					FacebookController.UserData.DownloadPictureCallback downloadPictureCallback = null;
					downloadPictureCallback = (userData, texture) => {
						callback(texture);
						friendData.RemoveDownloadPictureDelegate(downloadPictureCallback);
					};
					friendData.DownloadPicture(downloadPictureCallback);
				});
			}
		}
	}

	/*
	 * サーバーからのレスポンスを処理、保存するメソッド群
	 * サーバの情報などに変更があれば呼び出される
	 */

	//ユーザーログインさせる処理
	public void SetLoginResponse(Login.Response response) {
		// The stage map is rebuilt from scratch, and deepestStageID_ starts at 0 so
		// InitUserStageInfo's search for the highest ID begins fresh.
		deepestStageID_ = 0;
		stages_.Clear();

		InitUserStageInfo(response.GetStage_());

		lifeCalculate_.Initialize(response.GetLife_());

		// Items in the response overwrite their counts; items it does not list keep their old
		// counts.
		foreach(Login.Response.Item item in response.GetItem_()) {
			itemCount_[item.GetId_()] = item.GetCount_();
		}
		birth_ = response.GetBirth_();
		nativeTagName_ = response.GetTagName_();
		// Any nonzero value in the response turns the flag on.
		Utility.PlayerPrefsWrapper.SmartBeat = response.GetSmartBeat_() != 0;
		UpdateServerTime(response.GetServerTime_());
	}
	//ユーザーの友達のステージ情報
	public void SetFriendStageProgress(FriendStage.Response response) {
		foreach(FriendStage.Response.Friend friend in response.GetFriend_()) {
			int stageID = friend.GetStageId_();
			//もしプレイしているステージがない時はラストステージにしておく
			if(!MasterDataManager.Instance.StageData.ContainsKey(stageID)) {
				stageID = MasterDataManager.Instance.StageData.Last().Key;
			}
			// A Facebook ID already stored, as when this is called again without Initialize in
			// between, takes the stage of this answer.
			friendStageProgress_[friend.GetFacebookId_()] = stageID;
		}
		UpdateServerTime(response.GetServerTime_());
	}
	//ユーザーの所持金
	public void SetUserGoldResponse(Gold.Response response) {
		gold_ = response.GetGold_();
		chargeMoneyThisMonth_ = response.GetChargeMoneyThisMonth_();
		UpdateServerTime(response.GetServerTime_());
	}
	//ユーザーのメッセージ一覧
	public void SetMessageList(MessageList.Response response) {
		// The list is replaced as a whole and then sorted by time_ in ascending order, so the
		// earliest message comes first.
		messageList_.Clear();
		foreach(MessageList.Response.Message message in response.GetMessage_()) {
			messageList_.Add(
				new MessageData(message.GetId_(),
				message.GetFrom_(),
				message.GetText_(),
				message.GetType_(),
				message.GetItem_(),
				message.GetTime_(),
				message.GetExpire_()
			));
		}

		messageList_.Sort((a, b) => {
			return a.time_.CompareTo(b.time_);
		});

		UpdateServerTime(response.GetServerTime_());

		// Runs after the rebuild. For messages with a sender, it counts only when FindFriendData
		// calls back with friend data.
		UpdateMessageCount();
	}
	//メッセージを読んだという通知を送る結果
	public void SetMessageRead(MessageRead.Response response) {
		//ライフの状態を更新
		if(response.GetLife_() != null) {
			// A response without life data keeps the current snapshot.
			lifeCalculate_.Initialize(response.GetLife_());
		}
		//ステージ進行
		if(response.GetStage_() == deepestStageID_ + 1) {
			//ゲートのステージならば
			//ゲートを解除したように見せかける
			gateInfo_.unlockTime_ = 0;
			// With the zero unlock time, this makes CollaboratorsCondition true when the response
			// names the stage after the deepest one. For example, deepest 20 and response stage 21
			// count; the gate still needs a collaborator list to read as open.
			gateInfo_.open_ = true;
		}
		//アイテムの進行
		if(response.GetItem_() != null) {
			int itemID = response.GetItem_().GetId_();
			// Adds to a positive count, or sets the count if the item is absent or at zero.
			AddItem(itemID, response.GetItem_().GetCount_());
		}

		UpdateServerTime(response.GetServerTime_());
	}
	//お知らせのリスト
	public void SetInfoList(InfoList.Response response) {
		infoList_.Clear();
		foreach(InfoList.Response.Information info in response.GetInformation_()) {
			infoList_.Add(new InformationData(
				info.GetId_(),
				info.GetCategoryId_(),
				info.GetCategoryName_(),
				info.GetTitle_(),
				info.GetStart_(),
				info.GetEnd_()
			));
		}

		// Sorted by start time, oldest first, before UpdateInfoCount counts the unread visible
		// entries.
		infoList_.Sort((a, b) => {
			return a.start_.CompareTo(b.start_);
		});

		UpdateServerTime(response.GetServerTime_());

		UpdateInfoCount();
	}
	//ゲートを課金で解除してもらう
	public void SetGateOpenBuy(GateOpen.Response response) {
		// Together with the zero unlock time, this satisfies the time and purchase conditions.
		// IsGateOpen still needs gateCheck_ and a collaborator list from SetGateInfo.
		gateInfo_.buy_ = true;
		//ゲートの解除が0秒になる
		gateInfo_.unlockTime_ = 0;
		UpdateServerTime(response.GetServerTime_());
	}
	//ゲートの情報
	public void SetGateInfo(GateInfo.Response response) {
		gateInfo_.unlockTime_ = response.GetUnlock_();
		gateInfo_.collaborators_ = response.GetFacebookId_();
		// Clearing both flags keeps an earlier unlock from carrying over to newly received gate
		// info.
		gateInfo_.open_ = false;
		gateInfo_.buy_ = false;
		UpdateServerTime(response.GetServerTime_());
	}
	//ステージ開始通知の結果
	public void SetStageStart(StageStart.Response response) {
		ad_ = response.GetAd_();
		//ステージセッションをセットする
		stageSession_ = response.GetSession_();

		lifeCalculate_.Initialize(response.GetLife_());
		UpdateServerTime(response.GetServerTime_());
	}
	//ステージハイスコア
	public void SetStageScore(StageScore.Response response) {
		// Stores the response's list itself, replacing whatever ResetStageScore left.
		frinedScore_ = response.GetFriend_();
		UpdateServerTime(response.GetServerTime_());
	}
	public void ResetStageScore() {
		frinedScore_ = new List<StageScore.Response.Friend>();
	}
	//ステージ終了通知の結果
	public void SetStageEnd(StageEnd.Response response, int clearStageID, int score, int grade, GlobalValue globalValue) {
		// Throws KeyNotFoundException if clearStageID is not in stages_.
		APICommon.Stage stage = stages_[clearStageID];
		stage.SetScore_(score);
		stage.SetGrade_(grade);

		//クリアしたステージが限界ステージだったら
		if(clearStageID == deepestStageID_) {
			// Only clearing the deepest stage unlocks the next one; clearing an earlier stage
			// turns CharacterAnimation off.
			AddNextStageData();
		} else {
			//グローバルバリューに気持ち表現を保存
			GlobalValue.Instance.CharacterAnimation = false;
		}

		lifeCalculate_.Initialize(response.GetLife_());
		UpdateServerTime(response.GetServerTime_());
	}
	//ライフの購入処理
	public void SetLifeBuy(LifeBuy.Response response) {
		lifeCalculate_.Initialize(response.GetLife_());
		UpdateServerTime(response.GetServerTime_());
	}
	//ライフの受け渡し
	public void SetLifeSend(LifeSend.Response response) {
		// Only the server time is refreshed; the life snapshot stays as it was.
		UpdateServerTime(response.GetServerTime_());
	}
	//アイテムの使用した結果
	public void SetItemUse(ItemUse.Response response) {
		// The server's count replaces the local count rather than being subtracted from it.
		itemCount_[response.GetItem_().GetId_()] = response.GetItem_().GetCount_();
		UpdateServerTime(response.GetServerTime_());
	}
	//アイテムの購入結果
	public void SetItemBuy(ItemBuy.Response response) {
		int itemID = response.GetItem_().GetId_();
		itemCount_[itemID] = response.GetItem_().GetCount_();
		UpdateServerTime(response.GetServerTime_());
	}
	//ユーザーの誕生日登録結果
	public void SetBirth(Birth.Response response, string birth) {
		// The stored text comes from the caller's argument, not from the response; GetBirthInfo
		// later splits it on '-'.
		birth_ = birth;
		UpdateServerTime(response.GetServerTime_());
	}
	//ビンゴシートの受取結果
	public void SetBingoList(BingoList.Response response) {
		UpdateBingoData(response.GetBingo_());
		selectedSheetID_ = response.GetSelectId_();
		UpdateServerTime(response.GetServerTime_());
	}
	//ビンゴシートの選択結果
	public void SetBingoSelect(BingoSelect.Response response) {
		UpdateBingoData(response.GetBingo_());
		selectedSheetID_ = response.GetSelectId_();
		UpdateServerTime(response.GetServerTime_());
	}
	//ビンゴシートの報酬受取結果
	public void SetBingoReward(BingoReward.Response response) {
		//全ての報酬情報
		foreach(BingoReward.Response.Reward reward in response.GetReward_()) {
			//報酬カテゴリがコイン
			if(reward.GetType_() == (int)BingoReward.Response.Reward.Type.COIN) {
				// Coin rewards are added to the local gold; this method does not refresh the
				// server time.
				gold_ += reward.GetVal_();
			}
			//報酬カテゴリがアイテム
			else if(reward.GetType_() == (int)BingoReward.Response.Reward.Type.ITEM) {
				AddItem(reward.GetId_(), reward.GetVal_());
			}
			//報酬カテゴリがライフ
			else if(reward.GetType_() == (int)BingoReward.Response.Reward.Type.LIFE) {
			}
		}
	}
	//ステージコンティニューの結果
	public void SetStageContinue(StageContinue.Response response) {
		// Only the ad data changes, and the server time is not refreshed.
		ad_ = response.GetAd_();
	}
	//チュートリアルのステージが選択されたらチュートリアル分の情報を入れる
	public void TutorialClear() {
		//チュートリアルのステージのミッションスコアを取得
		InGame.Data.Stage data = MasterDataManager.Instance.InGameStageData[1];
		//ユーザーのステージのデータを取得
		APICommon.Stage stageData = stages_[1];
		//一番高い星３のスコアをチュートリアルのステージのスコアとしておく
		stageData.SetScore_(data.GetSetting_().GetRank3_());
		//スターをⅢでクリアしておく
		stageData.SetGrade_(3);
		//限界のステージデータをチュートリアルの次のステージにする
		AddStageData(2);
	}
	//次のステージに進行させる処理
	public void AddNextStageData() {
		//限界のステージを1つ進める
		int nextStageID = deepestStageID_ + 1;
		// The next ID is saved locally before the master data is checked, so it is stored even
		// when no such stage exists. InitUserStageInfo compares against it at the next login.
		Utility.PlayerPrefsWrapper.DeepestStageID = nextStageID;
		//次のステージがあれば
		if(MasterDataManager.Instance.StageData.ContainsKey(nextStageID)) {
			AddStageData(nextStageID);
		} else {
			// With no next stage in master data, no gate can be pending.
			gateInfo_.gateCheck_ = false;
		}
	}
	//新たに進めたステージのデータを保持
	private void AddStageData(int nextStageID) {
		deepestStageID_ = nextStageID;

		APICommon.Stage addStageData = new APICommon.Stage();
		addStageData.SetId_(nextStageID);
		// Dictionary.Add throws if the ID is already held, so calling this twice for one stage
		// fails.
		stages_.Add(nextStageID, addStageData);
		//グローバルバリューに気持ち表現を保存
		GlobalValue.Instance.CharacterAnimation = true;

		StageMaster.Response.Stage stageMaster = MasterDataManager.Instance.StageData[nextStageID];
		// The gate flag follows only the type of the stage just added.
		if(stageMaster.GetType_() == StageMaster.Response.Stage.STAGE_TYPE_GATE) {
			gateInfo_.gateCheck_ = true;
		} else {
			gateInfo_.gateCheck_ = false;
		}
	}
	//初期ユーザーデータの保存
	public void InitUserStageInfo(List<APICommon.Stage> userStageData) {
		//渡されたデータを回転させて
		foreach(APICommon.Stage stage in userStageData) {
			// Add throws on a duplicate ID, so stages_ must be empty first, as SetLoginResponse
			// ensures. deepestStageID_ ends as the highest ID.
			stages_.Add(stage.GetId_(), stage);
			//一番深いステージのidモ保存
			if(deepestStageID_ < stage.GetId_()) {
				deepestStageID_ = stage.GetId_();
			}
		}

		int localDeepestStageID = Utility.PlayerPrefsWrapper.DeepestStageID;
		int nextStageID = deepestStageID_ + 1;
		//現在のステージが次のステージであれば、ゲートを見せる
		//deepestStageID == 0はログインしてなかったら
		if(deepestStageID_ != 0 && deepestStageID_ == localDeepestStageID) {
			// The indexer throws if the saved ID is not in master stage data.
			StageMaster.Response.Stage data = MasterDataManager.Instance.StageData[localDeepestStageID];
			if(data.GetType_() == StageMaster.Response.Stage.STAGE_TYPE_GATE) {
				gateInfo_.gateCheck_ = true;
				gateInfo_.loginGateOpenEffect_ = true;
				return;
			}
			//ローカルで保存しているステージIDが違う時
		} else {
			Utility.PlayerPrefsWrapper.DeepestStageID = deepestStageID_ + 1;
		}

		// This is reached when the IDs differ, or when they match but the stage is not a gate.
		if(MasterDataManager.Instance.StageData.ContainsKey(nextStageID)) {
			AddStageData(nextStageID);
		}
	}

	//メッセージを削除するときに呼び出される
	public void RemoveMessage(MessageData messageData) {
		// The message counters are not recomputed here.
		messageList_.Remove(messageData);
	}
	//レスポンスを受け取った時の時間を取得する
	//これによりサーバータイムを
	private void UpdateServerTime(long serverTime) {
		//サーバから送られてきたtimestampを保存
		serverTime_ = serverTime;
		//現在時間を取得しておく
		receveResponseTime_ = Time.realtimeSinceStartup;
	}
	//表示するメッセージの数を保存しておく
	public void UpdateMessageCount() {
		// Counts the messages whose time window is open. Messages from a sender count only once
		// FindFriendData reports that friend, so the total can rise after this returns.
		messageCount_ = 0;
		foreach(MessageData data in messageList_) {
			if(data.IsShow()) {
				//送り主がいるかどうか JSONではnullにできないので0でnull判定する
				if(data.from_ != 0) {
					//Appにインストールしているかどうかを確認
					Utility.SingletonMonobehaviour<FacebookController>.Instance.FindFriendData(data.from_, (friendData) => {
						// Null friend data means the sender is not found, and the message is left
						// out of the count.
						if(friendData != null) {
							messageCount_++;
						}
					});
				} else {
					//送り主がいない
					messageCount_++;
				}
			}
		}
	}
	//表示するお知らせの数を取得
	public void UpdateInfoCount() {
		infoCount_ = 0;
		foreach(InformationData data in infoList_) {
			// A notice counts when it is in its time window and the local read data has not marked
			// its ID as read.
			if(data.IsShow() && !LocalData.LocalData.Instance.InformationReadData.IsRead(data.id_)) {
				infoCount_++;
			}
		}
	}
	//表示するメッセージの数
	public int GetMessageCount {
		get {
			return messageCount_;
		}
	}
	public int GetNotificationCount {
		get {
			// Adds the two counters as last computed; the message part may still be filling in
			// through FindFriendData callbacks.
			return messageCount_ + infoCount_;
		}
	}

	//ビンゴシートのデータを上書き
	private void UpdateBingoData(List<APICommon.BingoData> bingoData) {
		bingoData_.Clear();
		foreach(APICommon.BingoData data in bingoData) {
			// Add throws if the response repeats a bingo ID.
			bingoData_.Add(data.GetId_(), data);
		}
	}
	//ビンゴシートのミッションデータ
	public APICommon.BingoData BingoChallengeData(int bingoID) {
		// Unknown IDs return null, so callers must check the result.
		if(!bingoData_.ContainsKey(bingoID)) {
			//例外 Null返します
			return null;
		}
		return bingoData_[bingoID];
	}
	//プレイヤーにアイテムを持たせる処理
	private void AddItem(int itemID, int count) {
		// Holding 3 and receiving 2 gives 5; a missing or zero entry is simply set to the count.
		if(HaveItem(itemID)) {
			itemCount_[itemID] += count;
		} else {
			itemCount_[itemID] = count;
		}
	}

	public void GateInfoClear() {
		// Drops the collaborator list and every flag, so IsGateOpen is false until new gate info
		// and a gate stage arrive.
		gateInfo_.Initialize();
	}
}

/*
 * Offers the player a continue when they can no longer play, paid either by watching a video or
 * with gems, as chosen by ConnectionData.IsUseAdvertisment. Awake builds the completion dialog
 * from a prefab. Setup fills this window and the dialog for one stage and stores the result
 * callback. OnPushOK sends the stage-continue request; on success the gold balance is refetched,
 * the state becomes Buy and the completion dialog opens. Closing that dialog closes this window,
 * and CloseCalledTask then reports Buy or NotBuy to the caller.
 */
#pragma warning disable 0108

using UnityEngine.UI;

public class ContinueWindow : Home.WindowBase
{
	private const string JemContinueMessage = "もうシャボンを作れないよ！\nジェムを使って再開する？";
	private const string MovieContinueMessage = "もうシャボンを作れないよ！\n動画を見て再開する？";

	/// <summary>
	/// Called when the continue response has status 111. It is invoked without a null check, so it
	/// must be set through ShowGoldWindow before OK is pressed.
	/// </summary>
	private System.Action showGoldWindow_;
	private System.Action<BuyState> resultCallback_;
	private BuyState buyState_;
	private ContinueCompleteWindow completeWindow_;

	// プロパティ
	public System.Action ShowGoldWindow
	{
		set
		{
			showGoldWindow_ = value;
		}
	}

	// ContinueWindowからコールバックを呼び出すためにNoneは入れない
	public enum BuyState
	{
		NotBuy,
		Buy,
	}

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject completeWindowPrefab_;
	[UnityEngine.SerializeField]
	private UnityEngine.Transform windowRoot_;
	[UnityEngine.SerializeField]
	private Text headerText_;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject goldContinue_;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject moveContinue_;
	[UnityEngine.SerializeField]
	private Text textInfo_;
	[UnityEngine.SerializeField]
	private Text restCount_;
	[UnityEngine.SerializeField]
	private Text goldPrice_;
	[UnityEngine.SerializeField]
	private UnityEngine.UI.Image stageTypeIcon_;
	[UnityEngine.SerializeField]
	private UnityEngine.UI.Image buttonStageType_;
	[UnityEngine.SerializeField]
	private ScriptableObjectData.StageIconData stageIconData_;
	[SerializableDictionary]
	[UnityEngine.SerializeField]
	private Utility.SerializableDictionary.StringSpriteDictionary buttonImages_;
	[UnityEngine.SerializeField]
	private Text recoverty_;

	/// <summary>
	/// The completion dialog is created once and parked inactive under windowRoot_. Setup calls
	/// into it, so Awake must have run before Setup.
	/// </summary>
	public void Awake()
	{
		var instance = UnityEngine.GameObject.Instantiate(completeWindowPrefab_) as UnityEngine.GameObject;
		instance.transform.SetParent(windowRoot_, false);
		completeWindow_ = instance.GetComponent<ContinueCompleteWindow>();
		instance.SetActive(false);
	}

	public void Setup(int stageID, System.Action<BuyState> resultCallback)
	{
		resultCallback_ = resultCallback;

		completeWindow_.Setup(stageID);

		headerText_.text = MasterDataManager.Instance.StageData[stageID].GetName_();

		InGame.Data.Stage inGameData = MasterDataManager.Instance.InGameStageData[stageID];
		stageTypeIcon_.sprite = stageIconData_.GetStageSelectWindowIcon(inGameData.GetSetting_().GetClearRule_());
		// buttonImages_ is keyed by the end rule string, so every end rule a stage uses needs a
		// sprite entry under that key.
		buttonStageType_.sprite = buttonImages_[inGameData.GetSetting_().GetEndRule_()];

		if (inGameData.GetSetting_().GetEndRule_() == "count")
		{
			recoverty_.text = "+5";
		}
		else if (inGameData.GetSetting_().GetEndRule_() == "time")
		{
			recoverty_.text = "+15";
		}

		if (ConnectionData.Instance.IsUseAdvertisment)
		{
			moveContinue_.SetActive(true);
			goldContinue_.SetActive(false);

			textInfo_.text = MovieContinueMessage;
			restCount_.text = ConnectionData.Instance.AdvertismentCount.ToString();
		}
		else
		{
			moveContinue_.SetActive(false);
			goldContinue_.SetActive(true);
			textInfo_.text = JemContinueMessage;
			goldPrice_.text = Gold.BuyGoldDefine.CONTINUE_PRICE.ToString();
		}
	}

	protected override void ShowCalledTask()
	{
		// Resetting on every open means a window reopened after a purchase starts again from
		// NotBuy.
		buyState_ = BuyState.NotBuy;
	}

	protected override void CloseCalledTask()
	{
		// Reports through the callback given to Setup, so Setup must have run before the window
		// closes. The state is Buy only if UpdateUserGold's response arrived before the close.
		resultCallback_(buyState_);
	}

	public void OnPushOK()
	{
		// Each press builds a request for the current stage session with a fresh token. The ad
		// count is attached only when it is non-zero, so a gem continue sends no ad field.
		System.Action<int> continueProcess = (int adCount) =>
		{
			StageContinue.Request request = new StageContinue.Request();
			request.SetSession_(ConnectionData.Instance.StageSession);
			request.SetRequestToken_(System.Guid.NewGuid().ToString());

			// 広告操作数
			if (adCount != 0)
			{
				request.SetAd_(adCount);
			}

			beans.NetAPI.Instance.RunStageContinue(request, (StageContinue.Response response) =>
			{
				//　ジェムがたりない
				if (response.GetStatus_().GetCode_() == 111)
				{
					showGoldWindow_();
				}
				else
				{
					ConnectionData.Instance.SetStageContinue(response);
					// Gold is refetched after a successful continue, and the completion dialog
					// opens only once that second response arrives.
					UpdateUserGold();
				}

			});
		};

		// A continue by video sends the ad count the window shows, in place of the gem price.
		continueProcess(IsUseAdvertisment() ? ConnectionData.Instance.AdvertismentCount : 0);
	}

	private bool IsUseAdvertisment()
	{
		return ConnectionData.Instance.IsUseAdvertisment;
	}

	private bool IsUseUnityAds()
	{
		return IsUseAdvertisment() && ConnectionData.Instance.AdvertisMentType == 1;
	}

	private void UpdateUserGold()
	{
		beans.NetAPI.Instance.RunUserGold(new Gold.Request(), (Gold.Response response) =>
		{
			ConnectionData.Instance.SetUserGoldResponse(response);
			buyState_ = BuyState.Buy;

			// Closing the completion dialog also closes this window, which then passes Buy to
			// resultCallback_.
			completeWindow_.Show(closeWindow =>
			{
				Close();
			});
		});
	}
}

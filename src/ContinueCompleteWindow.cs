/*
 * Confirmation dialog shown after a continue goes through: Setup picks the message from the
 * stage's end rule ("time" or "count"), leaves the text as it was for any other rule, and OK
 * closes the dialog.
 */
#pragma warning disable 0108

using UnityEngine.UI;

public class ContinueCompleteWindow : Home.WindowBase
{
	private const string TIME_MESSAGE = "時間を15秒追加します";
	private const string COUNT_MESSAGE = "手数を5回追加します";

	[UnityEngine.SerializeField]
	private Text message_;

	public void Setup(int stageID)
	{
		var inGameStage = MasterDataManager.Instance.InGameStageData[stageID];
		string endRule = inGameStage.GetSetting_().GetEndRule_();
		if (endRule == "time")
		{
			message_.text = TIME_MESSAGE;
		}
		else if (endRule == "count")
		{
			message_.text = COUNT_MESSAGE;
		}
	}

	public void OnPushOK()
	{
		Close();
	}
}

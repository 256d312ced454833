/*
 * Stage detail window opened from the map. Setup fills the stage name, clear conditions and grade
 * icon, then shows either the high score passed in (grade 3 or more) or the score needed for the
 * next grade. Awake instantiates a ranking view inside the tweened panel; the back key respects
 * it, and it closes with this window. Play sends a stage-start request and then either opens the
 * life window or loads the in-game scene.
 */
namespace Home
{
	using UnityEngine;
	using UnityEngine.UI;
	using ScriptableObjectData;
	using beans;

	public class StageSelectWindow : WindowBase
	{
		[SerializeField]
		private Text levelNum_;
		[SerializeField]
		private Text evaluate_;
		[SerializeField]
		private Text stageConditions_;
		[SerializeField]
		private Text heightScore_;
		[SerializeField]
		private StageIcon.GradeIcon gradeIcon_;
		[SerializeField]
		private GameObject rankingPrefab_;
		[SerializeField]
		private RankingWindow rankingWindow_;
		[SerializeField]
		private Image stageTypeIcon_;
		[SerializeField]
		private StageIconData stageIconData_;
		[SerializeField]
		private UITween.TweenScale stageTypeIconTween_;

		private System.Action openLifeWindow_;

		public System.Action OpenLifeWindow
		{
			set
			{
				openLifeWindow_ = value;
			}
		}

		private int stageID_;

		public void Setup(int stageID, int score, int grade, int heightScore)
		{
			stageID_ = stageID;
			StageMaster.Response.Stage stageData = MasterDataManager.Instance.StageData[stageID];

			levelNum_.text = "ステージ" + stageData.GetName_();
			stageConditions_.text = stageData.GetClearConditions_();
			gradeIcon_.SetGrade(grade);

			// Grades 0 to 2 show the target for the next grade; at 3 or more the high score panel
			// shows instead. For example, grade 1 shows Rank2 from the in-game settings.
			if (grade >= 3)
			{
				heightScore_.transform.parent.gameObject.SetActive(true);
				heightScore_.text = heightScore.ToString();
				evaluate_.gameObject.SetActive(false);
			}
			else
			{
				evaluate_.gameObject.SetActive(true);
				evaluate_.text = GetEvaluateCondition(stageData, MasterDataManager.Instance.InGameStageData[stageID], grade);
				heightScore_.transform.parent.gameObject.SetActive(false);
			}

			InGame.Data.Stage inGameData = MasterDataManager.Instance.InGameStageData[stageID];
			stageTypeIcon_.sprite = stageIconData_.GetStageSelectWindowIcon(inGameData.GetSetting_().GetClearRule_());
		}

		protected void Awake()
		{
			// The serialized prefab reference is replaced by its instance, so later uses of
			// rankingPrefab_ refer to the live copy parented under the transform tween's object.
			rankingPrefab_ = Instantiate(rankingPrefab_);
			rankingPrefab_.transform.SetParent(transformTween_.gameObject.transform, false);
			rankingWindow_ = rankingPrefab_.GetComponent<RankingWindow>();
		}

		public void CreateRanking(int playerScore)
		{
			rankingWindow_.CreateRanking(playerScore);
		}

		protected override void Update()
		{
			// The window only honours the back key while the ranking allows it, so back does not
			// close the stage window under an open ranking view; the base keeps it off while the
			// window opens or closes.
			if (rankingWindow_.IsBacKeyEnable())
			{
				base.Update();
			}
		}

		protected override void ShowCalledTask()
		{
			// The stage type icon is set to zero scale on each open so that its scale tween
			// replays from nothing.
			stageTypeIconTween_.transform.localScale = Vector3.zero;
			stageTypeIconTween_.Play(false, null);
		}

		protected override void CloseCalledTask()
		{
			rankingPrefab_.GetComponent<RankingWindow>().Close();
		}

		public override void Close()
		{

			base.Close();
		}

		public void OnPushPlay()
		{
			Sound.SoundManager.Instance.Play(Sound.SoundType.PLAY_BUTTON);
			StageStart.Request request = new StageStart.Request();
			request.SetStageId_(stageID_);
			request.SetRequestToken_(System.Guid.NewGuid().ToString());

			NetAPI.Instance.RunStageStart(request, (StageStart.Response response) =>
			{
				// Status 103 closes this window and hands over to the callback set through
				// OpenLifeWindow. Any other status stores the start data and leaves for the
				// in-game scene.
				if (response.GetStatus_().GetCode_() == 103)
				{
					Close();
					openLifeWindow_();
				}
				else
				{
					// 通信処理が成功した場合にデータを更新しなければ
					ConnectionData.Instance.SetStageStart(response);
					// BGMをとめる
					Sound.SoundManager.Instance.Stop(Sound.SoundType.MAP_BGM);
					FacebookController.Instance.StopPictureDownload();
					Application.LoadLevel("InGameScene");
				}
			});
		}

		private static string[] EvaluateFormat = new string[]
		{
			"{0}",
			"{0}",
			"{0}"
		};

		private string GetEvaluateCondition(StageMaster.Response.Stage stageData, InGame.Data.Stage inGameData, int grade)
		{
			int evaluateType = stageData.GetEvaluateType_();
			// evaluateType indexes EvaluateFormat, so it must be 0, 1 or 2.
			string format = EvaluateFormat[evaluateType];
			switch (grade)
			{
				case 0:
					return string.Format(format, inGameData.GetSetting_().GetRank1_());

				case 1:
					return string.Format(format, inGameData.GetSetting_().GetRank2_());

				case 2:
					return string.Format(format, inGameData.GetSetting_().GetRank3_());
			}
			// Setup calls this for every grade below 3, so a negative grade ends up here with an
			// empty string.
			return string.Empty;
		}
	}
}

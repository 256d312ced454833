/*
 * Fills in and shows the stage-start banner. Show activates the object and hands the game-main
 * object on to the countdown child, so that child's calls reach InGameMain. It then writes the
 * stage name and clear conditions from MasterDataManager's stage data into the plate's texts.
 * SetClearRule separately picks the plate's type icon.
 */
namespace beans
{
	using UnityEngine;
	using UnityEngine.UI;

	public class InGameBeginTitle : MonoBehaviour {
		[SerializeField]
		private Sprite spIconArea;
		[SerializeField]
		private Sprite spIconCreate;
		[SerializeField]
		private Sprite spIconEnemy;

		private GameObject objGM;

		public void SetGameMain( GameObject o )
		{
			objGM = o;
		}

		public void Show( int stageid )
		{
			this.gameObject.SetActive(true);

			// SetGameMain should run before Show, since the countdown receives whatever objGM
			// holds at this moment.
			Transform objTransCountDown = this.gameObject.transform.FindChild("Tween/CountDown");
			if( objTransCountDown != null ){
				InGameCountDown countDown = objTransCountDown.gameObject.GetComponent<InGameCountDown>();
				countDown.SetGameMain( objGM );
			}

			string sttName = MasterDataManager.Instance.StageData[stageid].GetName_();
			string strText = MasterDataManager.Instance.StageData[stageid].GetClearConditions_();

			Text textString = this.gameObject.transform.FindChild("Tween/Plate/(Text)Goal").GetComponent<Text>();
			textString.text = strText;

			Text textStringStage = this.gameObject.transform.FindChild("Tween/Plate/(text)StageLevel").GetComponent<Text>();
			textStringStage.text = "ステージ" + sttName;
		}

		public void SetClearRule(InGameStageData.enumIgsdClearRule clearRule)
		{
			// The area icon is the default for any rule other than create or enemy.
			Sprite spIcon = spIconArea;
			if( clearRule == InGameStageData.enumIgsdClearRule.create ){
				spIcon = spIconCreate;
			}
			if( clearRule == InGameStageData.enumIgsdClearRule.enemy ){
				spIcon = spIconEnemy;
			}
			Image imgIcon = this.gameObject.transform.FindChild("Tween/Plate/StageTypeIcon").GetComponent<Image>();
			imgIcon.sprite = spIcon;
		}
	}
}

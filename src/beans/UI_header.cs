/*
 * Updates the in-game header: progress percent or enemy count with a fill bar, time or turns left,
 * score with a rank gauge, item counts and cool-down fills, the combo display, and rule icons.
 * Item buttons and gauge parts are found by fixed child paths in Awake, so they exist before any
 * setter runs. SetScoreGage must run before SetScore, because the gauge fill and rank markers
 * divide by and compare against the thresholds it stores. The buttons forward pause and item
 * presses to the InGameMain set by SetGameMain.
 */
using UnityEngine;
using UnityEngine.UI;

namespace beans
{
	public class UI_header : MonoBehaviour 
	{

		// anim
		[SerializeField]
		GameObject objFillCureent;
		[SerializeField]
		GameObject objTextParcent;

		[SerializeField]
		GameObject objTextTime;
		[SerializeField]
		GameObject objIconTime;
		[SerializeField]
		GameObject objIconArea;
		[SerializeField]
		GameObject objTextScore;
		GameObject objItem1;
		GameObject objItem2;
		GameObject objItem3;
		GameObject objGage;
		GameObject objGageR1;
		GameObject objGageR2;
		GameObject objGageR3;

		[SerializeField]
		GameObject objWindDir;
		[SerializeField]
		GameObject objChain;

		[SerializeField]
		Sprite spIconTime;
		[SerializeField]
		Sprite spIconCount;
		[SerializeField]
		Sprite spIconArea;
		[SerializeField]
		Sprite spIconCreate;
		[SerializeField]
		Sprite spIconEnemy;

		GameObject objGM;
		InGameMain gm;

		int sgType;
		float sgR1;
		float sgR2;
		float sgR3;



		void Awake()
		{
			objItem1 = gameObject.transform.FindChild ("ButtonGroupe/(Button)Item1").gameObject;
			objItem2 = gameObject.transform.FindChild ("ButtonGroupe/(Button)Item2").gameObject;
			objItem3 = gameObject.transform.FindChild ("ButtonGroupe/(Button)Item3").gameObject;

			objGage = gameObject.transform.FindChild ("achievement/Parent/foreground").gameObject;
			objGageR1 = gameObject.transform.FindChild ("achievement/Parent/Glade1").gameObject;
			objGageR2 = gameObject.transform.FindChild ("achievement/Parent/Glade2").gameObject;
			objGageR3 = gameObject.transform.FindChild ("achievement/Parent/Glade3").gameObject;

		}


		void Update() 
		{
		}

		public void SetGameMain(GameObject o)
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain> ();
		}


		//  割合をセット (0.0f ~ 1.0f)
		public void SetRate( float rate )
		{
			// Floors to a tenth of a percent rather than rounding. For example, rate 0.12345
			// becomes 123, then 12.3, shown as 12.3%.
			float deweltaRate = Mathf.Floor (rate * 1000);
			float drate2 = deweltaRate / 10.0f;
			if (objTextParcent) {
				string txt = string.Format("{0:0.0}%",drate2);
				objTextParcent.GetComponent<Text>().text = txt;
			}
			if (objFillCureent) {
				objFillCureent.GetComponent<Image>().fillAmount = rate;
			}
		}

		//　出現数をセット
		public void SetEnemyCount(int enemyCount, float rate) 
		{
			//　rateが1を超えないように
			if (rate > 1.0f) {
				rate = 1.0f;
			}
			if (objTextParcent) {
				// Shows the raw count rather than a percentage, in the same text that SetRate
				// writes.
				string txt = string.Empty + enemyCount;
				objTextParcent.GetComponent<Text>().text = txt;
			}
			if (objFillCureent) {
				objFillCureent.GetComponent<Image>().fillAmount = rate;
			}
		}

		// 残り時間をセット
		public void SetTime( float setTime ) 
		{
			if (objTextTime) {
				// Splits seconds into minutes and zero-padded seconds, dropping fractions. For
				// example, 125.7 shows as 2:05.
				int min = (int)(setTime / 60);
				int sec = (int)(setTime % 60);
				
				string txt = min + ":" + ( string.Format("{0:00}",sec) );
				objTextTime.GetComponent<Text>().text = txt;
			}
		}


		//　出現可能回数をセット
		public void SetCreateLimit(int createLimit)
		{
			if (objTextTime) {
				// Writes into the same text as SetTime.
				string txt = string.Empty + createLimit;
				objTextTime.GetComponent<Text>().text = txt;
			}

		}


		// スコアをセット
		public void SetScore(int score) 
		{
			// Caps both the displayed score and the gauge input at 9999990.
			if ( score > 9999990 ){
				score = 9999990;
			}


			if (objTextScore) {
				string txt = string.Empty + score;
				objTextScore.GetComponent<Text>().text = txt;
				// The gauge is updated only when the score text is assigned.
				setGageScore( score );
			}
		}


		// 現在の風向きをセット
		public void SetWind(Vector2 v )
		{
		}


		public void SetRule(InGameStageData.enumIgsdEndRule endRule, InGameStageData.enumIgsdClearRule clearRule)
		{
			// EndRuleアイコン設定
			if (objIconTime) {
				Sprite icon = spIconTime;

				// Any end rule other than count keeps the time icon.
				if (endRule == InGameStageData.enumIgsdEndRule.count) {
					icon = spIconCount;
				}

				Image image = objIconTime.GetComponent<Image>(); 

				image.sprite = icon;
			}

			// ClearRuleアイコン設定
			if (objIconArea) {
				Sprite icon = spIconArea;

				if ( clearRule == InGameStageData.enumIgsdClearRule.create ) {
					icon = spIconCreate;
				}
				if ( clearRule == InGameStageData.enumIgsdClearRule.enemy ) {
					icon = spIconEnemy;
				}

				Image image = objIconArea.GetComponent<Image>(); 

				image.sprite = icon;
			}

		}


		// アイテム所持数
		public void SetItemCount(int itemID, int count)
		{
			// The count display caps at 99. An itemID outside 1 to 3 falls back to the first item
			// button.
			if (count > 99) {
				count = 99;
			}

			GameObject objItem = objItem1;
			switch (itemID)
			{
				case 1 :
					objItem = objItem1;
					break;
				case 2 :
					objItem = objItem2;
					break;
				case 3 :
					objItem = objItem3;
					break;
			}




			// items
			string txt = string.Empty + count;
			GameObject objText = objItem.transform.FindChild ("badge/(text)ItemHas").gameObject;
			objText.GetComponent<Text> ().text = txt;

		}


		public void SetItemTime( int itemID, float time)
		{
			// For an unknown itemID, the fill is set on the item button itself rather than on a
			// CoolTime child. time is used directly as the 0 to 1 fill.
			GameObject coolTime = objItem1;
			switch (itemID)
			{
				case 1 :
					coolTime = objItem1.transform.FindChild ("ItemIcon1/CoolTime").gameObject;
					break;
				case 2 :
					coolTime = objItem2.transform.FindChild ("ItemIcon2/CoolTime").gameObject;
					break;
				case 3 :
					coolTime = objItem3.transform.FindChild ("ItemIcon3/CoolTime").gameObject;
					break;
			}
				
			coolTime.GetComponent<Image> ().fillAmount = time;
		}



		// コンボ
		public void SetChain(int num, float time)
		{
			// Zero or less hides the combo. Otherwise the count is capped at 99 and the current
			// animation restarts from its beginning.
			if (num <= 0) {
				objChain.SetActive(false);
			} else {

				if (num > 99) {
					num = 99;
				}            


				objChain.SetActive(true);
				string txt = string.Empty + num;
				GameObject objCombo = objChain.transform.FindChild ("EffecCombo/(text)Combo").gameObject;
				objCombo.GetComponent<Text> ().text = txt;

				Animator anim = objChain.transform.FindChild ("EffecCombo").GetComponent<Animator>();
				AnimatorStateInfo currentState = anim.GetCurrentAnimatorStateInfo (0);
				// Speed varies inversely with time. For example, time 30 plays at half speed and
				// time 15 at normal speed.
				anim.speed = (15.0f/time);
				anim.Play (currentState.fullPathHash, 0, 0.0f);
			}
		}




		public void SetScoreGage(int type, float r1, float r2, float r3)
		{
			sgType = type;
			sgR1 = r1;
			sgR2 = r2;
			sgR3 = r3;

			// ゲージ上のランク表示位置を移動
			float rr1 = sgR1 / sgR3;
			float rr2 = sgR2 / sgR3;
			float rr3 = sgR3 / sgR3;

			float x = 0.0f;
	        
			float size = 196.0f - 0.0f;

			Vector3 v1 = objGageR1.transform.localPosition;
			Vector3 v2 = objGageR2.transform.localPosition;
			Vector3 v3 = objGageR3.transform.localPosition;


			objGageR1.transform.localPosition = new Vector3( x+(rr1*size), v1.y,v1.z );
			objGageR2.transform.localPosition = new Vector3( x+(rr2*size), v2.y,v2.z );
			objGageR3.transform.localPosition = new Vector3( x+(rr3*size), v3.y,v3.z );

		}



		void setGageScore( int score )
		{
			float fscore = (float)score;
			float r = fscore / sgR3;
			// The fill reaches only 95% of the bar at the top threshold and is clamped at 1. For
			// example, score 200 with r3 400 gives 0.475.
			r *=  0.95f;
			if (r > 1f) {
				r = 1.0f;
			}

			objGage.GetComponent<Image> ().fillAmount = r;


			// This method only turns the rank markers on, never off.
			if (fscore >= sgR1) {
				gameObject.transform.FindChild("achievement/Parent/Glade1/active").gameObject.SetActive(true);
			}
			if (fscore >= sgR2) {
				gameObject.transform.FindChild("achievement/Parent/Glade2/active").gameObject.SetActive(true);
			}
			if (fscore >= sgR3) {
				gameObject.transform.FindChild("achievement/Parent/Glade3/active").gameObject.SetActive(true);
			}


		}


		public void OnButton( int num )
		{
			if( num == 1 ){
				if( gm ){
					gm.SetPause();
				}
			}
			if ( num == 2 || num == 3 || num == 4 ) {
				if (gm) {
					// Buttons 2 to 4 map to item indexes 0 to 2 in InGameMain.
					gm.PushItemButton( num-2 );
				}
			}

		}


		public void SetTutorial()
		{

			GameObject work;
			// Tutorial play hides the time display.
			work = gameObject.transform.FindChild ("Transparent/Time").gameObject;
			work.SetActive (false);

		}

	}

}

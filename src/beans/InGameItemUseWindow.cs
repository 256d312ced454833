/*
 * Runs the in-game item use window: it fills the item panel, plays the open and close tweens, and
 * reports the player's choice to InGameMain through PushInGameItemUseWindow. SetGameMain has to be
 * called first, since button handling, the back key and close reporting all go through the
 * InGameMain it finds. Close reports its code only when the transform tween completes.
 */
namespace beans
{
	using UnityEngine;
	using UnityEngine.UI;
	using Sound;
	using UITween;
	using Utility;

	public class InGameItemUseWindow : MonoBehaviour {
		[SerializeField]
		private ITweener transformTween_;
		[SerializeField]
		private TweenColor maskTween_;

		[SerializeField]
		private GameObject toggle;
		[SerializeField]
		private GameObject UseItem;
		[SerializeField]
		private Sprite spIconItem1;
		[SerializeField]
		private Sprite spIconItem2;
		[SerializeField]
		private Sprite spIconItem3;

		[SerializeField]
		private GameObject textGold;

		private GameObject objGM;
		private InGameMain gm;
		private Sound.SoundManager sm;

		void Awake()
		{
			createSoundManager();
		}

		void Update()
		{
			// バックキー押下時
			if( gm && gm.checkGameMainStateStep()==1 && SingletonMonobehaviour<Platform>.Instance.IsBackKey() ){
				// The back key acts like button 1, but only while InGameMain reports state step 1;
				// at other steps it is ignored.
				Close( 1 );
			}
		}

		/// <summary>
		/// サウンドマネージャー生成
		/// </summary>
		private void createSoundManager()
		{
			sm = SoundManager.Instance;
		}

		public void SetGameMain( GameObject o )
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain>();
		}

		public void SetGold( int gold )
		{
			string strValue = string.Empty + gold;
			Text text = textGold.GetComponent<Text>();
			text.text = strValue;
		}

		public void SetItemCount( int count )
		{
		}

		public void SetItemData( int index, string name, string message, int count, int gold )
		{
			GameObject objUseItem = UseItem;
			if( objUseItem!= null ){
				Text textName = objUseItem.transform.FindChild("(text)ItemName").GetComponent<Text>();
				textName.text = name;

				Text textMess = objUseItem.transform.FindChild("(text)ItemPlofile").GetComponent<Text>();
				textMess.text = message;
			
				// Counts above 99 are shown as 99, so 150 displays "99". A count of zero or less
				// swaps the Use button for Buy and shows the gold price.
				if( count > 99 ) count = 99;
				string strNumber = string.Empty + count;
				Text textNum = objUseItem.transform.FindChild("ItemHas/(text)Number").GetComponent<Text>();
				textNum.text = strNumber;

				bool buySwitch = false;
				if( count <= 0 ) buySwitch = true;

				GameObject o1;
				o1 = toggle.transform.FindChild("(button)Use").gameObject;
				o1.SetActive( ! buySwitch );
				o1 = 	toggle.transform.FindChild("(button)Buy").gameObject;
				o1.SetActive( buySwitch );

				if( buySwitch ){
					string strGold = string.Empty + gold;
					Text textGold = toggle.transform.FindChild("(button)Buy/GoldIcon/(text)GoldPrice").GetComponent<Text>();
					textGold.text = strGold;
				}

				// Index 1 and index 2 select the second and third icons; any other index,
				// including 0, falls back to the first.
				Sprite sp = spIconItem1;
				if( index== 1 ) sp = spIconItem2;
				if( index == 2 ) sp = spIconItem3;
				Image imgIcon = objUseItem.transform.FindChild("ItemIcon").GetComponent<Image>();
				imgIcon.sprite = sp;
			}
		}

		public void OnButton( int num )
		{
			if( num == 1 ){
				Close( num );
			}
			// These six codes are forwarded at once with a select sound while the window stays
			// open. Code 1 is forwarded later, by Close, after its tween. Other codes do nothing.
			if( num == 11 || num == 21 || num == 31  || num == 12 || num == 22 || num == 32 ){
				if( gm ){
					sm.Play( SoundType.ITEM_SELECT );

					gm.PushInGameItemUseWindow( num );
				}
			}
		}

		public void Show()
		{
			this.gameObject.SetActive(true);
			if ( this.transformTween_ != null ) {
				this.transformTween_.Play( false, null );
			}
			if ( this.maskTween_ != null ) {
				this.maskTween_.Play( false, null );
			}
		}

		public void Close( int num )
		{
			sm.Play( SoundType.WINDOW_CLOSE );

						
			// Deactivation and the report to InGameMain wait for this callback, which only the
			// transform tween receives; the mask tween plays alongside without one.
			UnityEngine.Events.UnityAction onCompleted = () => {
				this.gameObject.SetActive(false);
				if( gm ){
					gm.PushInGameItemUseWindow( num );
				}
			} ;

			if ( this.transformTween_ != null ) {
				this.transformTween_.Play( true, onCompleted );
			}
			if ( this.maskTween_ != null ) {
				this.maskTween_.Play( true, null );
			}


		}

	}
}

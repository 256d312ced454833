/*
 * In-game option panel. It shows the stage name, goal and clear-rule icon, lets the player change
 * BGM and SE volume, opens a help web view, and closes with an animation that reports the chosen
 * button to InGameMain. Show loads the saved volumes into the sliders, activates the panel and
 * plays the open tweens. OnButton handles slider commits, help and the close choices. Update
 * watches the back key and a flag set by the web view's close callback. SetGameMain must be called
 * before closing for the button number to reach InGameMain.
 */
using UnityEngine;
using UnityEngine.UI;
using UITween;
using Utility;

namespace beans
{
	public class InGameOptionWindow : MonoBehaviour
	{

		[SerializeField]
	 Slider bgmSlider_;

		[SerializeField]
	 Slider seSlider_;

		[SerializeField]
		ITweener transformTween_;

		[SerializeField]
		TweenColor maskTween_;

		[SerializeField]
		Sprite spIconArea;

		[SerializeField]
		Sprite spIconCreate;

		[SerializeField]
		Sprite spIconEnemy;

		WebView webView = null;
		bool closeWebView = false;

		GameObject objGM;
		InGameMain gm;



		void Update()
		{

			// The back key closes an open web view first. Only when no web view is open does it
			// close the panel as button 6, with the close sound.
			if (Platform.Instance.IsBackKey ()) {
			if (webView != null) {
				webView.Close (true);
			} else {
					Close( 6 );
					Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_CLOSE);
				}
			}

			//　WebView閉じた
			if (closeWebView) {
				// The web view callback only sets a flag. Clearing the reference and playing the
				// close sound happen here on the next Update.
				closeWebView = false;
				webView = null;
				Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_CLOSE);
			}
		}


		/// <summary>
		/// Copies the saved volumes into the sliders so they match the stored values each time Show
		/// runs.
		/// </summary>
		void setBgmSeVal()
		{
			bgmSlider_.value = PlayerPrefsWrapper.BgmVolume;
			seSlider_.value = PlayerPrefsWrapper.SeVolume;
		}

		public void SetGameMain(GameObject o)
		{
			objGM = o;
			gm = objGM.GetComponent<InGameMain> ();
		}


		/// <summary>
		/// num picks the action: 1 commits BGM volume, 2 commits SE volume, 3 opens help, and 4 to
		/// 6 close the panel and pass num on to InGameMain. Buttons 4 and 5 play the OK sound;
		/// button 6 plays the close sound.
		/// </summary>
		public void OnButton(int num)
		{
			if (num == 1) {
				PlayerPrefsWrapper.BgmVolume = bgmSlider_.value; 
				Sound.SoundManager.Instance.bgm_vol = bgmSlider_.value;
				// For BGM, ChangeBGMVolume is called as well as setting bgm_vol. SE only stores
				// the new level.
				Sound.SoundManager.Instance.ChangeBGMVolume();
			}
			if (num == 2) {
				PlayerPrefsWrapper.SeVolume = seSlider_.value;
				Sound.SoundManager.Instance.se_vol = seSlider_.value;
			}
			if( num == 3 ){
				//　Webページあそびかた表示　ルール
				var obj = GameObject.FindWithTag("WebView");
				// Expects an object tagged WebView in the scene. Its component is kept so the back
				// key can close it.
				webView = obj.GetComponent<WebView>();

				closeWebView = false;

				webView.Open("http://static.game-help.example/web/Help.html", "あそびかた", () =>
				{
					closeWebView = true;
				});

				//　あそびかた　ボタン音 変更
				Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_OK_BUTTON);

			}
			if( num == 4 )
			{
				Close( num );
				Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_OK_BUTTON);
			}
			if( num == 5 )
			{
				Close( num );
				Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_OK_BUTTON);
			
			}
			if (num == 6) {
				Close( num );
				Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_CLOSE);
			}
		}
		//　スクロール終わったらSE
		public void OnButtonUp(int num)
		{
			// Only the SE slider plays a sample sound on release, so the player hears the new
			// level.
			if ( num == 2 ) {
				Sound.SoundManager.Instance.Play(Sound.SoundType.SE_VOLUME);
			}
		}


		public void Show( int stageid )
		{
			setBgmSeVal ();

			gameObject.SetActive (true);


			if (transformTween_ != null) {
				// Show plays the tweens with false and Close plays them with true, so the flag
				// selects the open or close direction.
				transformTween_.Play (false, null);
			}

			if (maskTween_ != null) {
				maskTween_.Play (false, null);
			}

			// Stageレベル、目標
			string stageLevel = "ステージ" + MasterDataManager.Instance.StageData [stageid].GetName_ ();
			string goal = MasterDataManager.Instance.StageData [stageid].GetClearConditions_();

			// Text
			Text goalText = gameObject.transform.FindChild ("Tweener/Parent/InGameBeginTitle/Tween/Plate/(Text)Goal").GetComponent<Text>();
			// These child paths are fixed strings, so renaming objects in the prefab hierarchy
			// breaks these lookups.
			Text levelText = gameObject.transform.FindChild ("Tweener/Parent/InGameBeginTitle/Tween/Plate/(text)StageLevel").GetComponent<Text>();

			goalText.text = goal;
			levelText.text = stageLevel;

		}




		public void Close( int num )
		{
			// Transform Close
			var action = new UnityEngine.Events.UnityAction(() => {
				// Deactivation and the InGameMain notification run only in the transform tween's
				// finish callback. If transformTween_ is null, this action never runs.
				gameObject.SetActive (false);
				if (gm) {
					gm.PushInGameOptionButton( num );
				}
			});


			if (transformTween_ != null) {
				transformTween_.Play (true, action);
			}
			// Color Close
			if (maskTween_ != null) {
				maskTween_.Play (true, null);
			}
		}



		public void SetClearRule(InGameStageData.enumIgsdClearRule clearRule)
		{
			// The area icon is kept for any rule other than create or enemy.
			Sprite icon = spIconArea;

			if ( clearRule == InGameStageData.enumIgsdClearRule.create ) {
				icon = spIconCreate;
			}
			if ( clearRule == InGameStageData.enumIgsdClearRule.enemy ) {
				icon = spIconEnemy;
			}

			Image image = gameObject.transform.FindChild ("Tweener/Parent/InGameBeginTitle/Tween/Plate/StageTypeIcon").GetComponent<Image>();

			image.sprite = icon;

		}


	}
}

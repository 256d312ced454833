using UnityEngine;
using UnityEngine.UI;

namespace Sound
{
	/// <summary>
	/// Debug screen for playing any SoundType by number.
	/// </summary>
	public class SoundTestScene : MonoBehaviour 
	{
		public GameObject prefabSoundManager;
		SoundManager sm;			//!< サウンドマネージャ

		public Text textSeName;		//!< Se名テキスト
		public Text inputSeNum;		//!< 再生・停止するSE番号
		public Text textNumLength;	//!< 番号長さ

		private SoundType seType = SoundType.START_BUTTON; //再生停止タイプ

		// Use this for initialization
		void Start () 
		{
			//SEタイプ初期名
			textSeName.text = seType.ToString ();

			// Shown range 0 - 108 matches the SoundType.max (109) check in OnNumChange, so it must
			// follow the SoundType count.
			string lengthStr = "0 - " + 108;
			textNumLength.text = lengthStr;

			createSoundManager ();
		}//Start

		// Update is called once per frame
		void Update () 
		{
	
		}//Update

		/// <summary>
		/// 数字変更したとき
		/// </summary>
		/// <param name="str">入力文字列</param>
		public void OnNumChange(string str)
		{
			string input = inputSeNum.text;

			// Empty or non-numeric input and out-of-range numbers are ignored.
			int seNumber;

			if (int.TryParse (input, out seNumber) && seNumber >= 0 && seNumber < (int)SoundType.max)
			{
				seType = (SoundType)seNumber;
				textSeName.text = seType.ToString ();
			}
		}

		/// <summary>
		///  プレイボタンもしくはストップボタン押した時
		/// </summary>
		/// <param name="num">1:再生 2:停止</param>
		public void OnUIButton(int num)
		{
			if (num == 1)
			{
				sm.Play (seType);
			}
			if (num == 2)
			{
				sm.Stop (seType);
			}
		}//OnUIButton

		void createSoundManager()
		{
			// Finds only an object named as a prefab instance; a manager created through
			// SoundManager.Instance is named "SoundManager" and is not found.
			GameObject objSoundManager = GameObject.Find ("SoundManager(Clone)"); 
			if (!objSoundManager) 
			{
				objSoundManager = (GameObject)Instantiate (prefabSoundManager);
			}
			sm = objSoundManager.GetComponent<SoundManager>();	
		}//createSoundManager
	}

}

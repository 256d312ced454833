/*
 * A persistent singleton that owns the native sound system. On Awake it instantiates the SoundData
 * prefab and initializes the plugin through SdLibAPI. It then copies each sound file's bytes into
 * unmanaged memory and registers them as a bank, keeping the buffer pointer, bank ID and current
 * sound ID in soundControlTbl, indexed by SoundFileId. Play and Stop map a SoundType through
 * SoundData to a table slot, and bgmPlaying tracks the last BGM so that a new BGM stops it first.
 * Volumes are forced to 0 whenever other audio was detected at startup or on resume.
 * OnApplicationQuit stops the sounds, removes the banks, frees the buffers and then releases the
 * plugin.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

namespace Sound
{
	public class SoundManager : MonoBehaviour 
	{
		public GameObject prefabSoundData;	//!< サウンドファイル一覧
		/// <summary>
		/// Sampled in Awake and again on resume. While it is true, Play and ChangeBGMVolume both
		/// use volume 0.
		/// </summary>
		bool otherAudioFlag;				//!< なんらかのオーディオが鳴っているか
		/// <summary>
		/// One slot per sound file. A zero field means nothing is allocated, registered or playing,
		/// and Play and unregisterBank test for that.
		/// </summary>
		struct soundControl
		{
			public IntPtr akbBin;			//!< BinaryAkb　格納先
			public int bankID;				//!< BankID
			public int soundID;				//!< SoundID
		}
		/// <summary>
		/// Indexed by the int value of SoundFileId and sized to SoundData.soundFileTbl, so a file
		/// ID outside that length throws IndexOutOfRangeException.
		/// </summary>
		soundControl[] soundControlTbl;		//!< soundControlテーブル
		private SoundData sd;				//!<SoundData用

		bool m_isInitialized	= false;	//!< プラグインの初期化フラグ
		/// <summary>
		/// Holds the SoundType of the last BGM started through Play(SoundType). Stop does not reset
		/// it.
		/// </summary>
		SoundType bgmPlaying	= SoundType.non;//!< BGM管理にゃー

		//インスタンス
		private static SoundManager mInstance = null;	//!< SoundManagerインスタンスにゃん

		/// <summary>
		/// SoundManagerインスタンスの取得にゃ
		/// </summary>
		public static SoundManager Instance
		{
			get 
			{
				// AddComponent runs Awake at once. Awake sees mInstance still null, claims it and
				// loads the sound data, and mInstance is then assigned the same component again.
				if (mInstance == null) 
				{
					GameObject obj = new GameObject ("SoundManager");
					DontDestroyOnLoad (obj);
					mInstance = obj.AddComponent<SoundManager> ();
				} 
				return mInstance;
			}
		}

		public float bgm_vol 
		{
			set;
			get;
		}

		public float se_vol 
		{
			set;
			get;
		}

		// Use this for initialization
		void Awake () 
		{
			//唯一無二であるためのシングルトン処理
			if(mInstance != null)
			{
				// A second SoundManager destroys its own GameObject, so the first one keeps the
				// loaded banks and table.
				Destroy(gameObject);	//同じものが来たら、自身を消去
				return;
			}
			DontDestroyOnLoad(gameObject);	//自身を破棄しないことにする
			mInstance = gameObject.GetComponent<SoundManager>();

			otherAudioFlag = SdLibAPI.SdSoundSystem_Util_IsOtherAudioPlaying();

			//プラグイン初期化とサウンド読み込み
			soundManagerInit();
		}

		/// <summary>
		/// 初期処理
		/// </summary>
		void Start () 
		{
			// Start runs after Awake, so these saved volumes replace the 1.0 defaults set in
			// soundManagerInit.
			bgm_vol = Utility.PlayerPrefsWrapper.BgmVolume;
			se_vol = Utility.PlayerPrefsWrapper.SeVolume;
		}

		/// <summary>
		/// 毎フレーム処理
		/// </summary>
		void Update () 
		{
			
		}

		/// <summary>
		///	独自再生用音声制御
		/// </summary>
		void Update_OtherAudioFlag()
		{
		}//Update_OtherAudioFlag

		/// <summary>
		/// サウンド管理用初期化
		/// </summary>
		void soundManagerInit()
		{
			// 範囲は0～1で指定します
			this.bgm_vol = 1.0f;
			this.se_vol = 1.0f;

			// The SoundData object is parented under this persistent object, so it survives scene
			// loads along with it.
			GameObject objSoundData = (GameObject)Instantiate (prefabSoundData);
			objSoundData.transform.parent = this.transform;
			sd = objSoundData.GetComponent<SoundData> ();

			//サウンドシステム初期化
			initializePlugin();

			//データを格納
			soundControlTbl = new soundControl[sd.soundFileTbl.Length];
			// initializePlugin runs before this loop because registerBank hands the buffers to the
			// sound system. Each slot is zeroed first, so a null file entry keeps bank ID 0 and
			// its removal step is skipped in unregisterBank.
			for (int i = 0; i < soundControlTbl.Length; i++)
			{
				soundControlTbl[i].akbBin	= System.IntPtr.Zero;
				soundControlTbl[i].bankID	= 0;
				soundControlTbl[i].soundID	= 0;
				if(sd.soundFileTbl[i] != null)
				{
					//AKBファイル読み込み＆読み込んだデータを使って、バンク登録
					registerBank(i, sd.soundFileTbl[i].bytes);
				}
			}

		}//soundInit

		/// <summary>
		/// サウンド再生
		/// </summary>
		/// <param name="soundType"></param>
		public void Play(SoundType soundType)
		{
			float vol = this.bgm_vol;
			bool isBGM = false;

			// Each category picks se_vol or bgm_vol. An unlisted category keeps the bgm_vol
			// default and is not treated as BGM.
			switch (sd.GetSoundCategory (soundType))
			{
			case SoundCategory.SE_UI:		vol = this.se_vol;	break;
			case SoundCategory.JINGLE_UI:	vol = this.se_vol;	break;
			case SoundCategory.BGM_UI:		vol = this.bgm_vol;	isBGM = true; break;
			case SoundCategory.SE_BATTLE:	vol = this.se_vol;	break;
			case SoundCategory.JINGLE_BATTLE: vol = this.se_vol; break;
			case SoundCategory.BGM_BATTLE:	vol = this.bgm_vol;	isBGM = true; break;
			default: break;
			}

			//BGMが再生中なら終了させる
			if (isBGM && (bgmPlaying != SoundType.non))
			{
				// Requesting any BGM, even the one already playing, stops the tracked BGM first,
				// so only one BGM plays through this path at a time.
				this.Stop (bgmPlaying);
				bgmPlaying = SoundType.non;
			}

			this.Play (sd.GetSoundFileId (soundType), vol);

			//BGM再生してたら、記録する
			if (isBGM)
			{
				bgmPlaying = soundType;
			}
		}

		/// <summary>
		///  サウンド再生
		/// </summary>
		/// <param name="soundFileId"></param>
		/// <param name="vol"></param>
		public void Play(SoundFileId soundFileId, float vol)
		{	
			int selNum = (int)soundFileId;
			// The mute applies to SE and BGM alike.
			if(otherAudioFlag == true)vol = 0.0f;

			//同じものが再生中なら止める
			int soundID = this.soundControlTbl[selNum].soundID;

			// Each file slot holds one sound, so replaying a file cuts off its previous instance
			// instead of layering them.
			if(soundID != 0)
			{
				stopSound(soundID, 0);
				this.soundControlTbl[selNum].soundID = 0;
				soundID = 0;
			}

			//SoundSystemに依頼してサウンドを再生する
			soundID = playSound(this.soundControlTbl[selNum].bankID, 0);

			//SoundSystemが有効や判定してからsoundIDを記録し、音量変更する
			if(SdLibAPI.SdSoundSystem_SoundCtrl_IsExist (soundID) != 0)
			{
				this.soundControlTbl[selNum].soundID = soundID;
				SdLibAPI.SdSoundSystem_SoundCtrl_SetVolume (soundID, vol, 0);
			}
		}//Play

		/// <summary>
		/// BGMボリューム変更
		/// </summary>
		public void ChangeBGMVolume()
		{
			// Re-applies the current bgm_vol, or 0 while other audio plays, to the tracked BGM, so
			// bgm_vol must be set before this is called.
			if(bgmPlaying != SoundType.non)
			{
				float vol = this.bgm_vol;

				int selNum = (int)this.sd.GetSoundFileId (this.bgmPlaying);
				int soundID = this.soundControlTbl[selNum].soundID;

				if(this.otherAudioFlag == true)vol = 0.0f;

				// Skips a BGM slot that is already stopped (ID 0) or whose sound is no longer
				// reported as existing.
				if (soundID != 0 && SdLibAPI.SdSoundSystem_SoundCtrl_IsExist(soundID) != 0)
				{
					SdLibAPI.SdSoundSystem_SoundCtrl_SetVolume (soundID, vol, 0);
				}
			}
		}
			

		/// <summary>
		/// サウンド停止
		/// </summary>
		/// <param name="soundType">停止するサウンド</param>
		public void Stop(SoundType soundType)
		{
			// Leaves bgmPlaying set, so after the BGM is stopped here a later ChangeBGMVolume
			// finds ID 0 and does nothing.
			Stop (sd.GetSoundFileId (soundType));
		}

			/// <summary>
		/// サウンド停止
		/// </summary>
		/// <param name="soundFileId">停止するサウンド</param>
		public void Stop(SoundFileId soundFileId)
		{
			int selNum = (int)soundFileId;
			int soundID = this.soundControlTbl[selNum].soundID;

			//停止させて、IDを初期化
			stopSound(soundID, 0);
			// Clearing the slot makes Play and ChangeBGMVolume treat the file as idle.
			this.soundControlTbl[selNum].soundID = 0;
		}

		/// <summary>
		/// 全ての音の停止
		/// </summary>
		public void StopAll()
		{
			for (int i = 0; i < this.soundControlTbl.Length; i++)
			{
				// Every slot index is cast back to a SoundFileId.
				Stop ((SoundFileId)i);
			}
		}

		/// <summary>
		/// アプリ終了用もしくはバックグラウンド移行時に呼ばれる
		/// </summary>
		/// <param name="pause">false:アプリ正常終了  true:バックグラウンド移行</param>
		public void OnApplicationPause(bool pause)
		{
			if(pause)//バックグラウンドに移行時
			{
				//サウンド関連の処理全体を休止する
				SdLibAPI.SdSoundSystem_Suspend();
			}
			else//復帰時
			{
				// Other audio may have started or stopped while in the background, so the mute
				// flag and BGM volume are refreshed before the system resumes.
				otherAudioFlag = SdLibAPI.SdSoundSystem_Util_IsOtherAudioPlaying();
				ChangeBGMVolume ();

				//休止中のサウンド関連の処理全体を再開する
				SdLibAPI.SdSoundSystem_Resume();
			}
		}

		#region Sound Control
		/// <summary>
		/// サウンドシステム初期化
		/// </summary>
		/// <returns></returns>
		private bool initializePlugin()
		{
			if( m_isInitialized == true )
			{
				return true;
			}

			int ret = SdLibAPI.SdSoundSystem_Create (string.Empty);
			// A negative result returns with m_isInitialized still false, so a later call tries
			// again.
			if (ret < 0)
			{
				return false;
			}

			//プラグインにAssetManagerを設定する処理
			AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// Android-only path: the current activity's AssetManager is handed to the plugin as a
			// raw JNI object.
			AndroidJavaObject act = player.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject ass = act.Call<AndroidJavaObject>("getAssets");
			SdLibAPI.SdSoundSystem_SetAssetManagerFromJava(ass.GetRawObject());

			m_isInitialized = true;


			return true;
		}

		/// <summary>
		/// サウンドシステム終了
		/// </summary>
		private void finalizePlugin()
		{
			// Does nothing unless initializePlugin succeeded.
			if( m_isInitialized == false )
			{
				return;
			}

			SdLibAPI.SdSoundSystem_Release();

			m_isInitialized = false;
		}

		/// <summary>
		/// 読み込んだデータをバンクとして登録する
		/// </summary>
		/// <param name="selNum"></param>
		/// <param name="akbBytes"></param>
		private void registerBank(int selNum, byte[] akbBytes)
		{
			//native上のメモリを確保する
			IntPtr akbBin = Marshal.AllocHGlobal(akbBytes.Length);
			//確保したメモリにデータコピー
			Marshal.Copy (akbBytes, 0, akbBin, akbBytes.Length);

			//音をバンクとして登録
			int bankID = SdLibAPI.SdSoundSystem_AddData (akbBin);

			//SBPへのポインタ・バンクIDを登録
			this.soundControlTbl[selNum].akbBin = akbBin;
			// The slot owns the unmanaged buffer until unregisterBank frees it. The bank ID
			// returned by AddData is what playSound later needs.
			this.soundControlTbl[selNum].bankID = bankID;
		}//registerBank

		/// <summary>
		/// バンク登録を解除する
		/// </summary>
		/// <param name="selNum"></param>
		private void unregisterBank(int selNum)
		{
			//登録情報を取得
			IntPtr akbBin	= soundControlTbl[selNum].akbBin;
			int bankID		= soundControlTbl[selNum].bankID;
			int soundID		= soundControlTbl[selNum].soundID;

			//各バンクのサウンドが有効（再生中か）の場合は止める
			if (soundID != 0)
			{
				SdLibAPI.SdSoundSystem_SoundCtrl_Stop (soundID, 0);
				soundControlTbl[selNum].soundID = 0;
			}

			//登録されていれば、登録解除する
			if (bankID != 0)
			{
				// Teardown goes stop, remove bank, free buffer, so the memory the bank was
				// registered from is released last. Each field is zeroed, so a repeat call does
				// nothing.
				SdLibAPI.SdSoundSystem_RemoveData (bankID);
				soundControlTbl[selNum].bankID = 0;
			}

			//AKB領域を削除
			if (IntPtr.Zero != akbBin)
			{
				Marshal.FreeHGlobal (akbBin);
				soundControlTbl[selNum].akbBin = IntPtr.Zero;
			}
		}//unregisterBank

		/// <summary>
		/// サウンドを再生する
		/// </summary>
		/// <param name="bankID"></param>
		/// <param name="soundIndex"></param>
		/// <returns></returns>
		private int playSound(int bankID, int soundIndex)
		{
			int soundID = SdLibAPI.SdSoundSystem_CreateSound( bankID, soundIndex );
			// Returns 0 when CreateSound fails, and Play's existence check then rejects that ID.
			if( soundID == 0 )
			{
				return 0;
			}

			// Soundをスタートします。今回はリソースをプリロードしていないので、SoundSystemが読み込みを行います。
			SdLibAPI.SdSoundSystem_SoundCtrl_Start( soundID, 0 );

			return soundID;
		}//playSound

		/// <summary>
		/// サウンドを停止する
		/// </summary>
		/// <param name="soundID"></param>
		/// <param name="soundIndex"></param>
		private void stopSound(int soundID, int soundIndex)
		{
			// Soundを停止・削除
			SdLibAPI.SdSoundSystem_SoundCtrl_Stop(soundID, 0);
		}//stopSound

		/// <summary>
		/// ポーズするメソッド（SDで指定されたサウンドファイルのみ有効）
		/// </summary>
		/// <param name="soundID"></param>
		private void pauseSound( int soundID )
		{
			int isPaused = SdLibAPI.SdSoundSystem_SoundCtrl_IsPaused(soundID);

			// Toggles the pause: IsPaused 0 gives setPaused 1, and 1 gives 0, provided the call
			// returns only 0 or 1.
			int setPaused = 1 - isPaused;

			SdLibAPI.SdSoundSystem_SoundCtrl_SetPause( soundID, setPaused, 0 );
		}//pauseSound

		/// <summary>
		/// アプリ終了時の処理
		/// </summary>
		public void OnApplicationQuit()
		{
			//サウンド終了処理
			for (int i = 0; i < this.soundControlTbl.Length; i++)
			{
				// Every slot is torn down while the sound system is still live. finalizePlugin
				// releases it afterwards.
				unregisterBank (i);
			}
			finalizePlugin ();
		}
		#endregion

	}//class

}//Sound

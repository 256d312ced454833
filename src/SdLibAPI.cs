/*
 * Binds the native sdlib_android sound library through P/Invoke. The calls create and release the
 * sound system, suspend and resume it, add and remove sound banks, create sounds from a bank
 * index, and control a sound's start, stop, pause, volume, pitch and panning. Banks and sounds are
 * handled through integer IDs that these calls return and accept. One managed helper asks
 * Android's AudioManager over JNI whether music is already playing.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class SdLibAPI : MonoBehaviour 
{
	/// <summary>
	/// Bank IDs and sound IDs use the same invalid value, 0.
	/// </summary>
	public const int INVALID_BANK_ID = 0;
	public const int INVALID_SOUND_ID = 0;

	//
	// Dll Functions list.
	//
	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_Create")]
	public static extern int SdSoundSystem_Create(string config);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_Release")]
	public static extern void SdSoundSystem_Release();

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_Suspend")]
	public static extern int SdSoundSystem_Suspend();

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_Resume")]
	public static extern int SdSoundSystem_Resume();

	/// <summary>
	/// The bank is passed as a raw pointer, so the caller must supply memory the garbage collector
	/// cannot move, such as unmanaged or pinned memory, while the call runs.
	/// </summary>
	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_AddData")]
	public static extern int SdSoundSystem_AddData(IntPtr akb);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_AddStreamDataFromPath")]
	public static extern int SdSoundSystem_AddStreamDataFromPath(string akbpath);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_RemoveData")]
	public static extern int SdSoundSystem_RemoveData(int bankID);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_CreateSound")]
	public static extern int SdSoundSystem_CreateSound(int bankID, int soundIndex);

	/// <summary>
	/// Each transTimeMSec argument on the SoundCtrl calls is an int count of milliseconds passed
	/// straight to the native side.
	/// </summary>
	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_Start")]
	public static extern int SdSoundSystem_SoundCtrl_Start(int soundID, int transTimeMSec);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_Stop")]
	public static extern void SdSoundSystem_SoundCtrl_Stop(int soundID, int transTimeMSec);

	/// <summary>
	/// Yes/no answers come back as int rather than bool, and SetPause takes its pauseOn flag as
	/// int, so callers convert at this boundary.
	/// </summary>
	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_IsExist")]
	public static extern int SdSoundSystem_SoundCtrl_IsExist(int soundID);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_SetPause")]
	public static extern void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pauseOn, int transTimeMSec);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_IsPaused")]
	public static extern int SdSoundSystem_SoundCtrl_IsPaused(int soundID);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_SetVolume")]
	public static extern void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int transTimeMSec);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_GetVolume")]
	public static extern float SdSoundSystem_SoundCtrl_GetVolume(int soundID);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_SetPitch")]
	public static extern void SdSoundSystem_SoundCtrl_SetPitch(int soundID, float pitch, int transTimeMSec);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SoundCtrl_SetPanning")]
	public static extern void SdSoundSystem_SoundCtrl_SetPanning(int soundID, float panning, int transTimeMSec);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_BankCtrl_IsLoop")]
	public static extern int SdSoundSystem_BankCtrl_IsLoop(int bankID, int soundID);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_AddStreamDataFromFile")]
	public static extern int SdSoundSystem_AddStreamDataFromFile(string scdPath);

	[DllImport ("sdlib_android", EntryPoint = "SdSoundSystem_SetAssetManagerFromJava")]
	public static extern int SdSoundSystem_SetAssetManagerFromJava(IntPtr assetMgr);

	/// <summary>
	/// Goes from UnityPlayer.currentActivity to the application context, fetches the "audio" system
	/// service and calls isMusicActive on it. Each using block releases its JNI wrapper in reverse
	/// order on exit, including when a call throws.
	/// </summary>
	public static bool SdSoundSystem_Util_IsOtherAudioPlaying()
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"))
		using (AndroidJavaObject context = activity.Call<AndroidJavaObject> ("getApplicationContext"))
		using (AndroidJavaObject audioManager = context.Call<AndroidJavaObject> ("getSystemService", "audio"))
		{
			// True when any music is active on the device, which can include playback started by
			// other apps.
			return audioManager.Call<bool> ("isMusicActive");
		}
	}
}

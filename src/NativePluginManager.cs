using System;
using UnityEngine;

/// <summary>
/// The app's Android side: its version, and the registration for push notifications, whose
/// device token the Java plug-in hands back through OnRegistered.
/// </summary>
public class NativePluginManager : Utility.SingletonMonobehaviour<NativePluginManager>
{
	private Action<string> onRegistered_;

	/// <summary>The push notification token, empty until registered.</summary>
	public string DeviceToken { get; private set; } = string.Empty;

	/// <summary>
	/// Asks the plug-in for a device token; onRegistered, when given, receives it.
	/// </summary>
	public void PushNotificationRegist(Action<string> onRegistered)
	{
		onRegistered_ = onRegistered;
		using (AndroidJavaClass plugin = new AndroidJavaClass("com.example.game.NativePlugin"))
		{
			plugin.CallStatic("registerPushNotification", gameObject.name, "OnRegistered");
		}
	}

	/// <summary>Called by the plug-in with the device token.</summary>
	public void OnRegistered(string deviceToken)
	{
		DeviceToken = deviceToken;
		if (onRegistered_ != null)
		{
			onRegistered_(deviceToken);
		}
	}

	/// <summary>The version shown to the player (the package's versionName).</summary>
	public static string BundleVersionCode()
	{
		return PackageInfo().Get<string>("versionName");
	}

	/// <summary>The version the server checks (the package's versionCode).</summary>
	public static string PlatformBundleVersionCode()
	{
		return PackageInfo().Get<int>("versionCode").ToString();
	}

	private static AndroidJavaObject PackageInfo()
	{
		using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			string packageName = activity.Call<string>("getPackageName");
			return activity.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
		}
	}
}

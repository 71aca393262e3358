/*
 * Static helpers shared by the game. The static constructor runs once, before any member is first
 * used. It reads the app label, package name and version name from the current Android activity
 * through Unity's Java bridge, then looks for an "su" file in a fixed list of directories to set
 * isRoot. The other members are stateless: a reachability check, a bounded random number, an MD5
 * hex digest, a signed screen angle and a clock-style time string.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Common
{
	public static readonly string ProductName;
	public static readonly string BundleIdentifier;
	public static readonly string BundleVersion;
	public static readonly bool isRoot;
	
	static Common()
	{
		using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activityInstance = pluginClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				BundleIdentifier = activityInstance.Call<string>("getPackageName");

				// The application info is not wrapped in a using, so it is passed to
				// getApplicationLabel and then disposed by hand after the package manager block.
				AndroidJavaObject activityInfo = activityInstance.Call<AndroidJavaObject>("getApplicationInfo");
				using (AndroidJavaObject pm = activityInstance.Call<AndroidJavaObject>("getPackageManager"))
				{
					ProductName = pm.Call<string>("getApplicationLabel", activityInfo);

					using (AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", BundleIdentifier, 0))
					{
						BundleVersion = packageInfo.Get<string>("versionName");
					}
				}
				activityInfo.Dispose();
			}
		}
		
		string[] paths = {"/sbin/", "/system/bin/",	"/system/xbin/", "/data/local/xbin/", "/data/local/bin/", "/system/sd/xbin/", "/system/bin/failsafe/", "/data/local/" };
		isRoot = false;
		// The search stops at the first directory that contains su; isRoot stays false when none
		// does.
		foreach(string path in paths)
		{
			if(File.Exists(path + "su"))
			{
				isRoot = true;
				break;
			}
		}
	}
	
	public static bool IsInternetConnection {
		get {
			switch(Application.internetReachability)
			{
				case NetworkReachability.ReachableViaCarrierDataNetwork:
				case NetworkReachability.ReachableViaLocalAreaNetwork: return true;
				default: return false;
			}
		}
	}
	
	/// <summary>
	/// Acos maps a uniform value in [-1, 1] onto [0, π], and dividing by π gives [0, 1], so the
	/// result lies between mu - sigma/2 and mu + sigma/2 and clusters toward mu. Example: mu 10,
	/// sigma 4 and a random 0 give acos 0 = π/2, so 4 × 0.5 + 10 - 2 = 10.
	/// </summary>
	public static float GetRandomGausian(double mu, double sigma)
	{
		return (float)(sigma * System.Math.Acos(Random.Range(-1f, 1f)) / Mathf.PI + mu - sigma/2);
 	}

	public static string CalculateMd5Hash(string input)
	{
		var encoder = new UTF8Encoding();
		var inputBytes = encoder.GetBytes(input);
		
		var md5 = new MD5CryptoServiceProvider();
		var hashBytes = md5.ComputeHash(inputBytes);
		md5.Dispose();
		
		var hash = string.Empty;
		for (var i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes lowercase hex padded to two digits, so 0x0A yields "0a" and the
			// 16-byte digest yields 32 characters.
			hash += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hash.PadLeft(32, '0');
	}
	
    /// <summary>
    /// Vector3.Angle gives 0 to 180 degrees against the main camera's right axis, and the sign
    /// flips when delta points below zero on y, giving -180 to 180; Camera.main must exist.
    /// </summary>
    public static float Angle (Vector3 delta)
    {
        return Vector3.Angle (delta, Camera.main.transform.right) * (delta.y < 0 ? -1 : 1);
    }
	
	public static string SecondsToTime(float secs)
	{
		// Hours appear only when nonzero: 125 seconds gives "2:05" and 3725 seconds gives
		// "1:02:05".
		System.TimeSpan t = System.TimeSpan.FromSeconds(secs);
		return t.Hours > 0 ? string.Format("{0:D1}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds) : string.Format("{0:D1}:{1:D2}", t.Minutes, t.Seconds);
	}
}

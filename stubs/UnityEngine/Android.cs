// Stand-in for the Unity engine's Android bridge (not the real engine): answers the package calls the game makes from Resources/ProjectSettings.txt.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string className;

		internal AndroidJavaObject(string className) { this.className = className; }

		/// <summary>
		/// Answers only the members listed in Answer, with values from the project settings, rather
		/// than calling into Java as Unity does.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { return (T)Answer(methodName, args); }

		public T Get<T>(string fieldName) { return (T)Answer(fieldName, null); }

		/// <summary>
		/// Releases nothing in this stub, unlike Unity, where Dispose frees the Java object
		/// reference.
		/// </summary>
		public void Dispose()
		{
		}

		protected object Answer(string member, object[] args)
		{
			switch (className + "." + member)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity":
					return new AndroidJavaObject("android.app.Activity");
				case "android.app.Activity.getPackageName":
					return Setting("bundleIdentifier");
				case "android.app.Activity.getApplicationInfo":
					return new AndroidJavaObject("android.content.pm.ApplicationInfo");
				case "android.app.Activity.getPackageManager":
					return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.pm.PackageManager.getApplicationLabel":
					return Setting("productName");
				case "android.content.pm.PackageManager.getPackageInfo":
					if (args == null || args.Length == 0 || (args[0] as string) != Setting("bundleIdentifier"))
						throw new Exception("android.content.pm.PackageManager$NameNotFoundException: " + (args != null && args.Length > 0 ? args[0] : null));
					return new AndroidJavaObject("android.content.pm.PackageInfo");
				case "android.content.pm.PackageInfo.versionName":
					return Setting("bundleVersion");
			}
			throw new Exception("java.lang.NoSuchMethodError: " + member + " in " + className);
		}

		private static string Setting(string key)
		{
			string value = ProjectSettings.Get(key);
			if (value == null) throw new Exception("Resources/ProjectSettings.txt has no " + key);
			return value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName) { return (T)Answer(fieldName, null); }
	}
}

using System;
using System.IO;
using System.Runtime.CompilerServices;

static class Setup
{
	// Scripts called in this process keep their PlayerPrefs in a file of their own.
	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt"));
	}
}

// Stand-in for the SmartLocalization package's LanguageManager (not the real package): reads Resources/Localization/<code>.txt beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SmartLocalization
{
	public class LanguageManager
	{
		private static LanguageManager instance;
		private Dictionary<string, string> texts = new Dictionary<string, string>();

		public string defaultLanguage = "en";

		private LanguageManager()
		{
			if (IsLanguageSupported(defaultLanguage)) ChangeLanguage(defaultLanguage);
		}

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null) instance = new LanguageManager();
				return instance;
			}
		}

		// There are no scene loads in the stand-in, so the manager stays anyway.
		public static void SetDontDestroyOnLoad()
		{
		}

		public void ChangeLanguage(string languageCode)
		{
			if (!IsLanguageSupported(languageCode))
			{
				Console.Error.WriteLine("LanguageManager: language " + languageCode + " is not supported");
				return;
			}
			var loaded = new Dictionary<string, string>();
			foreach (string raw in File.ReadAllLines(FileOf(languageCode)))
			{
				string line = raw.TrimEnd('\r');
				if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
				int eq = line.IndexOf('=');
				if (eq < 0) continue;
				loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
			texts = loaded;
		}

		// The system's UI language when a file exists for it, else empty.
		public string GetSupportedSystemLanguageCode()
		{
			string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return IsLanguageSupported(code) ? code : string.Empty;
		}

		public bool IsLanguageSupported(string languageCode)
		{
			return !string.IsNullOrEmpty(languageCode) && File.Exists(FileOf(languageCode));
		}

		public string GetTextValue(string key)
		{
			return key != null && texts.TryGetValue(key, out string value) ? value : null;
		}

		private static string FileOf(string languageCode)
		{
			return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".txt");
		}
	}
}

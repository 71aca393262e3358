/*
 * A language picker whose handlers each pass a language code to ChangeLanguage. ChangeLanguage
 * switches SmartLocalization's current and default language, saves the code under user_lang in
 * PlayerPrefs, and closes the dialog.
 */
using UnityEngine;
using SmartLocalization;

public class DialogLanguage : DialogBase {
	public const string KEY_USER_LANGUAGE = "user_lang";
	
	private void ChangeLanguageEn()
	{
		ChangeLanguage("en");
	}

	private void ChangeLanguageFr()
	{
		ChangeLanguage("fr");
	}

	private void ChangeLanguageDe()
	{
		ChangeLanguage("de");
	}

	private void ChangeLanguageIt()
	{
		ChangeLanguage("it");
	}

	private void ChangeLanguageEs()
	{
		ChangeLanguage("es");
	}

	private void ChangeLanguagePt()
	{
		ChangeLanguage("pt");
	}

	private void ChangeLanguage(string lang)
	{
		SmartLocalization.LanguageManager.Instance.defaultLanguage = lang;
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(lang);
		
		PlayerPrefs.SetString(KEY_USER_LANGUAGE, lang);
		
		// Close sets Result.Close, which slides this dialog away and restores any previous dialog.
		Close();
	}
}

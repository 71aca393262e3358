/*
 * A settings menu whose music and sound buttons flip ScriptAudio's persisted flags and rebuild
 * their labels as the localized setting name followed by on or off. Its other buttons open child
 * dialogs, and exit ends it with Result.Exit.
 */
using UnityEngine;
using TMPro;

public class DialogMenu : DialogBase {
	[SerializeField] private TextMeshPro musicText = null;
	[SerializeField] private TextMeshPro soundsText = null;

	[SerializeField] private DialogBase dialogLanguage = null;
	[SerializeField] private DialogBase dialogInstructions = null; 
	[SerializeField] private DialogBase dialogAbout = null;
	
	protected override void OnShow()
	{
		// Labels are rebuilt on each show so they follow the current language and settings.
		RefreshMusicText();
		RefreshSoundsText();
	}
	
	public void ToggleMusic()
	{
		ScriptAudio.isMusic = !ScriptAudio.isMusic;
		RefreshMusicText();
	}
	
	private void RefreshMusicText()
	{
		musicText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("settings.music") + " " + (ScriptAudio.isMusic ? SmartLocalization.LanguageManager.Instance.GetTextValue("settings.on") : SmartLocalization.LanguageManager.Instance.GetTextValue("settings.off"));
	}

	public void ToggleSounds()
	{
		ScriptAudio.isSounds = !ScriptAudio.isSounds;
		RefreshSoundsText();
	}
	
	private void RefreshSoundsText()
	{
		soundsText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("settings.sounds") + " " + (ScriptAudio.isSounds ? SmartLocalization.LanguageManager.Instance.GetTextValue("settings.on") : SmartLocalization.LanguageManager.Instance.GetTextValue("settings.off"));
	}

	private void ShowLanguageDialog()
	{
		// Showing the child first hides this menu through DialogBase, and closing the child shows
		// the menu again.
		dialogLanguage.Show();
	}
	
	private void ShowInstructionsDialog()
	{
		dialogInstructions.Show();
	}
	
	private void ShowAboutDialog()
	{
		dialogAbout.Show();
	}

	private void ExitGame()
	{
		ResultState = Result.Exit;
	}
}

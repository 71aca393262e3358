using SmartLocalization;
using UnityEngine;

/// <summary>
/// Splash screen.
/// </summary>
public class ScreenSplash : ScreenBase {

    // Properties

    [SerializeField]
    private ScreenMap screenMap;




    // Methods

    protected override void OnStart() {
        SetLanguage();
        screenMap.Show();
    }


    // Private implementation

    void SetLanguage() {
        // The stored manual choice takes priority, then the system language if it is supported,
        // and otherwise English.
        LanguageManager.SetDontDestroyOnLoad();

        // Get last changed language for player.
        string userLangCode = PlayerPrefs.GetString("user_lang", string.Empty);
        // An empty stored value means the player never picked a language manually.
        if (!userLangCode.Equals(string.Empty)) {
            // User changed language manually, use this setting.
            LanguageManager.Instance.ChangeLanguage(userLangCode);
            LanguageManager.Instance.defaultLanguage = userLangCode;
        } else {
            // Attempt to use system language.
            string systemLanguageCode = LanguageManager.Instance.GetSupportedSystemLanguageCode();
            if (LanguageManager.Instance.IsLanguageSupported(systemLanguageCode)) {
                LanguageManager.Instance.ChangeLanguage(systemLanguageCode);
                LanguageManager.Instance.defaultLanguage = systemLanguageCode;
            } else {
                // Use English by default.
                LanguageManager.Instance.ChangeLanguage("en");
                LanguageManager.Instance.defaultLanguage = "en";
            }
        }
    }
}

/*
 * An about dialog that, on Awake, shows the product name when a name field is assigned and builds
 * a localized version line from Common.BundleVersion.
 */
using UnityEngine;
using TMPro;

public class DialogAbout : DialogBase
{
	[SerializeField] private TextMeshPro gameNameText = null;
	[SerializeField] private TextMeshPro versionText = null;
	
	protected override void OnAwake()
	{
		base.OnAwake();
		
		if(gameNameText != null)
		{
			gameNameText.text = Common.ProductName;
		}
		
		versionText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("settings.about.version") + ": " + Common.BundleVersion;
	}
}

/*
 * Starts the UI by deactivating every child screen, lowering texture resolution on devices with
 * little graphics memory, and showing the start screen.
 */
using UnityEngine;

public class ScreenControler : MonoBehaviour
{
	[SerializeField] private ScreenBase startScreen = null;
	
	private void Awake()
	{
		ScreenBase[] screens = GetComponentsInChildren<ScreenBase>();
		foreach(var screen in screens)
		{
			screen.gameObject.SetActive(false);
		}
		SetAutoQualityLevel();
	}
	
	private void Start()
	{
		startScreen.Show();
	}
	
	/// <summary>
	/// graphicsMemorySize is in megabytes and each masterTextureLimit step halves texture
	/// resolution, so 128 MB at 480 pixels high gets limit 2, a quarter of full size.
	/// </summary>
	private void SetAutoQualityLevel()
	{
		if(SystemInfo.graphicsMemorySize <= 128)
		{
			if(Screen.height <= 480)
			{
				QualitySettings.masterTextureLimit = 2;
			}
			else
			{
				QualitySettings.masterTextureLimit = 1;
			}
		}
		else if(SystemInfo.graphicsMemorySize <= 256)
		{
			if(Screen.height <= 720)
			{
				QualitySettings.masterTextureLimit = 1;
			}
			else
			{
				QualitySettings.masterTextureLimit = 0;
			}
		}
		else 
		{
			QualitySettings.masterTextureLimit = 0;
		}
	}
}

/*
 * Base for full screens, with the current one held in ActiveScreen. Showing a screen deactivates
 * the current one, starts its music, and fades a dimm sprite from opaque to clear over about a
 * quarter second before calling OnShown. The Escape key closes the active dialog, or else shows
 * backScreen, or else quits the application.
 */
using UnityEngine;
using System.Collections;

public class ScreenBase : MonoBehaviour
{
	[SerializeField] protected tk2dSprite dimm = null;
	[SerializeField] protected ScreenBase backScreen = null;
	[SerializeField] protected AudioClip music = null;
	
	public static ScreenBase ActiveScreen {get; private set;}
	
	private void Awake()
	{
		// Child dialogs start inactive and are activated only by their own Show.
		DialogBase[] dialogs = GetComponentsInChildren<DialogBase>();
		foreach(var dialog in dialogs)
		{
			dialog.gameObject.SetActive(false);
		}
		
		OnAwake();
	}
	
	protected virtual void OnAwake()
	{
	}
	
	private void Start()
	{
		OnStart();
	}
	
	protected virtual void OnStart()
	{
	}
	
	private void Update()
	{
		HandleKeys();
		HandleMouse();
		OnUpdate();
	}
	
	protected virtual void OnUpdate()
	{
	}
	
	private void HandleKeys()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackPressed();
		}
	}
	
	public virtual void OnBackPressed()
	{
		if(DialogBase.ActiveDialog != null)
		{
			DialogBase.ActiveDialog.Close();
		}
		else if(backScreen != null)
		{
			backScreen.Show();
		}
		else
		{
			Application.Quit();
		}
	}
	
	private void HandleMouse()
	{
	}
	
	public void Show()
	{
		if(ActiveScreen != null) ActiveScreen.Hide();
		
		ActiveScreen = this;

		ScriptAudio.PlayMusic(music);
		gameObject.SetActive(true);
		
		OnShow();

		// Started after SetActive(true), because Unity cannot start a coroutine on an inactive
		// object.
		StartCoroutine(AnimShow());
	}
	
	protected virtual void OnShow()
	{
	}
	
	private IEnumerator AnimShow()
	{
		dimm.gameObject.SetActive(true);
		
		Color startColor = new Color(dimm.color.r, dimm.color.g, dimm.color.b, 1f);
		Color finalColor = new Color(startColor.r, startColor.g, startColor.b, 0f);
		
		float t = 0f;
		while(t <= 1f)
		{
			dimm.color = Color.Lerp(startColor, finalColor, t);
			yield return null;
			t += 4f * Time.deltaTime;
		}
		
		dimm.color = finalColor;
		dimm.gameObject.SetActive(false);

		OnShown();
	}
	
	protected virtual void OnShown()
	{
	}
	
	public void Hide()
	{
		// Deactivating also stops any coroutine running on this screen, such as an unfinished
		// fade.
		ActiveScreen = null;
		
		gameObject.SetActive(false);
		
		OnHide();
	}
	
	protected virtual void OnHide()
	{
	}
}

/*
 * Base for dialogs that slide in from 960 units above their placed position and slide back out,
 * with the visible one held in the static ActiveDialog. Showing a dialog while another is active
 * hides that one first. Once it is off, it shows the new dialog and becomes that dialog's
 * PrevDialog, so closing the new dialog brings it back. Subclasses end a dialog by setting
 * ResultState.
 */
using UnityEngine;
using System.Collections;

public class DialogBase : MonoBehaviour
{
	private const float SHOWSPEED = 4f;
	private const float HIDESPEED = 5f;
	public enum State {Off, SlidingOn, On, SlidingOff}
	public enum Result {None, Close, Play, Exit}
	public delegate void OnStatusChangedEventHandler(DialogBase sender);
	
	[SerializeField] private ScriptDimm dimm = null;
	[SerializeField] private AudioClip slideOnSound = null;
	[SerializeField] private AudioClip slideOffSound = null;
	[SerializeField] protected AudioClip click = null;
	
	private State currentState = State.Off;
	public event OnStatusChangedEventHandler OnStatusChanged;
	public State CurrentState {
		get { return currentState; } 
		private set {
			if(currentState != value) {
				currentState = value;
				if(OnStatusChanged != null)
					OnStatusChanged(this);
			}
		}
	}

	private Result resultState = Result.None;
	/// <summary>
	/// Assigning a result also starts hiding, which is how subclasses close themselves.
	/// </summary>
	public Result ResultState {
		get { return resultState; }
		protected set { resultState = value; Hide(); }
	}

	private Vector3 slideOnPosition;
	private Vector3 slideOffPosition;
	
	public static DialogBase ActiveDialog {get; private set;}
	private DialogBase NextDialog = null;
	private DialogBase PrevDialog = null;
	
	private void Awake()
	{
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
	
	public void Show()
	{
		if(!isInitialized)
		{
			// The resting position is captured on the first Show only, so later moves of the
			// dialog are not picked up.
			slideOnPosition = transform.localPosition;
			slideOffPosition = slideOnPosition + Vector3.up * 960f;
			isInitialized = true;
		}
		
		// With another dialog active, this call only queues itself on that dialog; the old
		// dialog's AnimHide calls Show again once it is off.
		if(ActiveDialog != this)
		{
			if(ActiveDialog != null)
			{
				ActiveDialog.NextDialog = this;
				ActiveDialog.Hide();
			}
			else if(CurrentState == State.Off)
			{
				if(dimm) dimm.Show();
				// Reset so that an earlier result of a reopened dialog does not steer AnimHide's
				// dimm choice.
				resultState = Result.None;
				ActiveDialog = this;
				CurrentState = State.SlidingOn;
				gameObject.SetActive(true);
				
				ScriptAudio.PlaySound(slideOnSound);
				StartCoroutine(AnimShow());
				
				OnShow();
			}
		}
	}
	
	protected virtual void OnShow()
	{
	}
	
	protected virtual void OnShown()
	{
	}
	
	private IEnumerator AnimShow()
	{
		float t = 0f;
		// At 4 per second the slide takes about 0.25 seconds, and easeOutBack overshoots slightly
		// before settling.
		while(t < 1f)
		{
			transform.localPosition = myTween.easeOutBack(slideOffPosition, slideOnPosition, t);
			yield return null;
			t += SHOWSPEED * Time.deltaTime;
		}
		transform.localPosition = slideOnPosition;
		
		CurrentState = State.On;
		OnShown();
	}
	
	public void Close()
	{
		ResultState = Result.Close;
	}
	
	public void Hide()
	{
		StartCoroutine(AnimHide());
	}
	
	/// <summary>
	/// Waits for the show slide to finish, so a dialog closed mid-slide lands first and then
	/// leaves.
	/// </summary>
	private IEnumerator AnimHide()
	{
		while(CurrentState != State.On) yield return null;
		if(dimm)
		{
			// No result means the dialog is being replaced, so the dimm stays if the next dialog
			// has one; otherwise it is closing back to PrevDialog, which is checked the same way.
			if(ResultState == Result.None)
			{
				if(NextDialog==null || NextDialog.dimm==null) dimm.Hide();
			}
			else
			{
				if(PrevDialog==null || PrevDialog.dimm==null) dimm.Hide();
			}
		}
		
		ScriptAudio.PlaySound(slideOffSound);
		
		CurrentState = State.SlidingOff;
		float t = 0f;
		while(t < 1f)
		{
			transform.localPosition = myTween.easeInBack(slideOnPosition, slideOffPosition, t);
			yield return null;
			t += HIDESPEED * Time.deltaTime;
		}
		transform.localPosition = slideOffPosition;
		
		// Cleared before the follow-up Show below, or that Show would only queue itself again.
		ActiveDialog = null;
		gameObject.SetActive(false);
		CurrentState = State.Off;
		
		if(PrevDialog != null)
		{
			PrevDialog.Show();
			PrevDialog = null;
		}
		else if(NextDialog != null)
		{
			if(NextDialog.PrevDialog == null)
			{
				NextDialog.PrevDialog = this;
			}
			else
			{
				PrevDialog = null;
			}
			NextDialog.Show();
			NextDialog = null;
		}
	}
	
	private bool isInitialized = false;
}

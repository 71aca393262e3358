/*
 * Gives minigame screens a shared flow. Once shown, the scene is dimmed and the tutorial is shown
 * until CloseTutorial hides both. When a subclass finishes, Pauzicka plays the completion sound,
 * blocks input, waits one second and opens the result dialog. The result dialog reaching On runs
 * the callback given to Show, and reaching Off leaves the screen.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Base class for minigames.
/// </summary>
public class ScreenMinigameBase : ScreenBase {

    public delegate void OnCompletedEventHandler();

    private OnCompletedEventHandler onCompletedCallback;


    [SerializeField]
    protected Animator tutorial;
    [SerializeField]
    protected DialogMinigameResult dialogResult;
    [SerializeField]
    protected AudioClip completedSound;


    // Methods

    protected override void OnAwake() {
        base.OnAwake();

        // Hide tutorial at the beginning.
        tutorial.gameObject.SetActive(false);

        dialogResult.OnStatusChanged += (DialogBase sender) => {
            if (sender.CurrentState == DialogBase.State.Off) {
                OnBackPressed();
            } else if (sender.CurrentState == DialogBase.State.On && onCompletedCallback != null) {
                onCompletedCallback();
            }
        };
    }

    public void Show(OnCompletedEventHandler onCompletedCallback) {
        Show();
        // Never cleared, so a later parameterless Show still fires this callback.
        this.onCompletedCallback = onCompletedCallback;
    }

    protected override void OnShown() {
        base.OnShown();

        dimm.GetComponent<ScriptDimm>().Show();

        tutorial.gameObject.SetActive(true);
    }

    public virtual void CloseTutorial() {
        dimm.GetComponent<ScriptDimm>().Hide();

        tutorial.gameObject.SetActive(false);
    }


    // Private implementation

    protected IEnumerator Pauzicka() {
        ScriptAudio.PlaySound(completedSound);

        // Disable game interactions
        dimm.gameObject.SetActive(true);

        // Wait some time
        yield return new WaitForSeconds(1);

        // Show result score
        dialogResult.Show();
    }
}

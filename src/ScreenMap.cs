/*
 * Drives the map screen from PlayerData. Each show sets the reputation label and switches the
 * middleman marker, the gear-up button and its marker on or off. Once shown, it starts at most one
 * tutorial step or conversation, chosen by total reputation. One hand animator is moved and reused
 * by several handlers wired in OnAwake. Every frame it rewrites the hint count and, below the
 * maximum, a minutes:seconds countdown. Back closes an open dialog first, then goes to the back
 * screen, and with neither asks to quit.
 */
using System;
using UnityEngine;

/// <summary>
/// Map screen.
/// </summary>
public class ScreenMap : ScreenBase {

    // Properties

    [SerializeField]
    private TMPro.TextMeshPro hintText;

    [SerializeField]
    private TMPro.TextMeshPro hintTimerText;

    [SerializeField]
    private TMPro.TextMeshPro reputationText;

    [SerializeField]
    private ScriptMapConversation welcomeConversation;

    [SerializeField]
    private ScriptMapConversation finalConversation;

    [SerializeField]
    private ScreenMiddleman middlemanScreen;

    [SerializeField]
    private tk2dSprite gearupButton;

    [SerializeField]
    private tk2dSprite middlemanVykricnik;

    [SerializeField]
    private tk2dSprite gearupVykricnik;

    [SerializeField]
    private Animator handTutorial;

    [SerializeField]
    private DialogBase dialogPlay;

    [SerializeField]
    private DialogBase dialogTutorial1;

    [SerializeField]
    private DialogBase dialogTutorial2;

    [SerializeField]
    private DialogBase dialogQuit;

    // List of all waypoints on the map.
    private ScriptWaypoint[] waypoints;


    // Methods

    public override void OnBackPressed() {
        // Hidden before any branch, so the hand never stays over a dialog being closed or a screen
        // being left.
        handTutorial.gameObject.SetActive(false);
        if (DialogBase.ActiveDialog != null) {
            DialogBase.ActiveDialog.Close();
        } else if (backScreen != null) {
            backScreen.Show();
        } else {
            dialogQuit.Show();
        }
    }

    public void ApplicationQuit() {
        Application.Quit();
    }


    // Private implementation

    protected override void OnAwake() {
        base.OnAwake();

        waypoints = GetComponentsInChildren<ScriptWaypoint>();

        // Hides the hand as soon as the play dialog starts sliding off, not only once it is fully
        // gone.
        dialogPlay.OnStatusChanged += (DialogBase sender) => {
            if (sender.CurrentState == DialogBase.State.SlidingOff) {
                handTutorial.gameObject.SetActive(false);
            }
        };

        // Hands tutorial for the first waypoint of the first island.
        waypoints[0].OnClicked += () => {
            // Only a player with no reputation yet gets the hand; a later click on this waypoint
            // hides it.
            if (PlayerData.TotalReputation == 0) {
                handTutorial.transform.localPosition = new Vector3(195, -522, 0);
                handTutorial.gameObject.SetActive(true);
            } else {
                handTutorial.gameObject.SetActive(false);
            }
        };

        // Conversation tutorial on the map.
        welcomeConversation.OnFinish += () => {
            handTutorial.transform.localPosition = new Vector3(-105, 0, 0);
            handTutorial.gameObject.SetActive(true);
        };

        // Tutorial 2
        dialogTutorial2.OnStatusChanged += (DialogBase sender) => {
            // Reacts only once the second tutorial dialog has fully reached Off.
            if (sender.CurrentState == DialogBase.State.Off) {
                handTutorial.transform.localPosition = new Vector3(-588, -469, 0);
                handTutorial.gameObject.SetActive(true);
            }
        };
    }
    

    protected override void OnShow() {
        base.OnShow();

        // Clears a hand left from an earlier visit; OnShown decides whether it comes back. The
        // label below reads earned/possible, where possible is the waypoint count times
        // LevelController.MaxReputation: 10 waypoints with a maximum of 3 give "n/30".
        handTutorial.gameObject.SetActive(false);

        // Reputation
        reputationText.text = PlayerData.TotalReputation.ToString() + "/" + (waypoints.Length * LevelController.MaxReputation).ToString();

        // Show/Hide vykricnik of the middleman
        if (PlayerData.HasConversation() || middlemanScreen.HasSpecialConversation()) {
            // Lit when the player has a pending conversation or the middleman has an unlocked,
            // uncompleted minigame.
            middlemanVykricnik.gameObject.SetActive(true);
        } else {
            middlemanVykricnik.gameObject.SetActive(false);
        }

        // Show/Hide the Geatup button
        if (PlayerData.TotalReputation > 1) {
            // The gear-up button needs a total reputation of at least 2.
            gearupButton.gameObject.SetActive(true);
        } else {
            gearupButton.gameObject.SetActive(false);
        }

        // Show/Hide vykricnik of the Gearup button
        if (PlayerData.HasUnlockedItem()) {
            gearupVykricnik.gameObject.SetActive(true);
        } else {
            gearupVykricnik.gameObject.SetActive(false);
        }
    }

    protected override void OnShown() {
        base.OnShown();

        // The branches exclude each other: the welcome conversation comes first, and the rest
        // match exact totals, so each step can only fire at its own total.
        if (!welcomeConversation.ConversationDisplayed) {
            welcomeConversation.Show();
        } else if (PlayerData.TotalReputation == 0) {
            if (waypoints[0].Displayed) {
                // Hands tutorial for the first waypoint of the first island.
                handTutorial.transform.localPosition = new Vector3(956, -86, 0);
                handTutorial.gameObject.SetActive(true);
            }
        } else if (PlayerData.TotalReputation == 1) {
            // The stored flag lets each tutorial dialog show at most once, even across sessions.
            if (PlayerPrefs.GetInt("dialogTutorial1", 0) == 0) {
                dialogTutorial1.Show();
                PlayerPrefs.SetInt("dialogTutorial1", 1);
            }
        } else if (PlayerData.TotalReputation == 2) {
            if (PlayerPrefs.GetInt("dialogTutorial2", 0) == 0) {
                dialogTutorial2.Show();
                PlayerPrefs.SetInt("dialogTutorial2", 1);
            }
        } else if (PlayerData.TotalReputation == 35 && !finalConversation.ConversationDisplayed) {
            // Needs an exact total of 35 and a final conversation not yet displayed.
            finalConversation.Show();
        }
    }

    protected override void OnUpdate() {
        base.OnUpdate();

        hintText.text = PlayerData.Hint.ToString() + "/" + PlayerData.MaxHint.ToString();

        if (PlayerData.Hint < PlayerData.MaxHint) {
            // Show and refresh time for next hint
            hintTimerText.transform.parent.gameObject.SetActive(true);
            // The added second rounds the display up: 59.4 s left becomes 60.4 s, shown as "1:00",
            // and 0.2 s left shows "0:01" instead of "0:00".
            TimeSpan ts = PlayerData.TimeToNextHint + TimeSpan.FromSeconds(1);
            hintTimerText.text = string.Format("{0:D1}:{1:D2}", ts.Minutes, ts.Seconds);
        } else {
            // Hide time for next counter
            hintTimerText.transform.parent.gameObject.SetActive(false);
        }
    }
}

using UnityEngine;

using UnityEngine.UI;

public class ConfirmDialog : MonoBehaviour {
    // *************** Serialized properties ***************

    // ----------------- Message to show in dialog -----------------

    [SerializeField]   // Allow this private property to be assigned in the Unity Editor GUI.
    private Text confirmMessageText;

    /// <summary>
    /// Passes straight through to the assigned Text, so confirmMessageText must be set in the
    /// Editor or both accessors throw.
    /// </summary>
    public string ConfirmMessage {
        get { return confirmMessageText.text; }

        set { confirmMessageText.text = value; }
    }

    public void Show() {
        // Activates only this object; the dialog stays hidden while any parent object is inactive.
        gameObject.SetActive(true);
    }

    // *************** Private/internal methods ***************

    // ----------------- General -----------------

    // Called once, at beginning.  (Actually, before first Update() happens.)
    void Start() {
    }

    // Called on each frame (once per scene rendering).
    void Update() {
    }
}

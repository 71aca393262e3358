using TMPro;
using UnityEngine;

/// <summary>
/// Speech bubble of a conversation: shows who speaks and types the line a few letters a frame.
/// </summary>
public class ScriptMiddlemanBubble : MonoBehaviour {

    // Constants

    // Letters added to the bubble each frame while typing.
    private const int LettersPerFrame = 2;


    // Properties

    [SerializeField]
    private TextMeshPro text;

    // Speakers in the order of ConversationData.TargetType; only the one speaking is shown.
    [SerializeField]
    private GameObject[] speakers;


    // Member variables

    // Whole text of the current line.
    private string fullText = string.Empty;

    // Number of letters shown so far.
    private int shownLength;

    public bool isFinished {
        get {
            return shownLength >= fullText.Length;
        }
    }


    // Methods

    public void Reset() {
        fullText = string.Empty;
        shownLength = 0;
        text.text = string.Empty;

        foreach (GameObject speaker in speakers) {
            speaker.SetActive(false);
        }
    }

    public void Init(ConversationData.TargetType target, string text) {
        // The target's value indexes speakers, so the array must follow the enum order.
        for (int i = 0; i < speakers.Length; i++) {
            speakers[i].SetActive(i == (int)target);
        }

        fullText = text ?? string.Empty;
        shownLength = 0;
        this.text.text = string.Empty;
    }

    public void Finish() {
        shownLength = fullText.Length;
        text.text = fullText;
    }


    // Private implementation

    void Update() {
        if (!isFinished) {
            shownLength = Mathf.Min(shownLength + LettersPerFrame, fullText.Length);
            text.text = fullText.Substring(0, shownLength);
        }
    }
}

using UnityEngine;

/// <summary>
/// Conversation shown over the map once; a full-screen button sends Next.
/// </summary>
public class ScriptMapConversation : MonoBehaviour {

    public delegate void OnFinishEventHandler();


    // Properties

    [SerializeField]
    private ConversationData[] conversation;

    [SerializeField]
    private ScriptMiddlemanBubble bubble;


    // Member variables

    // Index of the next line of the conversation.
    private int conversationIndex;

    // Persisted per conversation object, keyed by its name.
    public bool ConversationDisplayed {
        get {
            return PlayerPrefs.GetInt("Conversation." + gameObject.name, 0) != 0;
        }
        private set {
            PlayerPrefs.SetInt("Conversation." + gameObject.name, value ? 1 : 0);
        }
    }


    // Events

    public event OnFinishEventHandler OnFinish;


    // Methods

    public void Show() {
        gameObject.SetActive(true);

        conversationIndex = 0;

        // As in ScreenMiddleman: a reset bubble counts as finished, so Next shows the first line.
        bubble.Reset();
        Next();
    }

    public void Next() {
        // A tap while the text is still appearing completes the current line.
        if (bubble.isFinished) {
            if (conversationIndex < conversation.Length) {
                bubble.Init(conversation[conversationIndex].Target, conversation[conversationIndex].LocalizedText);
                conversationIndex++;
            } else {
                // End of conversation
                gameObject.SetActive(false);
                ConversationDisplayed = true;

                if (OnFinish != null) {
                    OnFinish();
                }
            }
        } else {
            bubble.Finish();
        }
    }
}

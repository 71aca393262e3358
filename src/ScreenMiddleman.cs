/*
 * Runs the middleman's conversation. On show it picks a script: the unlock conversation of the
 * level PlayerData reports; failing that, the conversation of the first unlocked, uncompleted
 * minigame; failing both, one of three fixed three-line exchanges picked at random. Only the
 * persons sprites that speak are enabled, the bubble is reset and Next shows the first line. Each
 * later Next either finishes a line still being written or moves on. After the last line it marks
 * the unlock conversation displayed, launches the minigame, or goes back.
 */
using UnityEngine;

/// <summary>
/// A dialog about special minigames.
/// </summary>
public class ScreenMiddleman : ScreenBase {

    [SerializeField]
    private ScriptMiddlemanBubble bubble;

    [SerializeField]
    private SpriteRenderer[] persons;

    // All special minigames.
    [SerializeField]
    private MinigameData[] minigames;

    // Level with an active conversation and one special minigame.
    private LevelController levelController;
    private MinigameData currentMinigame;

    // Set of conversations and targets.
    private ConversationData[] conversation;

    // Index of the actual conversation.
    private int conversationIndex;


    // Methods

    protected override void OnShow() {
        base.OnShow();

        // A level with an active conversation takes precedence over any minigame.
        levelController = PlayerData.GetLevelOfActiveConversation();

        if (levelController != null) {
            conversation = levelController.UnlockConversation;
        } else {
            currentMinigame = GetMinigame();

            if (currentMinigame != null) {
                conversation = currentMinigame.Conversation;
            } else {
                // The integer Random.Range excludes its maximum, so index is 0, 1 or 2, one per
                // case.
                int index = Random.Range(0, 3);
                // middleman's next dialogs
                switch (index) {
                case 0:
                    conversation = new ConversationData[3];
                    conversation[0] = new ConversationData(ConversationData.TargetType.Middleman, "Middleman.DefaultConversationA1");
                    conversation[1] = new ConversationData(ConversationData.TargetType.Middleman, "Middleman.DefaultConversationA2");
                    conversation[2] = new ConversationData(ConversationData.TargetType.Thief, "Middleman.DefaultConversationA3");
                    break;
                case 1:
                    conversation = new ConversationData[3];
                    conversation[0] = new ConversationData(ConversationData.TargetType.Middleman, "Middleman.DefaultConversationB1");
                    conversation[1] = new ConversationData(ConversationData.TargetType.Middleman, "Middleman.DefaultConversationB2");
                    conversation[2] = new ConversationData(ConversationData.TargetType.Thief, "Middleman.DefaultConversationB3");
                    break;
                case 2:
                    conversation = new ConversationData[3];
                    conversation[0] = new ConversationData(ConversationData.TargetType.Thief, "Middleman.DefaultConversationC1");
                    conversation[1] = new ConversationData(ConversationData.TargetType.Middleman, "Middleman.DefaultConversationC2");
                    conversation[2] = new ConversationData(ConversationData.TargetType.Thief, "Middleman.DefaultConversationC3");
                    break;
                }
            }
        }

        conversationIndex = 0;

        // Reset actors
        foreach (SpriteRenderer sr in persons) {
            sr.gameObject.SetActive(false);
        }

        // Init actors of conversation
        foreach (ConversationData cd in conversation) {
            // The Target enum value is the index into persons, so persons must follow the order of
            // ConversationData.TargetType; a speaker with several lines just enables the same
            // sprite again.
            persons[(int)cd.Target].gameObject.SetActive(true);
        }

        // Reset bubble and continue displaying conversation.
        bubble.Reset();
        // Next advances only when bubble.isFinished, so the first line appears here only if the
        // reset leaves the bubble finished.
        Next();
    }


    // Private implations

    MinigameData GetMinigame() {
        // The first match in array order wins, so minigames are offered one at a time; null when
        // all are locked or completed.
        foreach (MinigameData minigameData in minigames) {
            if (!minigameData.isLocked && !minigameData.isCompleted) {
                return minigameData;
            }
        }
        return null;
    }

    public void Next() {
        // A tap while the line is still being written completes it instead of skipping it.
        if (bubble.isFinished) {
            if (conversationIndex < conversation.Length) {
                bubble.Init(conversation[conversationIndex].Target, conversation[conversationIndex].LocalizedText);
                conversationIndex++;
            } else if (levelController != null) {
                // End of dialog about unlocked items
                levelController.UnlockConversationDisplayed = true;
                OnBackPressed();
            } else if (currentMinigame != null) {
                // End of dialog about minigame
                currentMinigame.ScreenMinigame.Show(() => {
                    currentMinigame.isCompleted = true;
                    PlayerData.ResetHint();
                });
            } else {
                // End of dialog about random minigame
                OnBackPressed();
            }
        } else {
            // How dare you interrupts me!
            bubble.Finish();
        }
    }

    public bool HasSpecialConversation() {
        return (GetMinigame() != null);
    }

    /// <summary>
    /// Unlike HasSpecialConversation, this ignores isLocked and matches only a MinReputation equal
    /// to the current total.
    /// </summary>
    public bool HasNewSpecialConversation() {
        foreach (MinigameData minigameData in minigames) {
            if (minigameData.MinReputation == PlayerData.TotalReputation && !minigameData.isCompleted) {
                return true;
            }
        }
        return false;
    }
}

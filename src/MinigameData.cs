using System;
using UnityEngine;

/// <summary>
/// A special minigame of the middleman with its conversation; set in the scene. Completion is
/// kept in PlayerPrefs under the minigame screen's name.
/// </summary>
[Serializable]
public class MinigameData
{
	[SerializeField] private int minReputation;
	[SerializeField] private ConversationData[] conversation;
	[SerializeField] private ScreenMinigameBase screenMinigame;

	public int MinReputation {
		get {
			return minReputation;
		}
	}

	public ConversationData[] Conversation {
		get {
			return conversation;
		}
	}

	public ScreenMinigameBase ScreenMinigame {
		get {
			return screenMinigame;
		}
	}

	public bool isLocked {
		get {
			return PlayerData.TotalReputation < MinReputation;
		}
	}

	public bool isCompleted {
		get {
			return PlayerPrefs.GetInt("Minigame." + screenMinigame.name, 0) != 0;
		}
		set {
			PlayerPrefs.SetInt("Minigame." + screenMinigame.name, value ? 1 : 0);
		}
	}
}

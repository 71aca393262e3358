/*
 * A serializable pairing of a conversation target with a localization key, so both can be edited
 * in the inspector and saved with the object that holds it.
 */
using System;
using UnityEngine;
using SmartLocalization;

[Serializable]
public class ConversationData
{
	public enum TargetType {Middleman, Thief, Mafian, Zberatel, Milenka};
	[SerializeField] private TargetType target;
	[SerializeField] private string localizedKey;

	public ConversationData (TargetType target, string localizedKey)
	{
		this.target = target;
		this.localizedKey = localizedKey;
	}
	
	public TargetType Target {
		get {
			return target;
		}
	}

	public string LocalizedKey {
		get {
			return localizedKey;
		}
	}

	/// <summary>
	/// Looked up on every read, so the text follows whatever language LanguageManager currently has
	/// loaded.
	/// </summary>
	public string LocalizedText {
		get {
			return LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}

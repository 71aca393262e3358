/*
 * A static store of hint regeneration and level progress. Hints are tracked by one persisted
 * moment, hintFullTime, when every hint will be back. Each used hint pushes that moment one
 * HintTime further, and counts are derived from how far it lies in the future. Hint timing and
 * limits improve with full reputation on particular levels, and the level queries scan every
 * LevelController loaded from Resources.
 */
using System;
using UnityEngine;

public class PlayerData
{
	private static DateTime hintFullTime = new DateTime(0);
	private const string HintFullTimeKey = "Player.HintFullTime";

	private static LevelController[] levels;

	static PlayerData()
	{
		long hintFullTimeRaw;
		// A missing key parses as 0, a moment long past, which means all hints are available;
		// unparsable text is dropped along with its key.
		if(Int64.TryParse(PlayerPrefs.GetString(HintFullTimeKey, "0"), out hintFullTimeRaw))
		{
			hintFullTime = new DateTime(hintFullTimeRaw);
		} else {
			hintFullTime = new DateTime(0);
			PlayerPrefs.DeleteKey(HintFullTimeKey);
		}
		
		levels = Resources.LoadAll<LevelController>(string.Empty);
	}
	
	public static TimeSpan HintTime {
		get {
			float hintTime = 900f;
			// Full reputation on both levels shortens 900 seconds to 900 × 0.95 × 0.9 = 769.5
			// seconds.
			if(ReputationByLevel(LevelController.EnviromentType.AbandonedAttic) == LevelController.MaxReputation)
			{
				hintTime *= 0.95f;
			}
			if(ReputationByLevel(LevelController.EnviromentType.MayorsMansion) == LevelController.MaxReputation)
			{
				hintTime *= 0.9f;
			}
			
			return TimeSpan.FromSeconds(hintTime);
		}
	}
	
	public static int MaxHint {
		get {
			int maxHint = 5;
			if(ReputationByLevel(LevelController.EnviromentType.AntiqueMansion) == LevelController.MaxReputation)
			{
				maxHint += 2;
			}
			if(ReputationByLevel(LevelController.EnviromentType.DirectorsMansion) == LevelController.MaxReputation)
			{
				maxHint += 2;
			}
			return maxHint;
		}
	}
	
	public static int Hint {
		get {
			// Each HintTime still owed counts as one missing hint, rounding up. Example with 5
			// hints of 900 seconds and 1000 seconds owed: 1000 becomes 100, then -800, so it
			// returns 5 - 2 = 3.
			var t = hintFullTime - DateTime.Now;
			for(var i=0; i<MaxHint; ++i)
			{
				if(t > TimeSpan.Zero)
				{
					t -= HintTime;
				} else {
					return MaxHint - i;
				}
			}
			return 0;
		}
	}
	
	public static TimeSpan TimeToNextHint {
		get {
			// With 1000 seconds owed and 900-second hints this returns 100 seconds; when all hints
			// are back it returns a zero or negative span.
			var t = hintFullTime - DateTime.Now;
			for(var i=0; i<MaxHint; ++i)
			{
				if(t > HintTime)
				{
					t -= HintTime;
				} else {
					return t;
				}
			}
			return HintTime + t;
		}
	}
	
	public static void RemoveHint()
	{
		// When all hints are back, the debt restarts from now rather than from a past moment.
		if(hintFullTime < DateTime.Now)
		{
			hintFullTime = DateTime.Now + HintTime;
		} else {
			hintFullTime += HintTime;
		}
		PlayerPrefs.SetString(HintFullTimeKey, hintFullTime.Ticks.ToString());
	}
	
	public static int ReputationByLevel(LevelController.EnviromentType env)
	{
		// Returns the first level with that environment, or 0 if none has it.
		foreach(var l in levels)
		{
			if(env == l.Enviroment)
				return l.Reputation;
		}
		return 0;
	}
	
	public static int TotalReputation
	{
		get {
			int totalRep = 0;
			foreach(var l in levels)
			{
				totalRep += l.Reputation;
			}
			return totalRep;
		}
	}
	
	public static void ResetHint()
	{
		hintFullTime = new DateTime(0);
		PlayerPrefs.DeleteKey(HintFullTimeKey);
	}
	
	public static LevelController GetLevelOfActiveConversation()
	{
		foreach(var l in levels)
		{
			if(!l.isLocked && !l.UnlockConversationDisplayed)
				return l;
		}
		return null;
	}
	
	public static bool HasNewConversation()
	{
		foreach(var l in levels)
		{
			// Only a level whose minimum exactly equals the total counts as new.
			if(l.MinReputation == TotalReputation && !l.UnlockConversationDisplayed)
				return true;
		}
		return false;
	}
	
	public static bool HasConversation()
	{
		foreach(var l in levels)
		{
			if(!l.isLocked && !l.UnlockConversationDisplayed)
				return true;
		}
		return false;
	}
	
	public static bool HasUnlockedItem()
	{
		foreach(var l in levels)
		{
			if(l.Reputation >= LevelController.MaxReputation && !l.RewardItemDisplayed)
				return true;
		}
		return false;
	}
}

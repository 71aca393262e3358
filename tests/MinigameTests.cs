using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MinigameTests
{
	// Reputation 3, 6 or 9 with the n minigames before done, no level talk pending, hints not full; through the middleman to the minigame.
	static (Game, Game.Session) Start(int n, string screen)
	{
		var game = new Game(new[] { "int Conversation.welcomeConversation 1", "string Player.HintFullTime " + DateTime.Now.AddHours(1).Ticks,
			"int Level.AbandonedAttic.RewardItemDisplayed 1", "int Level.AbandonedAttic.TotalScore " + (n == 0 ? 3000 : 7500),
			"int Level.MayorsMansion.TotalScore " + new[] { 0, 500, 5000 }[n] }
			.Concat(new[] { "AbandonedAttic", "MayorsMansion", "AntiqueMansion", "DirectorsMansion" }.Take(n + 2).Select(e => $"int Level.{e}.UnlockConversationDisplayed 1"))
			.Concat(new[] { "Lockpicking", "Puzzle" }.Take(n).Select(m => $"int Minigame.Screen{m} 1")).ToArray());
		var host = game.Open();
		var look = host.Do("wait 2", "look");
		Assert.Equal($"{3 + 3 * n}/35", Game.Text(look, "reputationText"));
		Assert.Contains("sprite middlemanVykricnik", look);
		look = Talk(host);
		Assert.Equal("screen " + screen, look[0]);
		Assert.Contains("button start", look);
		host.Do("tap start", "wait 1");
		return (game, host);
	}

	static string[] Talk(Game.Session host)
	{
		var look = host.Do("tap middleman", "wait 1", "look");
		for (var i = 0; i < 9 && look.Contains("button next"); i++) look = host.Do("tap next", "wait 1", "look");
		return look;
	}

	// The result leads back to the map with full hints; the minigame is saved and not offered again.
	static void Finish(Game game, Game.Session host, string screen)
	{
		Assert.Contains("dialog DialogMinigameResult", host.Do("wait 2", "look"));
		var look = host.Do("tap continue", "wait 1", "look");
		Assert.Equal("screen ScreenMap", look[0]);
		Assert.Equal("5/5", Game.Text(look, "hintText"));
		Assert.DoesNotContain("sprite middlemanVykricnik", look);
		Assert.Equal("screen ScreenMap", Talk(host)[0]);
		host.End();
		var prefs = File.ReadAllText(game.PrefsFile);
		Assert.Contains($"int\tMinigame.{screen}\t1", prefs);
		Assert.DoesNotContain("Player.HintFullTime", prefs);
	}

	static string[] Pick(Game.Session host, int n) => host.Do("tap pick" + n, "wait 0.6", "look");

	static bool Lifted(string l) => l.StartsWith("lifted");

	[Fact]
	public void LockpickingOpensInTheRightOrderAndAWrongPickClosesAll()
	{
		var (game, host) = Start(0, "ScreenLockpicking");
		var order = new List<int>();
		for (var c = 1; order.Count < 3; c = c % 4 + 1)
		{
			if (order.Contains(c)) continue;
			var look = Pick(host, c);
			if (look.Contains("lifted piece" + c)) order.Add(c);
			else
			{
				Assert.DoesNotContain(look, Lifted);
				order.ForEach(o => Pick(host, o));
			}
		}
		// An open piece picked again is a wrong pick: all three drop and the order starts over.
		Assert.DoesNotContain(Pick(host, order[0]), Lifted);
		order.ForEach(o => Pick(host, o));
		Assert.Equal(4, Pick(host, 10 - order.Sum()).Count(Lifted));
		Finish(game, host, "ScreenLockpicking");
	}

	[Fact]
	public void PuzzleOpensWhenEveryTileIsTurnedToZero()
	{
		var (game, host) = Start(1, "ScreenPuzzle");
		var look = host.Do("look");
		for (var t = 1; t <= 4; t++)
		{
			var q = Angle(look, "tile" + t) / 90;
			// tile1 turns at least once, so a turn ends the puzzle even when all start at 0
			for (var i = t == 1 ? 4 - q : (4 - q) % 4; i > 0; i--) host.Do("tap tile" + t, "wait 0.4");
		}
		Finish(game, host, "ScreenPuzzle");
	}

	static int Angle(string[] look, string name) => int.Parse(look.FirstOrDefault(l => l.StartsWith($"turned {name} "))?.Split(' ')[2] ?? "0");

	// Waits until the wheel, turning at 140 degrees a second (dir 1 up, -1 down), meets the pointer, and taps.
	static void Hit(Game.Session host, string[] look, int dir)
	{
		var frames = Math.Round((dir * (Angle(look, "pointer") - Angle(look, "wheel")) % 360 + 360) % 360 * 30 / 140.0);
		host.Do(FormattableString.Invariant($"wait {frames / 30}"), "tap");
	}

	static void Win(Game.Session host)
	{
		for (var hit = 0; hit < 8; hit++)
		{
			var look = host.Do("look");
			Assert.Equal($"{8 - hit}", Game.Text(look, "countText"));
			Assert.DoesNotContain("text tryAgain: Try again!", look);
			Hit(host, look, hit % 2 == 0 ? 1 : -1);
		}
	}

	[Fact]
	public void TreasureOpensAfterEightHits()
	{
		var (game, host) = Start(2, "ScreenTreasure");
		Win(host);
		// Back before the result: the minigame is not done, and the middleman opens it again, whole.
		Assert.Equal("screen ScreenMap", host.Do("wait 0.3", "back", "wait 1", "look")[0]);
		Assert.Contains("sprite wheel", Talk(host));
		host.Do("tap start", "wait 1");
		Win(host);
		Finish(game, host, "ScreenTreasure");
	}

	[Fact]
	public void TreasureMissShowsTryAgainAndTheNextTapStartsOver()
	{
		var (_, host) = Start(2, "ScreenTreasure");
		Hit(host, host.Do("look"), 1);
		// Right after a hit the new pointer is far from the wheel.
		var look = host.Do("tap", "look");
		Assert.Contains("text tryAgain: Try again!", look);
		Assert.Equal("7", Game.Text(look, "countText"));
		look = host.Do("tap", "wait 0.5", "look");
		Assert.DoesNotContain("text tryAgain: Try again!", look);
		Assert.Equal("8", Game.Text(look, "countText"));
		Assert.Equal(0, Angle(look, "wheel"));
		Assert.Contains("button start", look);
		host.End();
	}

	[Fact]
	public void APuzzlePieceTurnsAQuarterAndLandsExactly()
	{
		var piece = new GameObject("tile").AddComponent<ScriptPuzzlePiece>();
		var turns = 0;
		piece.OnRotate += p => turns++;
		piece.Init();
		var start = piece.transform.localRotation.eulerAngles.z;
		var zero = false;
		for (var i = 1; i <= 4; i++)
		{
			piece.gameObject.SendMessage("OnClick");
			piece.gameObject.SendMessage("OnClick"); // ignored while it turns
			for (var f = 0; f < 9; f++) Engine.Step();
			var z = piece.transform.localRotation.eulerAngles.z;
			Assert.Equal(i, turns);
			Assert.Equal((start + 90 * i) % 360, z, 3);
			zero |= z == 0;
		}
		Assert.True(zero);
		Assert.Equal(start, piece.transform.localRotation.eulerAngles.z);
	}
}

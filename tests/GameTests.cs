/*
 * Plays level 1 through the host and checks the item bar, the hints, the score breakdown, the
 * result dialogs, the reward and minigame offers, and the saved PlayerPrefs. Each test seeds
 * prefs, runs Open to reach the round, taps item names and waits, then splits the output into
 * looks at each "screen " line. Cmds flattens arrays and single strings into one command list, and
 * Bar reads the three item slots of a look.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Marks the welcome talk as seen; ConversationTests uses it as well.
	/// </summary>
	internal const string Skip = "int Conversation.welcomeConversation 1";
	/// <summary>
	/// Map, the level 1 marker, the play dialog, then two seconds for the round to start.
	/// </summary>
	static readonly string[] Open = { "wait 2", "tap level1", "wait 1", "tap play", "wait 2" };
	// Only the items in the bar answer; the others print "no button".
	static readonly string[] Items = { "tap Vase", "tap Clock", "tap Book", "tap Key", "tap Coin", "tap Ring" };

	/// <summary>
	/// Each part is either a string[] spliced in whole or a single string; any other type throws at
	/// the cast.
	/// </summary>
	internal static string[] Cmds(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

	internal static string[][] Looks(string output)
	{
		// Trimming '\r' keeps Windows line ends out of the "screen " match and the text
		// comparisons.
		var lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
		var starts = Enumerable.Range(0, lines.Count).Where(i => lines[i].StartsWith("screen ")).Append(lines.Count).ToArray();
		return starts.Zip(starts.Skip(1), (a, b) => lines.GetRange(a, b - a).ToArray()).ToArray();
	}

	/// <summary>
	/// A slot with no text line gives null.
	/// </summary>
	static string[] Bar(string[] look) => new[] { "item1", "item2", "item3" }.Select(n => Game.Text(look, n)).ToArray();

	static string Prefs(Game game) => File.ReadAllText(game.PrefsFile);

	[Fact]
	public void PlayLevelOneToANewRecord()
	{
		var game = new Game(Skip);
		// Items[..2] taps Vase and Clock, the bare "tap" is a miss, and Items[2..] taps the rest
		// before the hint.
		var looks = Looks(game.Run(Cmds(Open, "look", Items[..2], "tap", Items[2..], "tap hint", "wait 1.5", "look",
			Items, "wait 4", "look", "tap continue", "wait 1", "tap map", "wait 1", "look")));
		var first = Bar(looks[0]);
		Assert.Equal(3, first.Distinct().Count());
		Assert.Equal("5", Game.Text(looks[0], "hintText"));
		Assert.Equal("4", Game.Text(looks[1], "hintText"));
		// Exactly one name differs from the opening bar once found items are replaced.
		Assert.Single(Bar(looks[1]).Except(first));
		var result = looks[2];
		Assert.Contains("dialog DialogResult", result);
		Assert.Equal("700", Game.Text(result, "scoreText"));
		// 4 items, 6 taps: the items, the miss and the hint.
		Assert.Equal("466", Game.Text(result, "accuracyBonusText"));
		// The time bonus depends on real timing, so only its sign is checked, and the total is
		// built from it as 700 + 466 = 1166 plus time.
		var time = int.Parse(Game.Text(result, "timeBonusText"));
		Assert.True(time > 0);
		var total = 1166 + time;
		Assert.Equal(total.ToString(), Game.Text(result, "totalScoreText"));
		Assert.Contains("sprite newRecord", result);
		Assert.Contains($"Level.AbandonedAttic.TotalScore\t{total}", Prefs(game));
		Assert.Contains($"Level.AbandonedAttic.HighScore\t{total}", Prefs(game));
		Assert.Equal("screen ScreenMap", looks[3][0]);
		Assert.Equal("2/35", Game.Text(looks[3], "reputationText"));
	}

	[Fact]
	public void PauseMenuExitReturnsToTheMap()
	{
		// LastLook starts at the last screen line, so no dialog may follow it there.
		var look = Game.LastLook(new Game(Skip).Run(Cmds(Open, "tap pause", "wait 1", "tap exit", "wait 1", "look")));
		Assert.Equal("screen ScreenMap", look[0]);
		Assert.DoesNotContain(look, l => l.StartsWith("dialog"));
	}

	[Fact]
	public void RoundOnFiveStarsOffersTheGearup()
	{
		// Starting at 7000, this round lifts the attic to five stars and the result offers the
		// gear-up.
		var looks = Looks(new Game(Skip, "int Level.AbandonedAttic.TotalScore 7000").Run(Cmds(Open, Items, "wait 1.5", Items,
			"wait 4", "tap continue", "wait 1", "look", "tap equip", "wait 1", "look")));
		Assert.Contains("dialog DialogEquip", looks[0]);
		Assert.Equal("screen ScreenGearup", looks[1][0]);
		// The attic's reward not yet shown: Mayor's Mansion's round goes on as any other, the reward waits on the map.
		looks = Looks(new Game(Skip, "int Level.AbandonedAttic.TotalScore 7500").Run(Cmds(Open.Select(c => c.Replace("level1", "level2")).ToArray(),
			Items, "wait 1.5", Items, "wait 4", "tap continue", "wait 1", "look", "tap map", "wait 2", "look")));
		Assert.Contains("dialog DialogMiddleman", looks[0]);
		Assert.Contains("sprite gearupVykricnik", looks[1]);
	}

	[Fact]
	public void RoundReachingMinigameReputationOffersTheMiddleman()
	{
		var looks = Looks(new Game(Skip, "int Level.AbandonedAttic.TotalScore 1500", "int dialogTutorial2 1").Run(Cmds(Open, Items, "wait 1.5", Items,
			"wait 4", "tap continue", "wait 1", "look", "tap middleman", "wait 1", "look")));
		Assert.Contains("dialog DialogMiddleman", looks[0]);
		Assert.Equal("I have news for you. Come and see me!", Game.Text(looks[0], "message"));
		Assert.Equal("screen ScreenMiddleman", looks[1][0]);
	}

	[Fact]
	public void RoundTakesItemsByStars()
	{
		// Collects each item name shown in any bar across three looks, without duplicates and
		// sorted.
		string[] Seen(params string[] prefs) => Looks(new Game(prefs).Run(Cmds(Open, "look", Items, "wait 1.5", "look", Items, "wait 1.5", "look")))
			.SelectMany(Bar).Distinct().OrderBy(s => s).ToArray();
		var none = Seen(Skip);
		// At zero stars four items show: never Key, and only one of Coin and Ring.
		Assert.Equal(4, none.Length);
		Assert.DoesNotContain("Key", none);
		Assert.Single(none.Intersect(new[] { "Coin", "Ring" }));
		// At 500, one star, Key joins the set and makes five.
		var one = Seen(Skip, "int Level.AbandonedAttic.TotalScore 500", "int dialogTutorial1 1");
		Assert.Equal(5, one.Length);
		Assert.Contains("Key", one);
		Assert.Single(one.Intersect(new[] { "Coin", "Ring" }));
	}

	[Fact]
	public void ScoreByDifficultyWithBonusesThenTheMap()
	{
		// The two bare taps are misses, which adds two to the five item taps.
		var looks = Looks(new Game(Skip, "int Level.AbandonedAttic.TotalScore 3000", "int Minigame.ScreenLockpicking 1").Run(Cmds(Open,
			"tap", "tap", Items, "wait 110", Items, "wait 4", "look", "tap continue", "wait 1", "look")));
		// Vase, Clock, Book, Key and Coin or Ring: 100 + 200 + 300 + 200 + 100; 5 found in 7 taps; too slow for a time bonus.
		Assert.Equal("900", Game.Text(looks[0], "scoreText"));
		Assert.Equal("642", Game.Text(looks[0], "accuracyBonusText"));
		Assert.Equal("0", Game.Text(looks[0], "timeBonusText"));
		// 900 + 642 + 0.
		Assert.Equal("1542", Game.Text(looks[0], "totalScoreText"));
		Assert.Equal("screen ScreenMap", looks[1][0]);
		Assert.DoesNotContain(looks[1], l => l.StartsWith("dialog"));
	}

	[Fact]
	public void HintWithNoneLeftDoesNothing()
	{
		// Player.HintFullTime is stored as ticks a day ahead; with it the round shows 0 hints.
		var full = $"string Player.HintFullTime {DateTime.Now.AddDays(1).Ticks}";
		var game = new Game(Skip, full);
		var looks = Looks(game.Run(Cmds(Open, "look", "tap hint", "wait 1", "look")));
		Assert.Equal("0", Game.Text(looks[0], "hintText"));
		Assert.Equal("0", Game.Text(looks[1], "hintText"));
		// The file still holds just the seeded lines, tab-separated as Game writes them, so the
		// empty hint saved nothing.
		Assert.Equal(new[] { Skip, full }.Select(p => p.Replace(' ', '\t')), File.ReadAllLines(game.PrefsFile));
	}
}

/*
 * Checks which level markers the map shows for given saved scores, the play dialog of level 1, the
 * five-star reward with its extra hints, and the star arithmetic of LevelController. Map tests
 * seed prefs with the welcome talk marked seen, run to the map and read the last look. The star
 * test drives a LevelController directly, with its star scores set by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelTests
{
	const string Talked = "int Conversation.welcomeConversation 1";
	static readonly string[] Play = { "wait 2", "tap level1", "wait 1", "tap play", "wait 2" };

	static string[] Markers(string[] look) =>
		look.Select(l => l.Split(' ').Last()).Where(w => w.Length == 6 && w.StartsWith("level")).ToArray();

	/// <summary>
	/// Talked goes after the given prefs, so every map run skips the welcome talk.
	/// </summary>
	static string[] Map(params string[] prefs) => Game.LastLook(new Game(prefs.Append(Talked).ToArray()).Run("wait 2", "look"));

	[Fact]
	public void FirstStartShowsOnlyTheFirstLevel()
	{
		// No prefs at all: only level1 shows.
		Assert.Equal(new[] { "level1" }, Markers(Game.LastLook(new Game().Run("wait 2", "look"))));
	}

	[Fact]
	public void TappingLevel1OpensDialogPlay()
	{
		var look = Game.LastLook(new Game(Talked).Run("wait 2", "tap level1", "wait 1", "look"));
		Assert.Equal("dialog DialogPlay", look[1]);
		Assert.Equal("Abandoned Attic", Game.Text(look, "headerText"));
		Assert.DoesNotContain(look, l => l.StartsWith("sprite star"));
		Assert.Equal("0", Game.Text(look, "highscoreText"));
		// At total 0 the first star is 500 points away.
		Assert.Equal("500 points to the next star", Game.Text(look, "targetText"));
	}

	[Fact]
	public void ARoundThatEarnsTwoStarsShowsTheSecondLevel()
	{
		// Four passes of five item taps with a one-second wait; Key is left out, as GameTests
		// finds it absent at zero stars.
		var taps = Enumerable.Repeat(new[] { "tap Vase", "tap Clock", "tap Book", "tap Coin", "tap Ring", "wait 1" }, 4).SelectMany(t => t);
		var look = Game.LastLook(new Game(Talked).Run(Play.Concat(taps).Concat(new[] { "wait 10", "tap continue", "wait 2", "tap map", "wait 2", "look" }).ToArray()));
		Assert.Equal("screen ScreenMap", look[0]);
		Assert.Equal(new[] { "level1", "level2" }, Markers(look));
	}

	[Fact]
	public void FiveStarsShowTheRewardOnceAndAddHints()
	{
		var game = new Game(Talked, "int Level.AntiqueMansion.TotalScore 7500", "int Level.DirectorsMansion.TotalScore 7500");
		var looks = GameTests.Looks(game.Run("wait 2", "look", "tap gearup", "wait 2", "look", "tap back", "wait 2", "look"));
		Assert.Equal("9/9", Game.Text(looks[0], "hintText"));
		Assert.Contains("sprite gearupVykricnik", looks[0]);
		var reward = System.Array.IndexOf(looks[1], "sprite equip-AntiqueMansion");
		Assert.True(reward > 0);
		// The line after the reward sprite is "sprite on", so the reward shows as switched on.
		Assert.Equal("sprite on", looks[1][reward + 1]);
		// Once the reward has been seen, the gearupVykricnik sprite is gone.
		Assert.DoesNotContain("sprite gearupVykricnik", looks[2]);
		Assert.Contains("int\tLevel.AntiqueMansion.RewardItemDisplayed\t1", System.IO.File.ReadAllLines(game.PrefsFile));
	}

	[Fact]
	public void StarsAndScoreLeftAtAndAroundEachStarScore()
	{
		int[] scores = { 500, 1500, 3000, 5000, 7500 };
		var level = new GameObject("level").AddComponent<LevelController>();
		typeof(LevelController).GetField("starScores", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(level, scores);
		for (int i = 0; i < scores.Length; i++)
		{
			// One below, at, and one above each threshold.
			foreach (var total in new[] { scores[i] - 1, scores[i], scores[i] + 1 })
			{
				int stars = total < scores[i] ? i : i + 1;
				int next = stars < 5 ? scores[stars] : total;
				// For i = 1: total 1499 gives 1 star, target 1500 - 500 = 1000 and 1 left; total
				// 1500 gives 2 stars, next 3000, target 1500 and 1500 left. At five stars next is
				// the total itself, so both target and left are 0.
				int target = stars < 5 ? next - (stars > 0 ? scores[stars - 1] : 0) : 0;
				Assert.Equal(stars, level.GetStars(total, out int t, out int left));
				Assert.Equal((target, next - total), (t, left));
			}
		}
		level.TotalScore = 700;
		// 700 is one star; the next is 1500, so the target is 1500 - 500 = 1000 and 800 is left.
		Assert.Equal((1, 1000, 800), (level.Reputation, level.ScoreTarget, level.ScoreLeft));
	}

	[Fact]
	public void LevelShowsOnceTotalReputationReachesItsMinimum()
	{
		// Attic at 3000 (three stars) shows level2; adding one Mayors Mansion star for four shows
		// level3 as well.
		Assert.Equal(new[] { "level1", "level2" }, Markers(Map("int Level.AbandonedAttic.TotalScore 3000")));
		Assert.Equal(new[] { "level1", "level2", "level3" },
			Markers(Map("int Level.AbandonedAttic.TotalScore 3000", "int Level.MayorsMansion.TotalScore 500")));
	}

	[Fact]
	public void FullAtticAndMansionShortenTheHintTime()
	{
		// Spends a hint, leaves through the pause menu, and reads the hint timer on the map.
		static string Timer(params string[] prefs) => Game.Text(Game.LastLook(new Game(prefs.Append(Talked).ToArray())
			.Run(Play.Concat(new[] { "tap hint", "tap pause", "wait 1", "tap exit", "wait 2", "look" }).ToArray())), "hintTimerText");
		// 15:00 or 14:59, allowing for a second that ticks by during the run.
		Assert.Matches("^(15:00|14:59)$", Timer());
		Assert.Matches("^12:(50|49)$", Timer("int Level.AbandonedAttic.TotalScore 7500", "int Level.MayorsMansion.TotalScore 7500"));
	}
}

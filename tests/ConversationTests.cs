/*
 * Drives the host through the welcome talk, the middleman's talks and the speech bubble, then
 * checks the bubble text, the screen reached and the saved PlayerPrefs. Most tests seed a Game
 * with pref lines, run typed commands, split the output into looks at each "screen " line and read
 * the bubbleText line from them. The last test builds a ScriptMiddlemanBubble in this process,
 * sets its private fields by reflection and steps the engine frame by frame.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

public class ConversationTests
{
	/// <summary>
	/// Marks the welcome talk as seen, so the map opens without it.
	/// </summary>
	const string Skip = GameTests.Skip;
	/// <summary>
	/// Lines the middleman may say when nothing is pending; tests accept any one of them.
	/// </summary>
	static readonly string[] Chats = { "Nothing new for you today.", "The police asked about you again.", "Any new work for me?" };

	/// <summary>
	/// Indices count looks, not commands: only lines starting with "screen " open a new entry.
	/// </summary>
	static string[][] Looks(Game game, params string[] commands) => GameTests.Looks(game.Run(commands));

	/// <summary>
	/// Null when the look has no bubbleText line; an empty string when the bubble is shown but
	/// empty.
	/// </summary>
	static string Bubble(string[] look) => Game.Text(look, "bubbleText");

	[Fact]
	public void WelcomeTalkShowsOnceOnTheFirstMap()
	{
		const string first = "Welcome, new face. I'm the middleman: I find the jobs, you do the work.";
		var game = new Game();
		// Each look is checked against a step of the talk: the first tap completes the line, the
		// second moves on to an empty Thief bubble, and the later waits and taps end the talk.
		var looks = Looks(game, "wait 0.5", "look", "tap conversation", "look", "tap conversation", "look",
			"wait 3", "tap conversation", "wait 3", "tap conversation", "wait 1", "look");
		// A proper prefix: half a second in, typing has begun but has not finished.
		Assert.True(first.StartsWith(Bubble(looks[0])) && Bubble(looks[0]).Length < first.Length);
		Assert.Equal(first, Bubble(looks[1]));
		Assert.Equal("", Bubble(looks[2]));
		Assert.Contains("sprite speaker-Thief", looks[2]);
		Assert.Null(Bubble(looks[3]));
		Assert.Contains("sprite hand", looks[3]);
		Assert.Contains("Conversation.welcomeConversation\t1", File.ReadAllText(game.PrefsFile));
		// The same game reuses its PrefsFile, so this new run reads the saved flag and shows no
		// bubble.
		Assert.Null(Bubble(Game.LastLook(game.Run("wait 2", "look"))));
	}

	[Fact]
	public void MiddlemanFirstGivesLevelOneTalk()
	{
		var game = new Game(Skip);
		// With only Skip seeded, no level talk has been shown yet, so the level 1 talk comes
		// first.
		var looks = Looks(game, "wait 2", "tap middleman", "wait 3", "look", "tap next", "wait 3", "tap next", "wait 1", "look");
		Assert.Equal("Let's start small: an old attic nobody has opened in years.", Bubble(looks[0]));
		Assert.Equal("screen ScreenMap", looks[1][0]);
		Assert.Contains("Level.AbandonedAttic.UnlockConversationDisplayed\t1", File.ReadAllText(game.PrefsFile));
	}

	[Fact]
	public void MiddlemanChatsWhenNothingIsNew()
	{
		// The level 1 talk is already marked shown and there is no score, so only a chat is left.
		var looks = Looks(new Game(Skip, "int Level.AbandonedAttic.UnlockConversationDisplayed 1"), "wait 2", "tap middleman", "wait 3", "look",
			"tap next", "wait 3", "tap next", "wait 3", "tap next", "wait 1", "look");
		Assert.Contains(Bubble(looks[0]), Chats);
		Assert.Equal("screen ScreenMap", looks[1][0]);
	}

	[Fact]
	public void MiddlemanTeachesLockpickingAtReputationThree()
	{
		// Both level talks are marked shown and the attic holds 3000, so lockpicking is next and
		// the talk ends on its screen.
		var looks = Looks(new Game(Skip, "int Level.AbandonedAttic.TotalScore 3000", "int Level.AbandonedAttic.UnlockConversationDisplayed 1",
			"int Level.MayorsMansion.UnlockConversationDisplayed 1"), "wait 2", "tap middleman", "wait 3", "look", "tap next", "wait 3", "tap next", "wait 1", "look");
		Assert.Equal("Some doors won't open on their own. Time you learned to pick a lock.", Bubble(looks[0]));
		Assert.Equal("screen ScreenLockpicking", looks[1][0]);
	}

	[Fact]
	public void MiddlemanPicksLevelTalkBeforeMinigameAndSkipsCompletedOnes()
	{
		// Prepend runs in reverse, so the prefs come out as the 3000 total, then Skip, then the
		// given lines.
		string Talk(params string[] prefs) => Bubble(Game.LastLook(new Game(prefs.Prepend(Skip).Prepend("int Level.AbandonedAttic.TotalScore 3000").ToArray())
			.Run("wait 2", "tap middleman", "wait 3", "look")));
		// Level 1 and 2 talks and lockpicking are all open: level 1 comes first.
		Assert.StartsWith("Let's start small", Talk());
		// Both level talks and the lockpicking minigame are marked done, so nothing is pending and
		// a chat line shows.
		Assert.Contains(Talk("int Level.AbandonedAttic.UnlockConversationDisplayed 1", "int Level.MayorsMansion.UnlockConversationDisplayed 1",
			"int Minigame.ScreenLockpicking 1"), Chats);
	}

	[Fact]
	public void BubbleTypesFinishesAndResets()
	{
		var text = new GameObject("text").AddComponent<TextMeshPro>();
		var speakers = new[] { new GameObject("middleman"), new GameObject("thief") };
		var bubble = new GameObject("bubble").AddComponent<ScriptMiddlemanBubble>();
		// text and speakers are private fields, so they are set by reflection before Init reads
		// them.
		foreach (var (name, value) in new (string, object)[] { ("text", text), ("speakers", speakers) })
			typeof(ScriptMiddlemanBubble).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bubble, value);

		// Thief shows only speakers[1]; the Middleman test below shows speakers[0].
		bubble.Init(ConversationData.TargetType.Thief, "Hello there");
		Assert.False(speakers[0].activeSelf);
		Assert.True(speakers[1].activeSelf);
		Engine.Step();
		Assert.False(bubble.isFinished);
		// One frame types part of the line: more than nothing and fewer than all 11 characters.
		Assert.True(text.text.Length is > 0 and < 11 && "Hello there".StartsWith(text.text));
		bubble.Finish();
		Assert.True(bubble.isFinished);
		Assert.Equal("Hello there", text.text);

		bubble.Init(ConversationData.TargetType.Middleman, "Hi");
		// Ten frames are enough to type the two characters of "Hi" with no Finish call.
		for (var i = 0; i < 10; i++) Engine.Step();
		Assert.True(bubble.isFinished);
		Assert.Equal("Hi", text.text);
		Assert.True(speakers[0].activeSelf);

		// Reset leaves the bubble finished, empties the text and hides every speaker.
		bubble.Reset();
		Assert.True(bubble.isFinished);
		Assert.Equal("", text.text);
		Assert.DoesNotContain(speakers, s => s.activeSelf);
	}
}

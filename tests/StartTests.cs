/*
 * Tests that start a Game, optionally seeded with saved preference lines, and feed it scripted
 * wait, tap, back and look commands. Each look reports the current screen as lines, and the
 * assertions check those lines, named texts within them and the preferences file the game writes.
 */
using Xunit;

public class StartTests
{
	/// <summary>
	/// Seeded preference in the same type, name, value form as "string user_lang fr", so runs begin
	/// with welcomeConversation already set to 1.
	/// </summary>
	const string Talked = "int Conversation.welcomeConversation 1";

	[Fact]
	public void StartShowsTheMapWithTheWelcomeTalk()
	{
		var look = Game.LastLook(new Game().Run("wait 2", "look"));
		Assert.Equal("screen ScreenMap", look[0]);
		Assert.Equal("0/35", Game.Text(look, "reputationText"));
		Assert.Equal("5/5", Game.Text(look, "hintText"));
		Assert.Contains("music music-map", look);
	}

	[Fact]
	public void SplashPicksTheSavedLanguageElseEnglish()
	{
		var fr = Game.LastLook(new Game("string user_lang fr").Run("wait 2", "look"));
		Assert.StartsWith("Bienvenue", Game.Text(fr, "bubbleText"));
		var en = Game.LastLook(new Game().Run("wait 2", "look"));
		Assert.StartsWith("Welcome", Game.Text(en, "bubbleText"));
	}

	[Fact]
	public void SettingsMenuSavesMusicSoundsAndLanguage()
	{
		// The same instance runs twice below, so the second run starts from the preferences the
		// first one saved.
		var game = new Game(Talked);
		var looks = GameTests.Looks(game.Run("wait 2", "tap settings", "wait 1", "tap music", "tap sounds", "wait 1", "look",
			"tap about", "wait 1", "look", "tap close", "wait 1", "tap language", "wait 1", "tap fr", "wait 1", "look"));
		Assert.Equal("Music Off", Game.Text(looks[0], "music"));
		Assert.Equal("Sounds Off", Game.Text(looks[0], "sounds"));
		// With music off, no line names a playing track.
		Assert.DoesNotContain(looks[0], l => l.StartsWith("music "));
		Assert.Equal("Hidden Objects", Game.Text(looks[1], "gameNameText"));
		Assert.Equal("Version: 1.0", Game.Text(looks[1], "versionText"));
		Assert.Equal("Musique Non", Game.Text(looks[2], "music"));

		// The next start keeps the choices; music goes back on.
		looks = GameTests.Looks(game.Run("wait 2", "tap settings", "wait 1", "look", "tap music", "wait 2", "look"));
		Assert.Equal("Sons Non", Game.Text(looks[0], "sounds"));
		Assert.DoesNotContain(looks[0], l => l.StartsWith("music "));
		Assert.Equal("Musique Oui", Game.Text(looks[1], "music"));
		Assert.Contains("music music-map", looks[1]);
		var prefs = System.IO.File.ReadAllLines(game.PrefsFile);
		Assert.Contains("int\tisMusic\t1", prefs);
		Assert.Contains("int\tisSounds\t0", prefs);
		Assert.Contains("string\tuser_lang\tfr", prefs);
	}

	[Fact]
	public void BackThenYesQuitsFromTheMap()
	{
		var output = new Game(Talked).Run("wait 2", "back", "wait 1", "look", "tap yes", "look", "wait 1", "look");
		Assert.Contains("dialog DialogQuit", Game.LastLook(output));
		// Three looks were asked for but only one produced output, so tapping yes ends the run.
		Assert.Single(GameTests.Looks(output));
	}
}

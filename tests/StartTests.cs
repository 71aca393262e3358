using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheMapWithTheWelcomeTalk()
	{
		var look = Game.LastLook(new Game().Run("wait 2", "look"));
		Assert.Equal("screen ScreenMap", look[0]);
		Assert.Equal("0/35", Game.Text(look, "reputationText"));
		Assert.Equal("5/5", Game.Text(look, "hintText"));
		Assert.Contains("music music-map", look);
	}
}

/*
 * Runs the example program on a 5-by-5 layout and checks the grid it prints after each path
 * command, plus the message of the confirm dialog.
 */
using Xunit;

public class ExampleTests
{
	/// <summary>
	/// Read row by row, five cells to a row; letters are path ends and dots are empty cells.
	/// </summary>
	const string Layout = "GG.YY..R...B.B...R.......";

	[Fact]
	public void PathsJoiningAllFourColoursCompleteTheGridAndACrossingCutsInEitherOrder()
	{
		var output = Game.Example(Layout, "path 0 1", "path 3 4", "path 11 12 13", "path 7 12 17", "path 11 16 21 22 23 18 13", "path 11 12 13");
		Assert.Contains("> path 7 12 17\nGG.YY\n..R..\n.BrB.\n..R..\n.....\ncompleted: no\n", output);
		Assert.Contains("GG.YY\n..R..\n.BrB.\n.bRb.\n.bbb.\ncompleted: yes\n", output);
		// Redrawing blue through 12 replaces the long blue path and takes the crossing from red,
		// so 12 becomes "b".
		Assert.EndsWith("> path 11 12 13\nGG.YY\n..R..\n.BbB.\n..R..\n.....\ncompleted: no\n", output);
	}

	[Fact]
	public void ConfirmShowsItsMessage()
	{
		Assert.Contains("message: Leave the game?\nshown: yes\n", Game.Example(Layout, "confirm Leave the game?"));
	}
}

/*
 * Builds a 5-by-5 GameArea in this process and checks path colours at a crossing, along with the
 * tween easing functions and the Common helpers. Board makes a cell prefab under an inactive
 * parent, wires three child SpriteRenderers into private GameCell fields by reflection, then lets
 * GameArea.Init create 25 cells and reads them back as the area's first 25 children. Draw calls
 * CreatePath, then AddPath for each later cell, then FinishPath.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SlipTests
{
	GameArea area;
	GameCell[] cells;

	// Green 0-1, Yellow 3-4, Red ends 7 and 17, Blue ends 11 and 13; Red and Blue cross at 12.
	void Board()
	{
		var prefabs = new GameObject("prefabs");
		// With its parent inactive, the prefab cell is not active in the hierarchy.
		prefabs.SetActive(false);
		var cell = new GameObject("cell");
		cell.transform.SetParent(prefabs.transform);
		cell.AddComponent<SpriteRenderer>();
		var c = cell.AddComponent<GameCell>();
		foreach (var f in new[] { "connector", "joinPoint", "joinEdge" })
		{
			var part = new GameObject(f);
			part.transform.SetParent(cell.transform);
			Set(c, f, part.AddComponent<SpriteRenderer>());
		}
		area = new GameObject("area").AddComponent<GameArea>();
		Set(area, "gameCellPrefab", c);
		// Each character maps by its index in ".RGYB": '.' 0, 'R' 1, 'G' 2, 'Y' 3, 'B' 4, cast to
		// CellType.
		area.Init("GG.YY..R...B.B...R.......".Select(ch => (GameCell.CellType)".RGYB".IndexOf(ch)).ToArray());
		cells = Enumerable.Range(0, 25).Select(i => area.transform.GetChild(i).GetComponent<GameCell>()).ToArray();
	}

	static void Set(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

	void Draw(params int[] path)
	{
		area.CreatePath(cells[path[0]]);
		foreach (var i in path.Skip(1)) area.AddPath(cells[i]);
		area.FinishPath();
	}

	/// <summary>
	/// Parts follow the order the children were added: 0 connector, 1 joinPoint, 2 joinEdge.
	/// </summary>
	Color Part(int cell, int part) => cells[cell].transform.GetChild(part).GetComponent<SpriteRenderer>().color;

	[Fact]
	public void SecondsToTimeShowsHoursOnlyWhenThereAreAny()
	{
		// 3725 seconds is 1 h 2 min 5 s; 125 seconds has no hours, so that field is left out.
		Assert.Equal("1:02:05", Common.SecondsToTime(3725));
		Assert.Equal("2:05", Common.SecondsToTime(125));
	}

	[Fact]
	public void APathTakesTheColourOfItsStart()
	{
		Board();
		Draw(11, 12, 13);
		// The crossing cell 12 takes the start cell's colour on both its joinPoint and its
		// joinEdge.
		Assert.Equal(Part(11, 0), Part(12, 1));
		Assert.Equal(Part(11, 0), Part(12, 2));
		Draw(7, 12, 17);
		// The red path drawn later through 12 turns the crossing red.
		Assert.Equal(GameCell.GetCellColor(GameCell.CellType.Red), Part(12, 1));
	}

	[Fact]
	public void EasesRunFromStartToEndAndBothBackEaseInsDipAlike()
	{
		Vector3 a = new Vector3(1, 2, 3), b = new Vector3(4, 6, 8);
		foreach (var ease in new Func<Vector3, Vector3, float, Vector3>[] { myTween.easeSpring, myTween.easeOutQuad, myTween.easeInBack, myTween.easeOutBack, myTween.easeOutBounce, myTween.easeInSine, myTween.easeOutSine })
		{
			// Every easing gives the start at t 0 and the end at t 1.
			Assert.True(ease(a, b, 0) == a && ease(a, b, 1) == b);
		}
		foreach (var ease in new Func<float, float, float, float>[] { myTween.easeSpring, myTween.easeInBack, myTween.easeOutBack })
		{
			Assert.Equal(1, ease(1, 5, 0), 4);
			Assert.Equal(5, ease(1, 5, 1), 4);
		}
		// At t 0.5 easeInBack dips below its start of 0.
		Assert.Equal(-0.0877, myTween.easeInBack(0, 1, 0.5f), 4);
		// The Vector3 overload matches the float one on each component.
		Assert.Equal(myTween.easeInBack(0, 1, 0.3f), myTween.easeInBack(Vector3.zero, Vector3.one, 0.3f).x, 5);
	}

	[Fact]
	public void CommonHelpersHashDrawMeasureAndNameTheBuild()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Common.CalculateMd5Hash("abc"));
		var draws = Enumerable.Range(0, 1000).Select(i => Common.GetRandomGausian(10, 4)).ToArray();
		// A thousand draws all stay within 10 ± 2 and reach below 9 and above 11.
		Assert.All(draws, d => Assert.InRange(d, 8, 12));
		Assert.True(draws.Min() < 9 && draws.Max() > 11);
		new GameObject("camera").AddComponent<Camera>();
		// Up is 90 degrees and down is -90.
		Assert.Equal(90, Common.Angle(Vector3.up), 3);
		Assert.Equal(-90, Common.Angle(-Vector3.up), 3);
		Assert.Equal("Hidden Objects", Common.ProductName);
		Assert.Equal("1.0", Common.BundleVersion);
	}
}

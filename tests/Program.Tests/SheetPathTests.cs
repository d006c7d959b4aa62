/*
 * SheetPath routes over a 5x3 sheet of 16-pixel cells whose column 2 is a wall except in row 2.
 */
using System.Collections.Generic;
using Xunit;

public class SheetPathTests
{
	// Walkable cells in every direction; wallRows are the rows of column 2 left out.
	static Sheet MakeSheet(params int[] wallRows)
	{
		List<SceneCell> cells = new List<SceneCell>();
		for (int col = 0; col < 5; col++)
		{
			for (int row = 0; row < 3; row++)
			{
				if (col == 2 && System.Array.IndexOf(wallRows, row) >= 0)
				{
					continue;
				}
				SceneCell cell = new SceneCell();
				cell._457 = col;
				cell._58 = row;
				for (int d = 0; d < 8; d++)
				{
					cell._461[d] = true;
				}
				cells.Add(cell);
			}
		}
		Sheet sheet = new Sheet();
		sheet._553 = cells.ToArray();
		sheet._555 = new SheetPath(sheet);
		sheet._555.paoRead();
		return sheet;
	}

	// Walks from the centre of cell (0,0) to the centre of (tx,ty) and returns the waypoints' cells.
	static List<(int, int)> Walk(SheetPath path, int tx, int ty)
	{
		Assert.Equal(1, path.__227(8000, 8000, 0, 0, tx * 16 + 8, ty * 16 + 8));
		List<(int, int)> cells = new List<(int, int)>();
		while (true)
		{
			cells.Add((path._404 / 16000, path._405 / 16000));
			if (path._403 == path._402)
			{
				return cells;
			}
			Assert.True(path.__228(path._404, path._405, 0));
		}
	}

	[Fact]
	public void RouteGoesAroundTheWall()
	{
		List<(int, int)> cells = Walk(MakeSheet(0, 1)._555, 4, 0);
		Assert.Equal((0, 0), cells[0]);
		Assert.Equal((4, 0), cells[cells.Count - 1]);
		Assert.DoesNotContain((2, 0), cells);
		Assert.DoesNotContain((2, 1), cells);
		Assert.Contains((2, 2), cells);
		Assert.Equal(5, cells.Count);
	}

	[Fact]
	public void UnreachableTargetIsRefused()
	{
		SheetPath path = MakeSheet(0, 1, 2)._555;
		Assert.Equal(0, path.__227(8000, 8000, 0, 0, 4 * 16 + 8, 8));
		Assert.Equal(0, path.__227(8000, 8000, 0, 0, 2 * 16 + 8, 8));
	}

	[Fact]
	public void SameCellIsAccepted()
	{
		SheetPath path = MakeSheet(0, 1)._555;
		Assert.Equal(new List<(int, int)> { (0, 0) }, Walk(path, 0, 0));
		Assert.Equal(0, path._402);
		Assert.True(path.__228(8000, 8000, 0));
	}
}

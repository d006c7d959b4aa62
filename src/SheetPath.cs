/*
 * The route of one walker over a Sheet. FindRoute plans the shortest path over the sheet's 16-pixel
 * cells with 8 moves (Dijkstra, 1000 per straight and 1414 per diagonal step; a move in direction
 * d is allowed when the cell's allowedDirs[d] is set and the next cell is in m_cells) and keeps one waypoint
 * per cell centre, in thousandths of a pixel. m_lastWay is the last waypoint's index (-1 = no route),
 * m_currentWay the waypoint being walked to and m_currentWayX/m_currentWayY that waypoint. ReachWaypoint moves on one waypoint.
 */
using System.Collections.Generic;

public class SheetPath
{
	// Direction index = AnimDir: LEFT, RIGHT, FRONT, BACK, FL, FR, BL, BR.
	private static readonly int[] DX = { -1, 1, 0, 0, -1, 1, -1, 1 };
	private static readonly int[] DY = { 0, 0, 1, -1, 1, 1, -1, -1 };

	public int		m_lastWay = -1;
	public int		m_currentWay;
	public int		m_currentWayX;
	public int		m_currentWayY;
	private Sheet	m_sheet;
	private Dictionary<(int, int), SceneCell> m_cells;
	private int[]	m_wayX;
	private int[]	m_wayY;

	public SheetPath(Sheet sheet)
	{
		this.m_sheet = sheet;
	}

	public void Read()
	{
		this.m_cells = new Dictionary<(int, int), SceneCell>();
		for (int i = 0; i < this.m_sheet.m_cells.Length; i++)
		{
			this.m_cells[(this.m_sheet.m_cells[i].column, this.m_sheet.m_cells[i].row)] = this.m_sheet.m_cells[i];
		}
		this.m_lastWay = -1;
		this.m_currentWay = 0;
	}

	public void Unload()
	{
		this.m_cells = null;
		this.m_wayX = null;
		this.m_wayY = null;
		this.m_lastWay = -1;
		this.m_currentWay = 0;
	}

	private SceneCell Cell(int col, int row)
	{
		SceneCell cell;
		this.m_cells.TryGetValue((col, row), out cell);
		return cell;
	}

	// Returns 1 when a route from the walker's cell to the cell of (targetX, targetY) is ready, 0 when the target can't be reached.
	public int FindRoute(int x1000, int y1000, int cellX, int cellY, int targetX, int targetY)
	{
		SceneCell start = this.Cell(cellX, cellY) ?? this.Cell(x1000 / 16000, y1000 / 16000);
		if (start == null)
		{
			long best = long.MaxValue;
			for (int i = 0; i < this.m_sheet.m_cells.Length; i++)
			{
				long dx = this.m_sheet.m_cells[i].GetX() * 1000L - x1000, dy = this.m_sheet.m_cells[i].GetY() * 1000L - y1000;
				if (dx * dx + dy * dy < best)
				{
					best = dx * dx + dy * dy;
					start = this.m_sheet.m_cells[i];
				}
			}
		}
		SceneCell target = this.Cell(targetX / 16, targetY / 16);
		if (start == null || target == null)
		{
			return 0;
		}
		Dictionary<SceneCell, int> cost = new Dictionary<SceneCell, int>();
		Dictionary<SceneCell, SceneCell> from = new Dictionary<SceneCell, SceneCell>();
		PriorityQueue<SceneCell, int> queue = new PriorityQueue<SceneCell, int>();
		cost[start] = 0;
		queue.Enqueue(start, 0);
		SceneCell cell;
		int d;
		while (queue.TryDequeue(out cell, out d) && cell != target)
		{
			if (d > cost[cell])
			{
				continue;
			}
			for (int i = 0; i < AnimDir.COUNT; i++)
			{
				SceneCell next = cell.allowedDirs[i] ? this.Cell(cell.column + DX[i], cell.row + DY[i]) : null;
				int nextCost = d + (i < 4 ? 1000 : 1414);
				int known;
				if (next == null || (cost.TryGetValue(next, out known) && known <= nextCost))
				{
					continue;
				}
				cost[next] = nextCost;
				from[next] = cell;
				queue.Enqueue(next, nextCost);
			}
		}
		if (!cost.ContainsKey(target))
		{
			return 0;
		}
		List<SceneCell> path = new List<SceneCell>();
		for (SceneCell c = target; c != start; c = from[c])
		{
			path.Insert(0, c);
		}
		path.Insert(0, start);
		this.m_wayX = new int[path.Count];
		this.m_wayY = new int[path.Count];
		for (int i = 0; i < path.Count; i++)
		{
			this.m_wayX[i] = path[i].GetX() * 1000;
			this.m_wayY[i] = path[i].GetY() * 1000;
		}
		this.m_lastWay = path.Count - 1;
		this.m_currentWay = 0;
		this.m_currentWayX = this.m_wayX[0];
		this.m_currentWayY = this.m_wayY[0];
		return 1;
	}

	// Returns true when the waypoint current at the call is within step of (x, y), and then targets the next one.
	public bool ReachWaypoint(int x, int y, int step)
	{
		if (this.m_lastWay < 0)
		{
			return true;
		}
		long dx = this.m_currentWayX - x, dy = this.m_currentWayY - y;
		if (dx * dx + dy * dy > (long)step * step)
		{
			return false;
		}
		if (this.m_currentWay < this.m_lastWay)
		{
			this.m_currentWay++;
			this.m_currentWayX = this.m_wayX[this.m_currentWay];
			this.m_currentWayY = this.m_wayY[this.m_currentWay];
		}
		return true;
	}
}

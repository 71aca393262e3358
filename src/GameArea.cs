/*
 * Holds a five-column board of GameCell objects and the player's colour paths across it, one path
 * list per non-empty colour. Init builds and positions cells from a type array, and Reset restores
 * their types and empties the paths. During a drag, CreatePath picks the path to edit, AddPath
 * extends or trims it cell by cell while redrawing links through PrevCell and Edge, and FinishPath
 * cuts crossings out of the other paths. isCompleted reports whether every colour path joins two
 * cells of its colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameArea : MonoBehaviour
{
    /// <summary>
    /// Cell pitch is CellSize + CellDistance = 203 units.
    /// </summary>
    private const int CellSize = 200;
    private const int CellDistance = 3;

    [SerializeField]
    private GameCell gameCellPrefab;

    private List<GameCell> cells = new List<GameCell>();

    /// <summary>
    /// One list per colour: the CellType count minus one for Empty, so colour c uses paths[(int)c -
    /// 1].
    /// </summary>
    private List<GameCell>[] paths = new List<GameCell>[System.Enum.GetValues(typeof(GameCell.CellType)).Length - 1];

    private List<GameCell> currentPath;

    private GameCell.CellType[] gameData;

    public bool isCompleted
    {
        get
        {
            foreach (var path in paths)
            {
                // A path counts as finished when it has at least two cells and its first and last
                // cells share a type; its first cell is the coloured endpoint it was started from.
                if (
                    path.Count < 2
                    || path[0].Type != path[path.Count - 1].Type
                )
                {
                    return false;
                }
            }

            return true;
        }
    }

    public void Clear()
    {
        for (var c = 0; c < paths.Length; c++)
        {
            paths[c] = new List<GameCell>();
        }

        foreach (var cell in cells)
        {
            Destroy(cell.gameObject);
        }
        cells.Clear();
    }

    public void Init(GameCell.CellType[] gameData)
    {
        this.gameData = gameData;

        foreach (var cell in cells)
        {
            Destroy(cell.gameObject);
        }
        cells.Clear();

        for (int f = 0; f < gameData.Length; f++)
        {
            var cell = Instantiate(gameCellPrefab);

            cell.transform.SetParent(this.transform);
            // Row-major layout centred on the area: index f sits at column f % 5 and row f / 5,
            // each shifted by 2, so f = 0 lands at (-406, 406) and f = 12 at (0, 0) on a 5 by 5
            // grid.
            cell.transform.localPosition = new Vector3((f % 5 - 2) * (CellSize + CellDistance), (-f / 5 + 2) * (CellSize + CellDistance), 0);

            cells.Add(cell);
        }

        Reset();
    }

    public void Reset()
    {
        for (var c = 0; c < paths.Length; c++)
        {
            paths[c] = new List<GameCell>();
        }

        for (int f = 0; f < cells.Count; f++)
        {
            // gameData and cells are matched by index, so Reset must follow an Init that built the
            // cells from the same array.
            cells[f].Init(gameData[f]);
        }
    }

    public bool CreatePath(GameCell cell)
    {
        if (cell != null)
        {
            // Pressing an empty cell resumes the colour path that already passes through it and
            // cuts off everything after that cell; an empty cell on no path starts nothing and
            // returns false.
            if (cell.Type == GameCell.CellType.Empty)
            {
                foreach (var path in paths)
                {
                    if (path.Contains(cell))
                    {
                        currentPath = path;

                        var index = path.IndexOf(cell) + 1;
                        for (int f = index; f < path.Count; f++)
                        {
                            path[f].PrevCell = null;
                        }
                        path.RemoveRange(index, path.Count - index);

                        return true;
                    }
                }
            }
            else
            {
                // Pressing a coloured endpoint restarts that colour's path from scratch and clears
                // its old links.
                currentPath = paths[(int)cell.Type - 1];

                foreach (var c in currentPath)
                {
                    c.PrevCell = null;
                }
                currentPath.Clear();

                currentPath.Add(cell);

                return true;
            }
        }
        return false;
    }

    public bool AddPath(GameCell cell)
    {
        if (currentPath != null && currentPath.Count > 0)
        {
            // Moving back onto an earlier cell of the current path trims the path so that it ends
            // at that cell.
            if (
                currentPath.Contains(cell)
                && currentPath[currentPath.Count - 1] != cell
            )
            {
                var index = currentPath.IndexOf(cell) + 1;
                for (int f = index; f < currentPath.Count; f++)
                {
                    currentPath[f].PrevCell = null;
                }
                currentPath.RemoveRange(index, currentPath.Count - index);
            }

            // Relinks each other path up to the first cell it shares with the current path, so
            // segments uncovered by a trim are drawn again; the current path itself breaks at
            // once.
            foreach (var path in paths)
            {
                for (int f = 1; f < path.Count; f++)
                {
                    if (currentPath.Contains(path[f]))
                    {
                        break;
                    }

                    path[f].PrevCell = path[f - 1];
                    path[f - 1].Edge = GetSide(path[f - 1], path[f]);
                }
            }

            // A cell can be entered if it is empty or has the path's colour, and only while the
            // path's end is empty or is the lone starting endpoint, so a path stops growing once
            // it reaches a coloured cell.
            if (
                cell.Type == GameCell.CellType.Empty
                || cell.Type == currentPath[0].Type
            )
            {
                if (
                    currentPath[currentPath.Count - 1].Type == GameCell.CellType.Empty
                    || currentPath.Count == 1
                )
                {
                    var side = GetSide(currentPath[currentPath.Count - 1], cell);
                    if (side != GameCell.EdgeType.None)
                    {
                        // Cells of other paths after the crossed cell lose their link to their
                        // predecessor, unless they lie on the current path, but they stay in those
                        // lists until FinishPath removes them.
                        foreach (var path in paths)
                        {
                            if (path.Contains(cell))
                            {
                                var index = path.IndexOf(cell) + 1;
                                for (int f = index; f < path.Count; f++)
                                {
                                    if (!currentPath.Contains (path[f]))
                                    {
                                        path[f].PrevCell = null;
                                    }
                                }
                            }
                        }

                        // Setting PrevCell recolours the new cell's join point from the path;
                        // setting Edge on the old end then draws the connector toward it.
                        cell.PrevCell = currentPath[currentPath.Count - 1];
                        currentPath[currentPath.Count - 1].Edge = side;

                        currentPath.Add(cell);

                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Works on board indices: a difference of 1 means left unless last is in column 0, -1 means
    /// right unless cell is in column 0, 5 means above and -5 below; anything else, including a row
    /// wrap, is None. For example, last 7 and cell 6 give Left, while last 5 and cell 4 give None.
    /// </summary>
    private GameCell.EdgeType GetSide(GameCell last, GameCell cell)
    {
        var lastIndex = cells.IndexOf(last);
        var cellIndex = cells.IndexOf(cell);
        if (
            lastIndex - cellIndex == 1
            && lastIndex % 5 != 0
        )
        {
            return GameCell.EdgeType.Left;
        }
        else if (
            lastIndex - cellIndex == -1
            && cellIndex % 5 != 0
        )
        {
            return GameCell.EdgeType.Right;
        }
        else if (
            lastIndex - cellIndex == 5
        )
        {
            return GameCell.EdgeType.Top;
        }
        else if (
            lastIndex - cellIndex == -5
        )
        {
            return GameCell.EdgeType.Bottom;
        }
        return GameCell.EdgeType.None;
    }

    public bool FinishPath()
    {
        if (currentPath != null)
        {
            // Each other path loses the first cell it shares with the finished path and everything
            // after it.
            foreach (var path in paths)
            {
                foreach (var cell in currentPath)
                {
                    if (path != currentPath)
                    {
                        if (path.Contains(cell))
                        {
                            var index = path.IndexOf(cell);
                            path.RemoveRange(index, path.Count - index);
                        }
                    }
                }
            }

            // Returns true only when the path links two coloured cells; currentPath is kept in
            // that case and cleared otherwise.
            if (currentPath.Count > 1 && currentPath[0].Type != GameCell.CellType.Empty && currentPath[currentPath.Count - 1].Type != GameCell.CellType.Empty)
            {
                return true;
            }
        }

        currentPath = null;

        return false;
    }

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
    }
}

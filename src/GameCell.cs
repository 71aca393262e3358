/*
 * One board cell. Its type decides whether the coloured sprite and connector show. PrevCell and
 * Edge draw the link of a path through the cell: a join point on the cell and an edge sprite
 * rotated toward the next cell. Empty cells take their colour from the chain of previous cells, so
 * a path is drawn in the colour of the endpoint it starts from.
 */
using UnityEngine;

public class GameCell : MonoBehaviour
{
    public enum EdgeType
    {
        None,
        Top,
        Right,
        Bottom,
        Left,
    }

    /// <summary>
    /// GameArea uses (int)type - 1 as a path index, so Empty must stay first and each colour keeps
    /// its own path slot.
    /// </summary>
    public enum CellType
    {
        Empty,
        Red,
        Green,
        Yellow,
        Blue,
    }

    private static readonly Color ColorRed = new Color(0.9294f, 0.1176f, 0.1411f);
    private static readonly Color ColorGreen = new Color(0.047f, 0.498f, 0.247f);
    private static readonly Color ColorBlue = new Color(0.2235f, 0.3215f, 0.6392f);
    private static readonly Color ColorYellow = new Color(0.9137f, 0.9019f, 0.0902f);

    [SerializeField]
    private SpriteRenderer connector;

    [SerializeField]
    private SpriteRenderer joinPoint;

    [SerializeField]
    private SpriteRenderer joinEdge;

    private EdgeType edge;
    public EdgeType Edge
    {
        get
        {
            return this.edge;
        }
        set
        {
            this.edge = value;

            // Rotation points the edge sprite: 0 degrees for Top, -90 for Right, 180 for Bottom
            // and 90 for Left; None hides it.
            switch (this.edge)
            {
                case EdgeType.Top:
                    joinEdge.gameObject.SetActive(true);
                    joinEdge.transform.rotation = Quaternion.Euler(0, 0, 0);
                    break;
                case EdgeType.Right:
                    joinEdge.gameObject.SetActive(true);
                    joinEdge.transform.rotation = Quaternion.Euler(0, 0, -90);
                    break;
                case EdgeType.Bottom:
                    joinEdge.gameObject.SetActive(true);
                    joinEdge.transform.rotation = Quaternion.Euler(0, 0, 180);
                    break;
                case EdgeType.Left:
                    joinEdge.gameObject.SetActive(true);
                    joinEdge.transform.rotation = Quaternion.Euler(0, 0, 90);
                    break;
                case EdgeType.None:
                    joinEdge.gameObject.SetActive(false);
                    break;
            }
        }
    }

    public bool Point
    {
        get
        {
            return point;
        }
        set
        {
            this.point = value;
            this.joinPoint.gameObject.SetActive(value);
        }
    }
    private bool point;

    public CellType Type
    {
        get
        {
            return this.type;
        }
        private set
        {
            this.type = value;

            if (this.type == CellType.Empty)
            {
                // Empty cells hide the base sprite and connector; coloured cells show them tinted
                // with their colour.
                GetComponent<SpriteRenderer>().enabled = false;
                this.connector.gameObject.SetActive(false);
            }
            else
            {
                GetComponent<SpriteRenderer>().enabled = true;
                this.connector.gameObject.SetActive(true);
                this.connector.color = CellColor;
            }

            // Changing the type also drops the link to the previous cell, so Init always leaves
            // the cell unlinked.
            PrevCell = null;
        }
    }
    private CellType type;

    public Color CellColor
    {
        get
        {
            // Walks back through PrevCell until it reaches a coloured cell; an empty cell with no
            // predecessor is black.
            if (this.type == CellType.Empty)
            {
                if (this.PrevCell == null)
                {
                    return Color.black;
                }
                return this.PrevCell.CellColor;
            }
            return GetCellColor(this.type);
        }
    }

    public static Color GetCellColor(CellType type)
    {
        switch (type)
        {
            case CellType.Blue:
                return ColorBlue;
            case CellType.Green:
                return ColorGreen;
            case CellType.Red:
                return ColorRed;
            case CellType.Yellow:
                return ColorYellow;
        }
        return Color.black;
    }

    private GameCell prevCell;
    public GameCell PrevCell
    {
        get
        {
            return this.prevCell;
        }
        set
        {
            // Relinking first clears the old predecessor's edge sprite.
            if (this.prevCell != null)
            {
                this.prevCell.Edge = EdgeType.None;
            }

            this.prevCell = value;

            if (this.prevCell != null)
            {
                // The predecessor shows its join point once something links to it, so a starting
                // endpoint shows one too.
                this.prevCell.joinPoint.gameObject.SetActive(true);
            }

            // This cell shows a join point only while it is linked; setting null hides it.
            joinPoint.gameObject.SetActive(this.prevCell != null);

            // The point takes the colour of the path (CellColor, opaque); the edge sprite copies it.
            joinPoint.color = CellColor;
            joinEdge.color = new Color(joinPoint.color.r, joinPoint.color.g, joinPoint.color.b, 1);

            // Clears this cell's own outgoing edge; a caller that links onward sets Edge on this
            // cell afterwards, as AddPath does for the cell it extends from.
            Edge = EdgeType.None;
        }
    }

    public void Init(CellType type)
    {
        Type = type;
    }
}

/// <summary>
/// Integer rectangle with origin x, y plus width and height. Right and Bottom give the exclusive
/// right and bottom edges, and Center gives the centre, rounded down by integer division. Contains
/// includes the top and left edges but excludes the right and bottom ones. Example: for (10, 10, 4,
/// 4), 13 is inside and 14 is outside.
/// </summary>
public struct Rectangle
{
    public int x;

    public int y;

    public int width;

    public int height;

    public static Rectangle Zero = new Rectangle(0, 0, 0, 0);

    public Rectangle(int left, int top, int w, int h)
    {
        x = left;
        y = top;
        width = w;
        height = h;
    }

    public int Right()
    {
        return x + width;
    }

    public int Bottom()
    {
        return y + height;
    }

    public Point Center()
    {
        return new Point(x + width / 2, y + height / 2);
    }

    public bool Contains(int xx, int yy)
    {
        if (xx >= x && xx < x + width && yy >= y && yy < y + height)
        {
            return true;
        }
        return false;
    }
}

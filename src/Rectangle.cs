/// <summary>
/// Integer rectangle with origin x, y plus width and height. __222 and Bottom give the exclusive
/// right and bottom edges, and __224 gives the centre, rounded down by integer division. __225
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

    public int __222()
    {
        return x + width;
    }

    public int Bottom()
    {
        return y + height;
    }

    public Point __224()
    {
        return new Point(x + width / 2, y + height / 2);
    }

    public bool __225(int xx, int yy)
    {
        if (xx >= x && xx < x + width && yy >= y && yy < y + height)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Integer x, y pair with a static all-zero value.
/// </summary>
public struct Point
{
    public int x;

    public int y;

    public static Point Zero = new Point(0, 0);

    public Point(int xx, int yy)
    {
        x = xx;
        y = yy;
    }
}

/// <summary>
/// One animation frame with its sprite, rectangles and an optional Mask, which Obj skips when _383
/// is set.
/// </summary>
public class Frame
{
    public int _7;

    public int _381;

    public Rectangle _382;

    public bool _383;

    public Mask _384;

    public Sprite m_sprite;

    public Rectangle m_source;

    public bool _385;

    public bool _386;

    public Rectangle[] _387;
}

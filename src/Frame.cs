/// <summary>
/// One animation frame with its sprite, rectangles and an optional Mask, which Obj skips when m_noMask
/// is set.
/// </summary>
public class Frame
{
    public int m_unusedA;

    public int m_unusedB;

    public Rectangle m_destination;

    public bool m_noMask;

    public Mask m_mask;

    public Sprite m_sprite;

    public Rectangle m_source;

    public bool m_rotated;

    public bool m_flipped;

    public Rectangle[] m_subObjRects;
}

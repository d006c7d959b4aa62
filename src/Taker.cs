/// <summary>
/// Holds an Obj reference, a float progress value and an integer position.
/// </summary>
public class Taker {
    public Obj currentObject;
    public float progress;
    public int x;
    public int y;
}

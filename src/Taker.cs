public class Taker {
    public Obj pao_currentObject;
    public float progress;
    public int x;
    public int y;
}

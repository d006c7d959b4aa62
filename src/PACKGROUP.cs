/// <summary>
/// Pack group tag stored on each Sprite; three values, OBJ first.
/// </summary>
public enum PACKGROUP {
    OBJ,
    SCN,
    FLY
}

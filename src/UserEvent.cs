/// <summary>
/// Describes one user event: an integer type drawn from the constants here, a Script, and the names
/// of the object and target involved.
/// </summary>
public class UserEvent {
    public const int NONE = 0;
    public const int SELECT = 1;
    public const int SELECTEX = 2;
    public const int LABEL = 3;
    public const int DOOR = 4;
    public const int USE = 5;
    public const int USELABEL = 6;
    public const int CELLIN = 7;
    public const int CELLOUT = 8;
    public const int SPOT = 9;
    public const int POST = 10;
    public const int ENTER = 11;
    public const int ENTERSWITCH = 12;
    public const int EXECUTE = 13;
    public const int EXIT = 14;
    public const int LOAD = 15;
    public const int CLICK = 16;
    public const int DELAY = 17;
    public const int FADE = 18;
    public const int SHAKE = 19;
    public const int SWITCH = 20;
    public const int CINEMATIC = 21;
    /// <summary>
    /// One of the constants above, from NONE (0) to CINEMATIC (21); nothing here checks the range.
    /// </summary>
    public int type;
    public Script script = new Script();
    public string objectName = string.Empty;
    public string targetName = string.Empty;
}

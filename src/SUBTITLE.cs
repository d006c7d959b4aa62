/// <summary>
/// Four subtitle modes: NONE, SLOW, FAST and MANUAL, in that order.
/// </summary>
public enum SUBTITLE {
    NONE,
    SLOW,
    FAST,
    MANUAL
}

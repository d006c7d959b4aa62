/// <summary>
/// Ten profile values, with NONE as zero and NEUTRAL next.
/// </summary>
public enum PROFILE {
    NONE,
    NEUTRAL,
    ANGRY,
    ARROGANT,
    CALM,
    HYSTERIC,
    MODEST,
    NERVOUS,
    PROUD,
    SHY
}

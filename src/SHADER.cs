/// <summary>
/// Shader identifiers; COUNT follows the seven real entries and equals seven.
/// </summary>
public enum SHADER {
    ALPHAPRE,
    ALPHAPOST,
    COLORFILTER,
    FADE,
    GRAYSCALE,
    OPAQUE,
    TEXT,
    COUNT
}

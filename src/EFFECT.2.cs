public enum EFFECT {
    COLORFILTER,
    GRAYSCALE,
    COUNT
}

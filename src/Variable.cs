/// <summary>
/// Named string value; Reset blanks both fields to empty strings, not null.
/// </summary>
public class Variable {
    public string name;
    public string value;
    public void Reset() {
        this.name = string.Empty;
        this.value = string.Empty;
    }
}

/// <summary>
/// Named part of an Obj with its own caption, found by name through Obj.__205.
/// </summary>
public class SubObj
{
    public Obj pao_currentObject;

    public string name;

    public Term paoCaption;
}

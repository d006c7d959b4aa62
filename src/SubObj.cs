/// <summary>
/// Named part of an Obj with its own caption, found by name through Obj.FindSubObj.
/// </summary>
public class SubObj
{
    public Obj owner;

    public string name;

    public Term caption;
}

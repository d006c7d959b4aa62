/// <summary>
/// Base for menus: Update and Draw do nothing unless a subclass overrides them.
/// </summary>
public class Menu
{
	public virtual void Update()
	{
	}

	public virtual void Draw()
	{
	}
}

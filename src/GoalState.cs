public class GoalState
{
	public string name;
	public Script _270;
	public Script _39;

	public GoalState()
	{
	}
}

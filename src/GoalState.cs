/// <summary>
/// Holds one goal state's name and its enter and leave scripts.
/// </summary>
public class GoalState
{
	public string name;
	public Script enterScript;
	public Script leaveScript;

	public GoalState()
	{
	}
}

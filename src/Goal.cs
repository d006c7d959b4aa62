/// <summary>
/// Runs a goal as an ordered list of named states, where currentState indexes goalStateArray and -1
/// means the goal is idle. Start enters the first state or a named one found by FindState, SetState
/// runs the current state's leave script and then the new state's enter script, and Next and
/// Previous move through SetState, with Next past the last state ending the goal at -1. Each
/// transition first cancels the current scene's delays for this goal. The leaving flag makes any
/// call made while a leave script runs return without effect.
/// </summary>
public class Goal
{
	public string name;
	public GoalState[] goalStateArray;
	public int currentState;
	public bool leaving;

	public Goal()
	{
	}

	public void Read()
	{
		currentState = -1;
	}

	public void Unload()
	{
		currentState = -1;
	}

	public int GetStateCount()
	{
		return goalStateArray.Length;
	}

	public string GetStateName()
	{
		if (currentState < 0 || currentState >= GetStateCount())
			return string.Empty;

		return goalStateArray[currentState].name;
	}

	public int FindState(string name)
	{
		// find the state name match
		
		for (int i = 0; i < goalStateArray.Length; ++i)
		{
			if (G.Compare(goalStateArray[i].name, name) == 0)
				return i;
		}

		return -1;
	}

	public void Start(string state = "")
	{
		if (leaving)
			return;

		CancelDelays();

		int index = 0;

		if (state != string.Empty)
		{
			index = FindState(state);

			if (index == -1)
				return;
		}

		currentState = index;

		goalStateArray[currentState].enterScript.Run();
	}
	
	public void Stop()
	{
		if (currentState == -1 || leaving)
			return;

		currentState = -1;

		CancelDelays();
	}

	public void SetState(int index)
	{
		if (currentState == -1 || leaving)
			return;

		if (index < -1 || index >= GetStateCount())
			return;

		CancelDelays();

		leaving = true;
		goalStateArray[currentState].leaveScript.Run();
		leaving = false;

		currentState = index;

		if (currentState != -1)
			goalStateArray[currentState].enterScript.Run();
	}

	public void Next()
	{
		if (currentState == -1 || leaving)
			return;

		if (currentState + 1 >= GetStateCount())
			SetState(-1);
		else
			SetState(currentState + 1);
	}

	public void Previous()
	{
		if (currentState <= 0 || leaving)
			return;

		SetState(currentState - 1);
	}

	public void CancelDelays()
	{
		Scene currentScene = G.gameReference.GetCurrentScene();
		if (currentScene != null)
			currentScene.CancelDelays(this);
	}
}

public class Goal
{
	public string name;
	public GoalState[] pelriraGoalStateArray;
	public int _269;
	public bool _228;

	public Goal()
	{
	}

	public void pelriraRead()
	{
		_269 = -1;
	}

	public void pelriraDestroySprite()
	{
		_269 = -1;
	}

	public int __36()
	{
		return pelriraGoalStateArray.Length;
	}

	public string pelriraOpenFile76()
	{
		if (_269 < 0 || _269 >= __36())
			return string.Empty;

		return pelriraGoalStateArray[_269].name;
	}

	public int pelriraOpenFile77(string name)
	{
		// find the goal name match
		
		for (int i = 0; i < pelriraGoalStateArray.Length; ++i)
		{
			if (G.Compare(pelriraGoalStateArray[i].name, name) == 0)
				return i;
		}

		return -1;
	}

	public void pelriraOpenFile78(string state = "")
	{
		if (_228)
			return;

		pelriraOpenFile83();

		int index = 0;

		if (state != string.Empty)
		{
			index = pelriraOpenFile77(state);

			if (index == -1)
				return;
		}

		_269 = index;

		pelriraGoalStateArray[_269]._270.__301();
	}
	
	public void pelriraOpenFile79()
	{
		if (_269 == -1 || _228)
			return;

		_269 = -1;

		pelriraOpenFile83();
	}

	public void pelriraOpenFile80(int index)
	{
		if (_269 == -1 || _228)
			return;

		if (index < -1 || index >= __36())
			return;

		pelriraOpenFile83();

		_228 = true;
		pelriraGoalStateArray[_269]._39.__301();
		_228 = false;

		_269 = index;

		if (_269 != -1)
			pelriraGoalStateArray[_269]._270.__301();
	}

	public void pelriraOpenFile81()
	{
		if (_269 == -1 || _228)
			return;

		if (_269 + 1 >= __36())
			pelriraOpenFile80(-1);
		else
			pelriraOpenFile80(_269 + 1);
	}

	public void pelriraOpenFile82()
	{
		if (_269 <= 0 || _228)
			return;

		pelriraOpenFile80(_269 - 1);
	}

	public void pelriraOpenFile83()
	{
		Scene currentScene = G.pelriraGameReference.pelriraOpenFile55();
		if (currentScene != null)
			currentScene.pelriraOpenFile83(this);
	}
}

public class Goal
{
	public string name;
	public GoalState[] paoGoalStateArray;
	public int _269;
	public bool _228;

	public Goal()
	{
	}

	public void paoRead()
	{
		_269 = -1;
	}

	public void paoDestroySprite()
	{
		_269 = -1;
	}

	public int __36()
	{
		return paoGoalStateArray.Length;
	}

	public string paoOpenFile76()
	{
		if (_269 < 0 || _269 >= __36())
			return string.Empty;

		return paoGoalStateArray[_269].name;
	}

	public int paoOpenFile77(string name)
	{
		// find the goal name match
		
		for (int i = 0; i < paoGoalStateArray.Length; ++i)
		{
			if (G.Compare(paoGoalStateArray[i].name, name) == 0)
				return i;
		}

		return -1;
	}

	public void paoOpenFile78(string state = "")
	{
		if (_228)
			return;

		paoOpenFile83();

		int index = 0;

		if (state != string.Empty)
		{
			index = paoOpenFile77(state);

			if (index == -1)
				return;
		}

		_269 = index;

		paoGoalStateArray[_269]._270.__301();
	}
	
	public void paoOpenFile79()
	{
		if (_269 == -1 || _228)
			return;

		_269 = -1;

		paoOpenFile83();
	}

	public void paoOpenFile80(int index)
	{
		if (_269 == -1 || _228)
			return;

		if (index < -1 || index >= __36())
			return;

		paoOpenFile83();

		_228 = true;
		paoGoalStateArray[_269]._39.__301();
		_228 = false;

		_269 = index;

		if (_269 != -1)
			paoGoalStateArray[_269]._270.__301();
	}

	public void paoOpenFile81()
	{
		if (_269 == -1 || _228)
			return;

		if (_269 + 1 >= __36())
			paoOpenFile80(-1);
		else
			paoOpenFile80(_269 + 1);
	}

	public void paoOpenFile82()
	{
		if (_269 <= 0 || _228)
			return;

		paoOpenFile80(_269 - 1);
	}

	public void paoOpenFile83()
	{
		Scene currentScene = G.gameReference.GetCurrentScene();
		if (currentScene != null)
			currentScene.CancelDelays(this);
	}
}

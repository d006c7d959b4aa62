/*
 * A scripted patrol of a SceneObj (SceneObj.m_spotPaths[m_spotPathIndex]): the spots _548 in order, _7 the last spot
 * reached, _549 the seconds waited there, _550 the pause in effect (0 = moving), _551 halted.
 */
public class SpotPath
{
	public Spot[]	_548;
	public int		_7;
	public float	_549;
	public float	_550;
	public bool		_551;
}

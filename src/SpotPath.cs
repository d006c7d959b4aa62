/*
 * A scripted patrol of a SceneObj (SceneObj.m_spotPaths[m_spotPathIndex]): the spots m_spots in order, m_index the last spot
 * reached, m_waited the seconds waited there, m_pause the pause in effect (0 = moving), m_halted halted.
 */
public class SpotPath
{
	public Spot[]	m_spots;
	public int		m_index;
	public float	m_waited;
	public float	m_pause;
	public bool		m_halted;
}

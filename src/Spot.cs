/*
 * One point of a SpotPath in document pixels. A name other than "SPOT" raises the SPOT event on
 * arrival; m_speed is the speed in pixels per second leaving it, m_pause the seconds to wait on it.
 */
public class Spot
{
	public int		x;
	public int		y;
	public string	name;
	public float	m_speed;
	public float	m_pause;
}

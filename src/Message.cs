/*
 * A walk-then-act order carried by SceneObj.m_message: _55 says what to do on arrival (1 select,
 * 2 select ex, 3 use, 4 use on label, 5 label, 6 door, 7 post, 8 follow/goal/dialog), _269 the
 * phase (1 walking, 2 arrival anim playing), _343 the facing on arrival (-1 = face the target) and
 * _344 the trigger frame of the arrival anim m_anim (-2 = the anim's own, -1 = its end).
 */
public class Message
{
	public int			_55;
	public int			_269;
	public Player		_342;
	public SceneObj		_395;
	public SubObj		m_subObj;
	public Obj			m_objA;
	public Obj			m_objB;
	public bool			m_twice;
	public SceneLabel	m_label;
	public SceneDoor	m_door;
	public string		m_post;
	public Anim			_44;
	public int			_343 = -1;
	public int			_344 = -2;
	public string		_31 = string.Empty;
	public int			_321;
	public Goal			_345;
	public int			_346;
}

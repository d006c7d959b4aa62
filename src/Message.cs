/*
 * A walk-then-act order carried by SceneObj.m_message: m_type says what to do on arrival (1 select,
 * 2 select ex, 3 use, 4 use on label, 5 label, 6 door, 7 post, 8 follow/goal/dialog), m_state the
 * phase (1 walking, 2 arrival anim playing), m_direction the facing on arrival (-1 = face the target) and
 * m_triggerFrame the trigger frame of the arrival anim m_anim (-2 = the anim's own, -1 = its end).
 */
public class Message
{
	public int			m_type;
	public int			m_state;
	public Player		m_player;
	public SceneObj		m_sceneObj;
	public SubObj		m_subObj;
	public Obj			m_objA;
	public Obj			m_objB;
	public bool			m_twice;
	public SceneLabel	m_label;
	public SceneDoor	m_door;
	public string		m_post;
	public Anim			m_anim;
	public int			m_direction = -1;
	public int			m_triggerFrame = -2;
	public string		m_dialogName = string.Empty;
	public int			m_dialogSentenceId;
	public Goal			m_goal;
	public int			m_goalState;
}

/// <summary>
/// Countdown record: when elapsed reaches duration, the scene fires an event or moves a goal's
/// state.
/// </summary>
public class Delay {
	public const int EVENT = 1;
	public const int GOAL = 2;
	public int type;
	public float duration;
	public float elapsed;
	public string name;
	public int fromState = -1;
	public int toState = -1;

	public Delay(int type, float duration, string strName) {
		this.type = type;
		this.duration = duration;
		this.name = strName;
	}
}

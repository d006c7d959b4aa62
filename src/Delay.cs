public class Delay {
	public const int EVENT = 1;
	public const int GOAL = 2;
	public int _55;
	public float _20;
	public float pao_fadingRate;
	public string name;
	public int _455 = -1;
	public int _456 = -1;

	public Delay(int type, float duration, string strName) {
		this._55 = type;
		this._20 = duration;
		this.name = strName;
	}
}

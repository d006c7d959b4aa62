public class SceneCell {
	public SceneObj _395;
	public int _457;
	public int _58;
	public bool[] _461 = new bool[8];
	public bool _458;
	public int _459;
	public int _460;
	public string name;
	public string _462;
	public int _463;
	public string _464;
	public sbyte _465;
	public string _466;
	public int _467;
	public string _468;
	public sbyte _469;
	public string _470;
	public int _471;
	public string _472;
	public sbyte _473;
	public string _474;
	public string _475;
	public int _476;
	public string _477;
	public sbyte _478;
	public string _479;
	public string _480;
	public int _481;
	public string _482;
	public sbyte _483;

	public int __268() {
		return this._457 * 16 + 8;
	}

	public int __269() {
		return this._58 * 16 + 8;
	}
}

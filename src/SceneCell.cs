/// <summary>
/// One cell of a 16-pixel grid, holding eight direction flags plus name or id fields with box,
/// animation and direction values for objects, labels, doors, use and use-label. GetX and GetY
/// return the cell's centre; for example, column 3 gives 3*16+8 = 56.
/// </summary>
public class SceneCell {
	public SceneObj sceneObj;
	public int column;
	public int row;
	public bool[] allowedDirs = new bool[8];
	public bool unusedFlag;
	public int unusedFirstValue;
	public int unusedSecondValue;
	public string name;
	public string objectId;
	public int objectBox;
	public string objectAnim;
	public sbyte objectDir;
	public string labelName;
	public int labelBox;
	public string labelAnim;
	public sbyte labelDir;
	public string doorName;
	public int doorBox;
	public string doorAnim;
	public sbyte doorDir;
	public string useCursorId;
	public string useTargetId;
	public int useBox;
	public string useAnim;
	public sbyte useDir;
	public string useLabelCursorId;
	public string useLabelName;
	public int useLabelBox;
	public string useLabelAnim;
	public sbyte useLabelDir;

	public int GetX() {
		return this.column * 16 + 8;
	}

	public int GetY() {
		return this.row * 16 + 8;
	}
}

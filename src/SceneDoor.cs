/// <summary>
/// Door area in a scene. Update copies x, y, width and height into rectangle and converts it to
/// view space, and Reset sets the caption's m_sub to 0.
/// </summary>
public class SceneDoor {
	public Scene scene;
	public string name;
	public int x;
	public int y;
	public int width;
	public int height;
	public Term caption;
	public Rectangle rectangle;
	public bool complyHastyOnes;

	public void Reset() {
		this.caption.m_sub = 0;
	}

	public void Update() {
		this.rectangle.x = this.x;
		this.rectangle.y = this.y;
		this.rectangle.width = this.width;
		this.rectangle.height = this.height;
		this.scene.DocToView(ref this.rectangle);
	}
}

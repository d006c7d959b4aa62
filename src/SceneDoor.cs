public class SceneDoor {
	public Scene paoScene;
	public string name;
	public int x;
	public int y;
	public int width;
	public int height;
	public Term paoCaption;
	public Rectangle rectangle;
	public bool complyHastyOnes;

	public void paoSubCaption() {
		this.paoCaption.m_sub = 0;
	}

	public void paoCreate() {
		this.rectangle.x = this.x;
		this.rectangle.y = this.y;
		this.rectangle.width = this.width;
		this.rectangle.height = this.height;
		this.paoScene.DocToView(ref this.rectangle);
	}
}

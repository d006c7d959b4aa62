/// <summary>
/// Groups the sprites that make up one background with its tile grid counts and pixel size, and
/// applies loading, unloading and visibility to every sprite in turn. IsVisible reports only the
/// first sprite's flag, so it needs at least one sprite.
/// </summary>
public class BackgroundSprite {
    public int tileColumns;
    public int tileRows;
    public int width;
    public int height;
    public Sprite[] sprites;
    public void Read(Asset asset) {
        for (int i = 0; i < this.sprites.Length; i++) {
            this.sprites[i].Read(asset);
        }
    }
    public void Unload() {
        for (int i = 0; i < this.sprites.Length; i++) {
            this.sprites[i].Unload();
        }
    }
    public int GetSpriteCount() {
        return this.sprites.Length;
    }
    public void SetVisible(bool visible) {
        for (int i = 0; i < this.sprites.Length; i++) {
            this.sprites[i].visible = visible;
        }
    }
    public bool IsVisible() {
        return this.sprites[0].visible;
    }
}

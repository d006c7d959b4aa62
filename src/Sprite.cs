/// <summary>
/// Holds one image: where its encoded bytes live, the Texture2D and Material built from them, and
/// its screen rectangle. Read picks the bytes: with fileOffset zero it loads the separate file
/// named by fileName, skipping when the name is empty; otherwise it reads from the given pack asset
/// either the high-quality block at fileOffset or the low-quality block stored right after it. It
/// then destroys any earlier material and texture and builds new ones, which Unload also releases.
/// </summary>
public class Sprite {
    public string fileName = string.Empty;
    public int fileOffset;
    public int fileLength;
    /// <summary>
    /// Byte length of the low-quality copy that sits directly after the fileLength high-quality
    /// bytes.
    /// </summary>
    public int alternativeLength;
    public int textureWidth;
    public int textureHeight;
    public string label = string.Empty;
    public int frame;
    public int layer;
    public PACKGROUP packGroup;
    public Rectangle rectangle;
    public UnityEngine.Texture2D texture2D;
    public UnityEngine.Material spriteMaterial;
    public bool visible = true;
    public void Read(Asset asset) {
        byte[] array = null;
        // An offset of zero marks an image kept in its own file rather than in the pack asset.
        if (this.fileOffset == 0) {
            if (this.fileName.Length == 0) {
                // With no file name the existing texture and material are kept untouched.
                return;
            }
            Asset file = G.LoadAsset(this.fileName, true);
            array = file.ReadDataByteArray(file.GetFileLength());
            file.Close();
        } else if (G.gameReference.IsHighQuality()) {
            asset.SetFilePosition(this.fileOffset);
            array = asset.ReadDataByteArray(this.fileLength);
        } else {
            // For example offset 1000 and length 400 place the low-quality bytes at 1400, read for
            // alternativeLength bytes.
            asset.SetFilePosition(this.fileOffset + this.fileLength);
            array = asset.ReadDataByteArray(this.alternativeLength);
        }
        // Old objects are destroyed before replacements are built, so calling Read again does not
        // leave orphaned textures or materials.
        G.objectDestroyImmediate(this.spriteMaterial);
        this.spriteMaterial = null;
        G.objectDestroyImmediate(this.texture2D);
        this.texture2D = null;
        // The 4x4 RGB24 texture is a placeholder; LoadImage replaces its size and format from the
        // encoded image.
        this.texture2D = new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.RGB24, false);
        this.texture2D.LoadImage(array);
        this.texture2D.filterMode = UnityEngine.FilterMode.Bilinear;
        // Clamp keeps bilinear sampling from pulling pixels in from the opposite edge.
        this.texture2D.wrapMode = UnityEngine.TextureWrapMode.Clamp;
        // The isShaderAlphaPost flag picks ALPHAPOST, otherwise ALPHAPRE.
        this.spriteMaterial = new UnityEngine.Material(G.gameReference.GetShader((!G.gameReference.isShaderAlphaPost) ? SHADER.ALPHAPRE : SHADER.ALPHAPOST));
        this.spriteMaterial.mainTexture = this.texture2D;
        this.spriteMaterial.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
    }
    public void Unload() {
        G.objectDestroyImmediate(this.spriteMaterial);
        this.spriteMaterial = null;
        G.objectDestroyImmediate(this.texture2D);
        this.texture2D = null;
    }
    /// <summary>
    /// Moves the rectangle without changing its width or height.
    /// </summary>
    public void Set(int x, int y) {
        this.rectangle.x = x;
        this.rectangle.y = y;
    }
    public void Set(int x, int y, int w, int h) {
        this.rectangle.x = x;
        this.rectangle.y = y;
        this.rectangle.width = w;
        this.rectangle.height = h;
    }
    public void Set(Rectangle rc) {
        this.rectangle.x = rc.x;
        this.rectangle.y = rc.y;
        this.rectangle.width = rc.width;
        this.rectangle.height = rc.height;
    }
    public int GetX() {
        return this.rectangle.x;
    }
    public int GetY() {
        return this.rectangle.y;
    }
}

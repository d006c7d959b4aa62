public class Sprite {
    public string fileName = string.Empty;
    public int fileOffset;
    public int m_paoFileLength;
    public int alternativeLength;
    public int _579;
    public int _580;
    public string label = string.Empty;
    public int frame;
    public int layer;
    public PACKGROUP packGroup;
    public Rectangle rectangle;
    public UnityEngine.Texture2D paoTexture2D;
    public UnityEngine.Material paoSpriteMaterial;
    public bool visible = true;
    public void paoRead(Asset asset) {
        byte[] array = null;
        if (this.fileOffset == 0) {
            if (this.fileName.Length == 0) {
                return;
            }
            Asset file = G.paoLoadAsset(this.fileName, true);
            array = file.paoReadDataByteArray(file.paoGetFileLength());
            file.Close();
        } else if (G.paoGameReference.paoOpenFile17()) {
            asset.paoSetFilePosition(this.fileOffset);
            array = asset.paoReadDataByteArray(this.m_paoFileLength);
        } else {
            asset.paoSetFilePosition(this.fileOffset + this.m_paoFileLength);
            array = asset.paoReadDataByteArray(this.alternativeLength);
        }
        G.objectDestroyImmediate(this.paoSpriteMaterial);
        this.paoSpriteMaterial = null;
        G.objectDestroyImmediate(this.paoTexture2D);
        this.paoTexture2D = null;
        this.paoTexture2D = new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.RGB24, false);
        this.paoTexture2D.LoadImage(array);
        this.paoTexture2D.filterMode = UnityEngine.FilterMode.Bilinear;
        this.paoTexture2D.wrapMode = UnityEngine.TextureWrapMode.Clamp;
        this.paoSpriteMaterial = new UnityEngine.Material(G.paoGameReference.paoOpenFile10((!G.paoGameReference.isShaderAlphaPost) ? SHADER.ALPHAPRE : SHADER.ALPHAPOST));
        this.paoSpriteMaterial.mainTexture = this.paoTexture2D;
        this.paoSpriteMaterial.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
    }
    public void paoDestroySprite() {
        G.objectDestroyImmediate(this.paoSpriteMaterial);
        this.paoSpriteMaterial = null;
        G.objectDestroyImmediate(this.paoTexture2D);
        this.paoTexture2D = null;
    }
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

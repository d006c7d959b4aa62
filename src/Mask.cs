/// <summary>
/// Holds a frame's mask bytes. Read reads m_paoFileLength bytes from offset _388, or leaves none
/// when _388 is 0, and Unload drops them.
/// </summary>
public class Mask
{
    public int _388;

    public int m_paoFileLength;

    public byte[] _390;

    public void paoRead(Asset asset)
    {
        this._390 = null;
        if (this._388 == 0)
        {
            return;
        }

        asset.SetFilePosition(this._388);
        this._390 = asset.ReadDataByteArray(this.m_paoFileLength);
    }

    public void paoDestroySprite()
    {
        this._390 = null;
    }
}

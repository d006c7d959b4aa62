/// <summary>
/// Holds a frame's mask bytes. Read reads m_fileLength bytes from offset m_fileOffset, or leaves none
/// when m_fileOffset is 0, and Unload drops them.
/// </summary>
public class Mask
{
    public int m_fileOffset;

    public int m_fileLength;

    public byte[] m_bits;

    public void Read(Asset asset)
    {
        this.m_bits = null;
        if (this.m_fileOffset == 0)
        {
            return;
        }

        asset.SetFilePosition(this.m_fileOffset);
        this.m_bits = asset.ReadDataByteArray(this.m_fileLength);
    }

    public void Unload()
    {
        this.m_bits = null;
    }
}

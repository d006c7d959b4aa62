/*
 * Reads little-endian binary fields from either a loose file or a slice of the file G._112. m_pos
 * is kept relative to the slice start. When paoDoesAssetExist is false, every byte is decoded by
 * subtracting an entry of the 128-byte table G._127, chosen by the byte's position. LoadKey fills
 * that table from the slice's last 256 bytes. Each typed reader re-seeks to m_fileOffset + m_pos
 * before reading, and every read advances m_pos. The structured readers must therefore consume
 * fields in exactly the stored order. Expected use is paoOpenFile, LoadKey when decoding, reads,
 * then Close.
 */
using System.IO;
using UnityEngine;

public class Asset
{
    /// <summary>
    /// True returns bytes as stored; false decodes each against G._127, which must already hold the
    /// table from LoadKey.
    /// </summary>
    public bool paoDoesAssetExist;

    private bool m_isValid;
    private int m_pos;
    private int m_paoFileLength;
    private int m_fileOffset;
    private Stream m_stream;

    public Asset()
    {
    }

    public bool paoIsValid()
    {
        return m_isValid;
    }

    /// <summary>
    /// A path that is a key in G._113 is read from G._112. The dictionary value indexes G._114 for
    /// the slice start and G._115 for its length. Any other path is opened as a whole file at
    /// offset 0.
    /// </summary>
    public bool paoOpenFile(string path)
    {
        int offset;
        if (!G._113.TryGetValue(path, out offset)) 
        {
            Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            if (stream == null)
            {
                return false;
            }

            m_isValid = true;
            m_fileOffset = 0;
            m_pos = 0;
            m_paoFileLength = (int)stream.Length;
            m_stream = stream;
        }
        else 
        {
            Stream stream = new FileStream(G._112, FileMode.Open, FileAccess.Read);
            if (stream == null)
            {
                return false;
            }

            m_isValid = true;
            m_fileOffset = G._114[offset];
            m_pos = 0;
            m_paoFileLength = G._115[offset];
            m_stream = stream;

            m_stream.Position = m_fileOffset;
        }

        return true;
    }

    public void Close()
    {
        m_isValid = false;
        m_pos = 0;
        m_paoFileLength = 0;
        m_fileOffset = 0;
        if (m_stream != null)
        {
            m_stream.Dispose();
            m_stream = null;
        }
    }

    public void paoSetFilePosition(int pos)
    {
        m_pos = pos;
        m_stream.Position = m_fileOffset + m_pos;
    }

    public int paoGetFilePosition()
    {
        return m_pos;
    }

    public int paoGetFileLength()
    {
        return m_paoFileLength;
    }

    public void LoadKey()
    {
        // The slice's last 256 bytes are summed in pairs into 128 entries, wrapping at 256: bytes
        // 200 and 100 give 44. The position is then reset to the slice start, so call this before
        // other reads.
        m_stream.Position = m_fileOffset + m_paoFileLength - 256;
        for (int i = 0; i < 128; i++)
        {
            G._127[i] = (byte)(m_stream.ReadByte() + m_stream.ReadByte());
        }
        m_pos = 0;
        m_stream.Position = m_fileOffset;
    }

    /// <summary>
    /// The position is taken before incrementing, so byte 0 uses G._127[0] and byte 130 uses
    /// G._127[2]; stored 5 with entry 10 gives 251. Read does not seek, so callers position the
    /// stream first. In raw mode, end of stream yields -1.
    /// </summary>
    private int Read()
    {
        int pos = m_pos;
        m_pos++;

        if (paoDoesAssetExist)
        {
            return m_stream.ReadByte();
        }
        else
        {
            return (byte)(m_stream.ReadByte() - G._127[pos % 128]);
        }
    }

    public void paoReadDataByteArray(byte[] buffer, int size)
    {
        // Decoding runs per byte with each byte's own table entry, so the result matches calling
        // Read size times.
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }

        m_stream.Read(buffer, 0, size);

        for (int i = 0; i < size; i++)
        {
            if (!paoDoesAssetExist)
            {
                buffer[i] = (byte)(buffer[i] - G._127[m_pos % 128]);
            }
            m_pos++;
        }
    }

    public bool pao_readDataBool()
    {
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }
        return Read() != 0;
    }

    public int pao_readDataUInt()
    {
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }

        int r = Read();
        // Returns the byte as signed: 200 becomes -56 and 100 stays 100.
        return (r < 128) ? r : -(256 - r);
    }

    public int pao_readDataInt()
    {
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }
        // Returns the byte unsigned, 0 to 255, or -1 at end of stream in raw mode.
        return Read();
    }

    public int paoReadDataInt16()
    {
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }

        // Low byte first: bytes 0xFE and 0xFF form 0xFFFE, which is returned sign-extended as -2.
        ushort i = (ushort)Read();
        i |= (ushort)(Read() << 8);
        return (short)i;
    }

    public int paoReadDataInt32()
    {
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }

        uint i = (uint)Read();
        i |= (uint)(Read() << 8);
        i |= (uint)(Read() << 16);
        i |= (uint)(Read() << 24);
        return (int)i;
    }

    public string paoReadDataString()
    {
        try
        {
            if (m_stream.Position != (m_fileOffset + m_pos))
            {
                m_stream.Position = m_fileOffset + m_pos;
                Debug.Log("m_fileOffset = " + m_fileOffset);
                Debug.Log("m_pos = " + m_pos);
            }
        }
        catch
        {
            Debug.Log("m_stream = " + m_stream);
        }

        // Reads until a 0 terminator, which is consumed, or -1. Each byte maps to one char, so
        // non-ASCII bytes become Latin-1 code points.
        string s = string.Empty;
        for (; ; )
        {
            int b = Read();
            if (b == 0 || b == -1)
                break;
            s += (char)(byte)b;
        }
        return s;
    }

    public byte[] paoReadDataByteArray(int size)
    {
        byte[] buffer = new byte[size];
        paoReadDataByteArray(buffer, size);
        return buffer;
    }

    public MemoryStream paoReadMemoryStream(int size)
    {
        MemoryStream memory = new MemoryStream();
        memory.SetLength(size);

        // Copies in 1024-byte chunks through the shared buffer G._126, which must hold at least
        // 1024 bytes and is overwritten. Size 2500 reads 1024, 1024 and 452. The stream is rewound
        // so the caller reads from its start.
        for (int i = 0; i < size; i += 1024)
        {
            int length = i + 1024 <= size ? 1024 : size - i;
            paoReadDataByteArray(G._126, length);
            memory.Write(G._126, 0, length);
        }

        memory.Seek(0, SeekOrigin.Begin);

        return memory;
    }

	public Term paoReadDataTerm()
	{
		Term term = new Term();
		// Reads one string per entry of G.paoGameReference._182, into the matching slot of _583.
		for (int i=0; i<G.paoGameReference._182.Length; i++)
		{
            term.texts[i] = paoReadDataString();
		}
		return term;
	}

    public Color paoReadColor(int defRed = 255, int defGreen = 255, int defBlue = 255)
    {
        return G.__92(paoReadDataString(), defRed, defGreen, defBlue);
    }
    
    public Script paoReadScript()
    {
        Script script = new Script();
        script.paoReadScript(this);
        return script;
    }

    public Sprite paoCreateSprite()
    {
        // Layout is an int32 size; size 0 returns null with nothing more read, otherwise two more
        // int32 values follow. Size -1 then takes two int16 values and a string. Any other size
        // stores size, offset and the third value, then two int16 values.
        int fileSize = paoReadDataInt32();
        if (fileSize == 0)
        {
            return null;
        }

        int offsetInParentFile = paoReadDataInt32();
        int terminalStringLength = paoReadDataInt32();

        Sprite sprite = new Sprite();
        if (fileSize == -1)
        {
            sprite._579 = paoReadDataInt16();
            sprite._580 = paoReadDataInt16();
            sprite.fileName = paoReadDataString();
        }
        else
        {
            sprite.fileOffset = terminalStringLength;
            sprite.m_paoFileLength = fileSize;
            sprite.alternativeLength = offsetInParentFile;
            sprite._579 = paoReadDataInt16();
            sprite._580 = paoReadDataInt16();
        }
        return sprite;
    }

    public BackgroundSprite paoReadBackgroundSprite()
    {
        int i,j;

        // Layout is a count byte (0 returns null with nothing more read), two bytes, two int16
        // sizes, then count sprite records.
        j = pao_readDataInt();
        if (j == 0) {
            return null;
        }

        BackgroundSprite backgroundSprite = new BackgroundSprite();
        backgroundSprite.tileRows = pao_readDataInt(); // offset colum
        backgroundSprite.tileColumns = pao_readDataInt(); // offset row
        backgroundSprite.width = paoReadDataInt16(); // full image width
        backgroundSprite.height = paoReadDataInt16(); // full image height
        backgroundSprite.sprites = new Sprite[j];

        for (i=0; i<j; i++) {
            backgroundSprite.sprites[i] = paoCreateSprite();
        }

        return backgroundSprite;
    }

    public Mask paoReadMask()
    {
        int fileSize = paoReadDataInt32();
        if (fileSize == 0)
        {
            return null;
        }

        int offsetInParentFile = paoReadDataInt32();

        Mask mask = new Mask
        {
            _388 = offsetInParentFile,
            m_paoFileLength = fileSize
        };

        return mask;
    }

    public Sound paoReadSound(Sound.TYPE type)
    {
        Sound sound = new Sound(type);

        switch (type)
        {
            case Sound.TYPE.SFX:
            {
                sound.fileOffset = paoReadDataInt32();
                sound.m_paoFileLength = paoReadDataInt32();
                sound.name = paoReadDataString();

                // The skip count moves the start forward and shortens the length: offset 1000,
                // length 5044 and skip 44 become 1044 and 5000.
                int bytesToAddToOffset = paoReadDataInt32();
                int remaining = sound.m_paoFileLength - bytesToAddToOffset;
                sound.fileOffset += bytesToAddToOffset;
                sound.m_paoFileLength = remaining;

                sound.pao_isStereo = paoReadDataInt32() == 2;
                sound.pao_SFXSampleRate = paoReadDataInt32();
                sound.is16Bit = paoReadDataInt32() == 16;

                // _575 multiplies a factor of 2 for stereo and 2 for 16-bit; _576 holds only the
                // 16-bit factor. Stereo 16-bit gives 4 and 2, so 5000 remaining bytes make
                // pao_length 1250.
                sound.optionA = 1;
                sound.optionB = 1;
                if (sound.pao_isStereo)
                {
                    sound.optionA *= 2;
                }
                if (sound.is16Bit)
                {
                    sound.optionA *= 2;
                    sound.optionB *= 2;
                }

                sound.pao_length = remaining / sound.optionA;
            }
            break;

            default:
            {
                sound.name = paoReadDataString();
            }
            break;
        }
        return sound;
    }
}

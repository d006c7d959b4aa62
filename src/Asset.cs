/*
 * Reads little-endian binary fields from either a loose file or a slice of the file G.packPath. m_pos
 * is kept relative to the slice start. When m_isRaw is false, every byte is decoded by
 * subtracting an entry of the 128-byte table G.decodingKey, chosen by the byte's position. LoadKey fills
 * that table from the slice's last 256 bytes. Each typed reader re-seeks to m_fileOffset + m_pos
 * before reading, and every read advances m_pos. The structured readers must therefore consume
 * fields in exactly the stored order. Expected use is OpenFile, LoadKey when decoding, reads,
 * then Close.
 */
using System.IO;
using UnityEngine;

public class Asset
{
    /// <summary>
    /// True returns bytes as stored; false decodes each against G.decodingKey, which must already hold the
    /// table from LoadKey.
    /// </summary>
    public bool m_isRaw;

    private bool m_isValid;
    private int m_pos;
    private int m_fileLength;
    private int m_fileOffset;
    private Stream m_stream;

    public Asset()
    {
    }

    public bool IsValid()
    {
        return m_isValid;
    }

    /// <summary>
    /// A path that is a key in G.packIndex is read from G.packPath. The dictionary value indexes G.packOffsets for
    /// the slice start and G.packLengths for its length. Any other path is opened as a whole file at
    /// offset 0.
    /// </summary>
    public bool OpenFile(string path)
    {
        int offset;
        if (!G.packIndex.TryGetValue(path, out offset)) 
        {
            Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            if (stream == null)
            {
                return false;
            }

            m_isValid = true;
            m_fileOffset = 0;
            m_pos = 0;
            m_fileLength = (int)stream.Length;
            m_stream = stream;
        }
        else 
        {
            Stream stream = new FileStream(G.packPath, FileMode.Open, FileAccess.Read);
            if (stream == null)
            {
                return false;
            }

            m_isValid = true;
            m_fileOffset = G.packOffsets[offset];
            m_pos = 0;
            m_fileLength = G.packLengths[offset];
            m_stream = stream;

            m_stream.Position = m_fileOffset;
        }

        return true;
    }

    public void Close()
    {
        m_isValid = false;
        m_pos = 0;
        m_fileLength = 0;
        m_fileOffset = 0;
        if (m_stream != null)
        {
            m_stream.Dispose();
            m_stream = null;
        }
    }

    public void SetFilePosition(int pos)
    {
        m_pos = pos;
        m_stream.Position = m_fileOffset + m_pos;
    }

    public int GetFilePosition()
    {
        return m_pos;
    }

    public int GetFileLength()
    {
        return m_fileLength;
    }

    public void LoadKey()
    {
        // The slice's last 256 bytes are summed in pairs into 128 entries, wrapping at 256: bytes
        // 200 and 100 give 44. The position is then reset to the slice start, so call this before
        // other reads.
        m_stream.Position = m_fileOffset + m_fileLength - 256;
        for (int i = 0; i < 128; i++)
        {
            G.decodingKey[i] = (byte)(m_stream.ReadByte() + m_stream.ReadByte());
        }
        m_pos = 0;
        m_stream.Position = m_fileOffset;
    }

    /// <summary>
    /// The position is taken before incrementing, so byte 0 uses G.decodingKey[0] and byte 130 uses
    /// G.decodingKey[2]; stored 5 with entry 10 gives 251. Read does not seek, so callers position the
    /// stream first. In raw mode, end of stream yields -1.
    /// </summary>
    private int Read()
    {
        int pos = m_pos;
        m_pos++;

        if (m_isRaw)
        {
            return m_stream.ReadByte();
        }
        else
        {
            return (byte)(m_stream.ReadByte() - G.decodingKey[pos % 128]);
        }
    }

    public void ReadDataByteArray(byte[] buffer, int size)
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
            if (!m_isRaw)
            {
                buffer[i] = (byte)(buffer[i] - G.decodingKey[m_pos % 128]);
            }
            m_pos++;
        }
    }

    public bool ReadDataBool()
    {
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }
        return Read() != 0;
    }

    public int ReadDataSByte()
    {
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }

        int r = Read();
        // Returns the byte as signed: 200 becomes -56 and 100 stays 100.
        return (r < 128) ? r : -(256 - r);
    }

    public int ReadDataByte()
    {
        if (m_stream.Position != (m_fileOffset + m_pos))
        {
            m_stream.Position = m_fileOffset + m_pos;
        }
        // Returns the byte unsigned, 0 to 255, or -1 at end of stream in raw mode.
        return Read();
    }

    public int ReadDataInt16()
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

    public int ReadDataInt32()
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

    public string ReadDataString()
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
            s += (char)b;
        }
        return s;
    }

    public byte[] ReadDataByteArray(int size)
    {
        byte[] buffer = new byte[size];
        ReadDataByteArray(buffer, size);
        return buffer;
    }

    public MemoryStream ReadMemoryStream(int size)
    {
        MemoryStream memory = new MemoryStream();
        memory.SetLength(size);

        // Copies in 1024-byte chunks through the shared buffer G.readBuffer, which must hold at least
        // 1024 bytes and is overwritten. Size 2500 reads 1024, 1024 and 452. The stream is rewound
        // so the caller reads from its start.
        for (int i = 0; i < size; i += 1024)
        {
            int length = i + 1024 <= size ? 1024 : size - i;
            ReadDataByteArray(G.readBuffer, length);
            memory.Write(G.readBuffer, 0, length);
        }

        memory.Seek(0, SeekOrigin.Begin);

        return memory;
    }

	public Term ReadDataTerm()
	{
		Term term = new Term();
		// Reads one string per entry of G.gameReference.languages, into the matching slot of Term.texts.
		for (int i=0; i<G.gameReference.languages.Length; i++)
		{
            term.texts[i] = ReadDataString();
		}
		return term;
	}

    public Color ReadColor(int defRed = 255, int defGreen = 255, int defBlue = 255)
    {
        return G.ParseColor(ReadDataString(), defRed, defGreen, defBlue);
    }
    
    public Script ReadScript()
    {
        Script script = new Script();
        script.ReadScript(this);
        return script;
    }

    public Sprite ReadSprite()
    {
        // Layout is an int32 size; size 0 returns null with nothing more read, otherwise two more
        // int32 values follow. Size -1 then takes two int16 values and a string. Any other size
        // stores size, offset and the third value, then two int16 values.
        int fileSize = ReadDataInt32();
        if (fileSize == 0)
        {
            return null;
        }

        int alternativeLength = ReadDataInt32();
        int fileOffset = ReadDataInt32();

        Sprite sprite = new Sprite();
        if (fileSize == -1)
        {
            sprite.textureWidth = ReadDataInt16();
            sprite.textureHeight = ReadDataInt16();
            sprite.fileName = ReadDataString();
        }
        else
        {
            sprite.fileOffset = fileOffset;
            sprite.fileLength = fileSize;
            sprite.alternativeLength = alternativeLength;
            sprite.textureWidth = ReadDataInt16();
            sprite.textureHeight = ReadDataInt16();
        }
        return sprite;
    }

    public BackgroundSprite ReadBackgroundSprite()
    {
        int i,j;

        // Layout is a count byte (0 returns null with nothing more read), two bytes, two int16
        // sizes, then count sprite records.
        j = ReadDataByte();
        if (j == 0) {
            return null;
        }

        BackgroundSprite backgroundSprite = new BackgroundSprite();
        backgroundSprite.tileRows = ReadDataByte(); // tile row count
        backgroundSprite.tileColumns = ReadDataByte(); // tile column count
        backgroundSprite.width = ReadDataInt16(); // full image width
        backgroundSprite.height = ReadDataInt16(); // full image height
        backgroundSprite.sprites = new Sprite[j];

        for (i=0; i<j; i++) {
            backgroundSprite.sprites[i] = ReadSprite();
        }

        return backgroundSprite;
    }

    public Mask ReadMask()
    {
        int fileSize = ReadDataInt32();
        if (fileSize == 0)
        {
            return null;
        }

        int offsetInParentFile = ReadDataInt32();

        Mask mask = new Mask
        {
            m_fileOffset = offsetInParentFile,
            m_fileLength = fileSize
        };

        return mask;
    }

    public Sound ReadSound(Sound.TYPE type)
    {
        Sound sound = new Sound(type);

        switch (type)
        {
            case Sound.TYPE.SFX:
            {
                sound.fileOffset = ReadDataInt32();
                sound.fileLength = ReadDataInt32();
                sound.name = ReadDataString();

                // The skip count moves the start forward and shortens the length: offset 1000,
                // length 5044 and skip 44 become 1044 and 5000.
                int bytesToAddToOffset = ReadDataInt32();
                int remaining = sound.fileLength - bytesToAddToOffset;
                sound.fileOffset += bytesToAddToOffset;
                sound.fileLength = remaining;

                sound.isStereo = ReadDataInt32() == 2;
                sound.sfxSampleRate = ReadDataInt32();
                sound.is16Bit = ReadDataInt32() == 16;

                // bytesPerFrame multiplies a factor of 2 for stereo and 2 for 16-bit; bytesPerSample holds only the
                // 16-bit factor. Stereo 16-bit gives 4 and 2, so 5000 remaining bytes make
                // sampleCount 1250.
                sound.bytesPerFrame = 1;
                sound.bytesPerSample = 1;
                if (sound.isStereo)
                {
                    sound.bytesPerFrame *= 2;
                }
                if (sound.is16Bit)
                {
                    sound.bytesPerFrame *= 2;
                    sound.bytesPerSample *= 2;
                }

                sound.sampleCount = remaining / sound.bytesPerFrame;
            }
            break;

            default:
            {
                sound.name = ReadDataString();
            }
            break;
        }
        return sound;
    }
}

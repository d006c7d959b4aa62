/*
 * GameMaker, the small replacement for the game's editor, which can't be had: the file formats
 * around the sample game's data. Blank placeholder PNGs (one colour, the right size), short tone
 * WAVs, the AGEV video CinematicPlayer reads, the key encoding Asset.LoadKey undoes and the pack
 * index G.StartGame reads. Fields are written with the game's own writers (G.Write*,
 * G.WriteString); PNG's big-endian chunks are written here.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

public static class DataFiles
{
    /// <summary>
    /// A valid w x h PNG of one colour: 1-bit palette image, so even 3000 x 1080 stays a few
    /// hundred bytes.
    /// </summary>
    public static byte[] Png(int w, int h, int rgb)
    {
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", BigEndian(w), BigEndian(h), new byte[] { 1, 3, 0, 0, 0 });
        Chunk(png, "PLTE", new byte[] { (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb });
        MemoryStream pixels = new MemoryStream();
        using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.SmallestSize, true))
        {
            byte[] row = new byte[1 + (w + 7) / 8];
            for (int y = 0; y < h; y++)
            {
                zlib.Write(row);
            }
        }
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND");
        return png.ToArray();
    }

    static byte[] BigEndian(int v)
    {
        return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    }

    static void Chunk(Stream s, string type, params byte[][] parts)
    {
        MemoryStream body = new MemoryStream();
        body.Write(Encoding.ASCII.GetBytes(type));
        foreach (byte[] part in parts)
        {
            body.Write(part);
        }
        byte[] bytes = body.ToArray();
        s.Write(BigEndian(bytes.Length - 4));
        s.Write(bytes);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in bytes)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
            {
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
        }
        s.Write(BigEndian((int)~crc));
    }

    /// <summary>
    /// A plain tone: 8 kHz mono 8-bit PCM WAV with the usual 44-byte header.
    /// </summary>
    public static byte[] Wav(int ms, int hz)
    {
        int samples = 8000 * ms / 1000;
        MemoryStream wav = new MemoryStream();
        wav.Write(Encoding.ASCII.GetBytes("RIFF"));
        G.WriteFourBytes(wav, 36 + samples);
        wav.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        G.WriteFourBytes(wav, 16);
        G.WriteTwoBytes(wav, 1);
        G.WriteTwoBytes(wav, 1);
        G.WriteFourBytes(wav, 8000);
        G.WriteFourBytes(wav, 8000);
        G.WriteTwoBytes(wav, 1);
        G.WriteTwoBytes(wav, 8);
        wav.Write(Encoding.ASCII.GetBytes("data"));
        G.WriteFourBytes(wav, samples);
        for (int i = 0; i < samples; i++)
        {
            G.WriteByteInt(wav, 128 + (int)(60 * Math.Sin(2 * Math.PI * hz * i / 8000)));
        }
        return wav.ToArray();
    }

    /// <summary>
    /// The AGEV video: "AGEV", version 1, int32 width, height, byte fps, int32 frame count, then
    /// frame 0 and every later frame as an int32 size and a PNG. One colour per frame.
    /// </summary>
    public static byte[] Video(int w, int h, int fps, params int[] colours)
    {
        MemoryStream video = new MemoryStream();
        foreach (char c in "AGEV")
        {
            G.WriteByteInt(video, c);
        }
        G.WriteByteInt(video, 1);
        G.WriteFourBytes(video, w);
        G.WriteFourBytes(video, h);
        G.WriteByteInt(video, fps);
        G.WriteFourBytes(video, colours.Length);
        foreach (int colour in colours)
        {
            byte[] png = Png(w, h, colour);
            G.WriteFourBytes(video, png.Length);
            video.Write(png);
        }
        return video.ToArray();
    }

    /// <summary>
    /// Encodes a pack entry: byte p is stored as plain + key[p % 128], and the 256 bytes whose
    /// pair sums make the key are appended (Asset.LoadKey reads them back).
    /// </summary>
    public static byte[] Encode(byte[] plain)
    {
        byte[] keyBytes = new byte[256];
        byte[] key = new byte[128];
        for (int i = 0; i < 256; i++)
        {
            keyBytes[i] = (byte)(i * 73 + 41);
        }
        for (int i = 0; i < 128; i++)
        {
            key[i] = (byte)(keyBytes[2 * i] + keyBytes[2 * i + 1]);
        }
        byte[] encoded = new byte[plain.Length + 256];
        for (int p = 0; p < plain.Length; p++)
        {
            encoded[p] = (byte)(plain[p] + key[p % 128]);
        }
        Array.Copy(keyBytes, 0, encoded, plain.Length, 256);
        return encoded;
    }

    /// <summary>
    /// The pack: int32 entry count, per entry its key, int32 offset from the pack's start and
    /// int32 length, then the entries' bytes.
    /// </summary>
    public static byte[] Pack(string[] keys, byte[][] entries)
    {
        int offset = 4;
        foreach (string key in keys)
        {
            offset += key.Length + 1 + 8;
        }
        MemoryStream pack = new MemoryStream();
        G.WriteFourBytes(pack, keys.Length);
        for (int i = 0; i < keys.Length; i++)
        {
            G.WriteString(pack, keys[i]);
            G.WriteFourBytes(pack, offset);
            G.WriteFourBytes(pack, entries[i].Length);
            offset += entries[i].Length;
        }
        foreach (byte[] entry in entries)
        {
            pack.Write(entry);
        }
        return pack.ToArray();
    }
}

/*
 * Static globals and helpers shared by every part of the game: the running Game and graphics
 * device, the screen layout, the pack index (packPath to packLengths) and the data paths, the little-endian
 * save writers and the byte-array readers of the built-in font, angle and direction maths, text
 * wrapping, render-target helpers and save-slot helpers. StartGame starts the game: it indexes the pack,
 * builds the device, materials, built-in font and loading picture, creates the Game, lets it read
 * its data and open the intro menu, and sets m_isGameLoaded last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class G
{
    public static Game gameReference;
    public static GraphicsDevice graphicDevice;
    public static LoadingFileStatus loadingFileStatus;
    public static bool m_isGameLoaded;

    /// <summary>
    /// m_hasTouch touch available, m_hasMouse mouse present; when they are equal InputManager switches m_isTouchMode
    /// (touch mode) per input. The desktop has a mouse and no touch.
    /// </summary>
    public static bool m_hasTouch = false;
    public static bool m_hasMouse = true;
    public static bool m_isTouchMode = false;

    // Frame rates for high and for other quality levels.
    public const int FRAME_RATE_HIGH = 60;
    public const int FRAME_RATE_LOW = 30;

    // The pack file, its index (path -> entry) and each entry's offset and length in the pack.
    public static string packPath;
    public static Dictionary<string, int> packIndex = new Dictionary<string, int>();
    public static int[] packOffsets = new int[0];
    public static int[] packLengths = new int[0];

    // Scratch buffer of Asset.ReadMemoryStream and the decoding key filled by Asset.LoadKey.
    public static byte[] readBuffer = new byte[1024];
    public static byte[] decodingKey = new byte[128];

    public static string graphicPath = "graphics.dat";
    public static string soundFilePath = "sounds.dat";
    public static string videosPath;
    public static string cinematicSoundsPath;
    public static string voicesPath;
    public static string songsPath;
    public static string ambientNoisesPath;
    public static string audioExtension = ".wav";

    /// <summary>
    /// screenView is the whole screen in pixels, viewRatio its aspect (the camera's half
    /// width in world units) and viewportRect the game area fitted and centred in it.
    /// </summary>
    public static Rectangle screenView;
    public static Rectangle viewportRect;
    public static float viewRatio;

    public static Material m_materialOpaque;
    public static Material m_materialOpaqueBlack;
    public static FontType m_fontType;
    public static Sprite loadingSprite;
    public static Sprite m_spriteForMissingObbError;

    // Circular position (FRONT, FR, RIGHT, BR, BACK, BL, LEFT, FL) to AnimDir id, and back.
    private static readonly int[] m_positionToDir = { AnimDir.FRONT, AnimDir.FR, AnimDir.RIGHT, AnimDir.BR, AnimDir.BACK, AnimDir.BL, AnimDir.LEFT, AnimDir.FL };
    private static readonly int[] m_dirToPosition = { 6, 2, 0, 4, 7, 1, 5, 3 };

    public static void InitScreen(int width, int height, bool fullScreen)
    {
        screenView = new Rectangle(0, 0, width, height);
        viewRatio = width / (float)height;

        Rectangle area = (gameReference != null) ? gameReference.screenArea : new Rectangle(0, 0, 1920, 1080);
        int w = width;
        int h = width * area.height / area.width;
        if (h > height)
        {
            h = height;
            w = height * area.width / area.height;
        }
        viewportRect = new Rectangle((width - w) / 2, (height - h) / 2, w, h);
    }

    public static void StartGame()
    {
        packPath = Application.dataPath + "/game.pack";
        videosPath = Application.dataPath + "/Videos/";
        cinematicSoundsPath = Application.dataPath + "/Videos/";
        voicesPath = Application.dataPath + "/Voices/";
        songsPath = Application.dataPath + "/Songs/";
        ambientNoisesPath = Application.dataPath + "/Ambient/";

        graphicDevice = new GraphicsDevice();
        if (!File.Exists(packPath))
        {
            m_spriteForMissingObbError = new Sprite();
            m_spriteForMissingObbError.texture2D = new Texture2D(4, 4, TextureFormat.RGB24, false);
            m_spriteForMissingObbError.spriteMaterial = new Material(Shader.Find("AGE/Opaque"));
            m_spriteForMissingObbError.spriteMaterial.mainTexture = m_spriteForMissingObbError.texture2D;
            return;
        }

        // Index: int32 count, then per entry a key string, an int32 offset and an int32 length.
        Asset pack = LoadAsset(packPath, true);
        int count = pack.ReadDataInt32();
        packIndex = new Dictionary<string, int>();
        packOffsets = new int[count];
        packLengths = new int[count];
        for (int i = 0; i < count; i++)
        {
            packIndex.Add(pack.ReadDataString(), i);
            packOffsets[i] = pack.ReadDataInt32();
            packLengths[i] = pack.ReadDataInt32();
        }
        pack.Close();

        m_materialOpaque = new Material(Shader.Find("AGE/Opaque"));
        m_materialOpaque.color = Color.white;
        m_materialOpaqueBlack = new Material(Shader.Find("AGE/Opaque"));
        m_materialOpaqueBlack.color = Color.black;

        m_fontType = new FontType();
        m_fontType.LoadFromResources();

        loadingSprite = new Sprite();
        loadingSprite.texture2D = (Texture2D)Resources.Load("Textures/loading", typeof(Texture2D));
        loadingSprite.spriteMaterial = new Material(Shader.Find("AGE/AlphaPre"));
        loadingSprite.spriteMaterial.mainTexture = loadingSprite.texture2D;

        loadingFileStatus = new LoadingFileStatus();

        gameReference = new Game();
        gameReference.ReadGame();

        m_isGameLoaded = true;
    }

    public static bool CanChangeScreenMode()
    {
        return true;
    }

    public static bool IsWebPlayer()
    {
        return false;
    }

    public static void WriteOutError(string msg)
    {
        Debug.LogError(msg);
    }

    //
    // Maths
    //

    public static float Lerp(float t, float a, float b)
    {
        return a + (b - a) * t;
    }

    public static int Lerp(float t, int a, int b)
    {
        return (int)(a + (b - a) * t);
    }

    /// <summary>
    /// Eased interpolation from 'from' (t = 0) to 'to' (t = 1): sine ease in, out, or both.
    /// </summary>
    public static float Ease(float t, float from, float to, bool easeIn, bool easeOut)
    {
        double f = t;
        if (easeIn && easeOut)
        {
            f = (1 - Math.Cos(Math.PI * t)) / 2;
        }
        else if (easeIn)
        {
            f = 1 - Math.Cos(t * Math.PI / 2);
        }
        else if (easeOut)
        {
            f = Math.Sin(t * Math.PI / 2);
        }
        return from + (to - from) * (float)f;
    }

    public static float Clamp(float v)
    {
        return Math.Clamp(v, 0f, 1f);
    }

    public static float Distance(int x1, int y1, int x2, int y2)
    {
        double dx = x2 - x1;
        double dy = y2 - y1;
        return (float)Math.Sqrt(dx * dx + dy * dy);
    }

    // Squared distance: only compared against other distances.
    public static int DistanceSquared(int x1, int y1, int x2, int y2)
    {
        return (x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1);
    }

    /// <summary>
    /// Angle from point 1 to point 2 as atan2(dx, dy) in [0, 2pi): 0 is down the screen (FRONT),
    /// pi/2 is to the right. Equal points give -1.
    /// </summary>
    public static float Angle(int x1, int y1, int x2, int y2)
    {
        if (x1 == x2 && y1 == y2)
        {
            return -1f;
        }
        double a = Math.Atan2(x2 - x1, y2 - y1);
        if (a < 0)
        {
            a += 2 * Math.PI;
        }
        return (float)a;
    }

    /// <summary>
    /// Fallback direction: RIGHT or LEFT by the sign of sin(angle), else the current direction
    /// (FRONT or BACK by cos(angle) when there is none). The small margin keeps straight up and
    /// down, whose float sine is not exactly 0, out of LEFT and RIGHT.
    /// </summary>
    public static int AngleToFallbackDir(float angle, int dir)
    {
        double s = Math.Sin(angle);
        if (s > 1e-4)
        {
            return AnimDir.RIGHT;
        }
        if (s < -1e-4)
        {
            return AnimDir.LEFT;
        }
        if (dir != -1)
        {
            return dir;
        }
        return Math.Cos(angle) >= 0 ? AnimDir.FRONT : AnimDir.BACK;
    }

    // Nearest of the 8 directions (45 degree sectors), -1 for a negative angle or NaN.
    public static int AngleToDir(float angle)
    {
        if (!(angle >= 0f))
        {
            return -1;
        }
        return PositionToDir(((int)Math.Floor(angle / (Math.PI / 4) + 0.5)) & 7);
    }

    public static int PositionToDir(int position)
    {
        return m_positionToDir[position];
    }

    public static int DirToPosition(int dir)
    {
        return m_dirToPosition[dir];
    }

    public static int RandomInt(int n)
    {
        return UnityEngine.Random.Range(0, n);
    }

    public static int RandomInt(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }

    //
    // Text
    //

    public static int Compare(string a, string b)
    {
        return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Wraps text at spaces into lines no wider than maxWidth (a longer word gets its own line).
    /// Per line: its text, its word count, its rectangle centred inside its paragraph block (y
    /// stacks the heights of the paragraph's earlier lines) and the block's size. A '\n' between
    /// paragraphs gives an empty entry with zero sizes.
    /// </summary>
    public static void SplitTextIntoLines(List<string> lines, List<int> wordCounts, List<Rectangle> lineRects, List<Point> blockSizes, string text, FontType font, int maxWidth)
    {
        lines.Clear();
        wordCounts.Clear();
        lineRects.Clear();
        blockSizes.Clear();

        string[] paragraphs = text.Replace("\r\n", "\n").Split('\n');
        for (int p = 0; p < paragraphs.Length; p++)
        {
            if (p > 0)
            {
                lines.Add(string.Empty);
                wordCounts.Add(0);
                lineRects.Add(new Rectangle(0, 0, 0, 0));
                blockSizes.Add(new Point(0, 0));
            }

            int first = lines.Count;
            string line = string.Empty;
            int words = 0;
            foreach (string word in paragraphs[p].Split(' '))
            {
                string longer = (line.Length == 0) ? word : line + " " + word;
                if (line.Length > 0 && font.GetTextSize(longer).x > maxWidth)
                {
                    lines.Add(line);
                    wordCounts.Add(words);
                    longer = word;
                    words = 0;
                }
                line = longer;
                if (word.Length > 0)
                {
                    words++;
                }
            }
            lines.Add(line);
            wordCounts.Add(words);

            int blockWidth = 0;
            int blockHeight = 0;
            for (int i = first; i < lines.Count; i++)
            {
                Point size = font.GetTextSize(lines[i]);
                lineRects.Add(new Rectangle(0, blockHeight, size.x, size.y));
                blockWidth = Math.Max(blockWidth, size.x);
                blockHeight += size.y;
            }
            for (int i = first; i < lines.Count; i++)
            {
                Rectangle rc = lineRects[i];
                rc.x = (blockWidth - rc.width) / 2;
                lineRects[i] = rc;
                blockSizes.Add(new Point(blockWidth, blockHeight));
            }
        }
    }

    /// <summary>
    /// Reads "r,g,b" (0 to 255) or "#RRGGBB"; anything else gives the default colour.
    /// </summary>
    public static Color ParseColor(string s, int defR, int defG, int defB)
    {
        int r = defR;
        int g = defG;
        int b = defB;
        int rgb;
        byte pr, pg, pb;
        string[] parts = s.Split(',');
        if (s.Length == 7 && s[0] == '#' && int.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
        {
            r = (rgb >> 16) & 255;
            g = (rgb >> 8) & 255;
            b = rgb & 255;
        }
        else if (parts.Length == 3 && byte.TryParse(parts[0], out pr) && byte.TryParse(parts[1], out pg) && byte.TryParse(parts[2], out pb))
        {
            r = pr;
            g = pg;
            b = pb;
        }
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    //
    // Save writers (little-endian, read back by Asset in raw mode)
    //

    // One byte per char, then a 0 terminator; null is written as empty.
    public static void WriteString(Stream s, string v)
    {
        if (v != null)
        {
            foreach (char c in v)
            {
                s.WriteByte((byte)c);
            }
        }
        s.WriteByte(0);
    }

    // One byte: -1 is stored as 255; the reader decides the sign.
    public static void WriteByteInt(Stream s, int v)
    {
        s.WriteByte((byte)v);
    }

    public static void WriteByteBool(Stream s, bool v)
    {
        s.WriteByte(v ? (byte)1 : (byte)0);
    }

    public static void WriteTwoBytes(Stream s, int v)
    {
        s.WriteByte((byte)v);
        s.WriteByte((byte)(v >> 8));
    }

    public static void WriteFourBytes(Stream s, int v)
    {
        s.WriteByte((byte)v);
        s.WriteByte((byte)(v >> 8));
        s.WriteByte((byte)(v >> 16));
        s.WriteByte((byte)(v >> 24));
    }

    //
    // Byte-array readers (raw bytes, no key)
    //

    public static int ReadDataInt16(byte[] b, ref int off)
    {
        int v = (short)(b[off] | (b[off + 1] << 8));
        off += 2;
        return v;
    }

    public static int ReadDataByte(byte[] b, ref int off)
    {
        return b[off++];
    }

    public static string ReadDataString(byte[] b, ref int off)
    {
        string s = string.Empty;
        while (off < b.Length && b[off] != 0)
        {
            s += (char)b[off++];
        }
        off++;
        return s;
    }

    //
    // Rendering
    //

    /// <summary>
    /// A temporary target the size of viewportRect, cleared to transparent black.
    /// </summary>
    public static RenderTexture CreateRenderTarget()
    {
        RenderTexture rt = RenderTexture.GetTemporary(viewportRect.width, viewportRect.height, 24);
        RenderTexture old = SetNewRenderTarget(rt);
        ClearTransparent();
        SetNewRenderTarget(old);
        return rt;
    }

    // Makes rt the current target (null is the screen) and returns the previous one.
    public static RenderTexture SetNewRenderTarget(RenderTexture rt)
    {
        RenderTexture old = RenderTexture.active;
        RenderTexture.active = rt;
        return old;
    }

    public static void ReleaseRenderTarget(RenderTexture rt)
    {
        if (rt != null)
        {
            RenderTexture.ReleaseTemporary(rt);
        }
    }

    public static void ClearBlack()
    {
        GL.Clear(true, true, Color.black);
    }

    public static void ClearTransparent()
    {
        GL.Clear(true, true, new Color(0f, 0f, 0f, 0f));
    }

    /// <summary>
    /// Clears rc of the current target. The effect passes that call this draw and later sample
    /// only rc, so clearing the whole target gives the same picture.
    /// </summary>
    public static void ClearRect(Rectangle rc)
    {
        ClearTransparent();
    }

    public static void objectDestroyImmediate(UnityEngine.Object o)
    {
        if (o != null)
        {
            UnityEngine.Object.DestroyImmediate(o);
        }
    }

    //
    // Files
    //

    /// <summary>
    /// Opens path (a pack entry when packIndex holds it, else a file) and, unless raw is true, loads
    /// the key so reads are decoded. Null when it can't be opened.
    /// </summary>
    public static Asset LoadAsset(string path, bool raw = false)
    {
        Asset asset = new Asset();
        asset.m_isRaw = raw;
        try
        {
            asset.OpenFile(path);
            if (!raw)
            {
                asset.LoadKey();
            }
        }
        catch (Exception)
        {
            asset.Close();
            return null;
        }
        return asset;
    }

    public static string SaveFilePath(int slot)
    {
        return Path.Combine(Application.persistentDataPath, "save" + slot + ".sav");
    }

    /// <summary>
    /// True when the slot's save opens and the length stored after its time stamp is that of the
    /// rest of the file (a file cut short fails).
    /// </summary>
    public static bool IsSaveValid(int slot)
    {
        Asset asset = LoadAsset(SaveFilePath(slot), true);
        if (asset == null)
        {
            return false;
        }
        asset.ReadDataString();
        int length = asset.ReadDataInt32();
        bool valid = length == asset.GetFileLength() - asset.GetFilePosition();
        asset.Close();
        return valid;
    }

    public static void DeleteSaveFile(int slot)
    {
        File.Delete(SaveFilePath(slot));
    }

    // The slot's stored time stamp, or "-" for an empty slot (the row must stay clickable).
    public static string readTimeStampForSavingAndLoadingGame(int slot)
    {
        Asset asset = LoadAsset(SaveFilePath(slot), true);
        if (asset == null)
        {
            return "-";
        }
        string stamp = asset.ReadDataString();
        asset.Close();
        return stamp;
    }
}

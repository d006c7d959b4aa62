// Stand-in for the Unity engine: Resources and TextAsset (files under Application.dataPath/Resources) and WWW
// (a local file read a chunk per frame). Not Unity's code; only the members this project calls.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    public static class Resources
    {
        // "<path>.bytes" as a TextAsset, "<path>.png" as a Texture2D; null when missing.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (systemTypeInstance == typeof(TextAsset) && File.Exists(file + ".bytes"))
            {
                TextAsset textAsset = new TextAsset();
                textAsset.name = Path.GetFileName(path);
                textAsset.bytes = File.ReadAllBytes(file + ".bytes");
                return textAsset;
            }
            if (systemTypeInstance == typeof(Texture2D) && File.Exists(file + ".png"))
            {
                Texture2D texture = new Texture2D(4, 4);
                texture.name = Path.GetFileName(path);
                texture.LoadImage(File.ReadAllBytes(file + ".png"));
                return texture;
            }
            return null;
        }
    }

    // Loads a plain path or a file:// URL. The file is read a chunk per frame of Time.frameCount: each frame
    // begun since the last look reads one more chunk when isDone, progress or bytes is next read.
    public class WWW
    {
        const int chunkSize = 64 * 1024;

        string m_path;
        byte[] m_data;
        int m_loaded;
        int m_frame;

        public string error;

        public WWW(string url)
        {
            m_path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            m_frame = Time.frameCount;
            if (File.Exists(m_path))
            {
                m_data = new byte[new FileInfo(m_path).Length];
            }
            else
            {
                error = "Couldn't open file " + m_path;
            }
        }

        void Step()
        {
            while (error == null && m_loaded < m_data.Length && m_frame < Time.frameCount)
            {
                m_frame++;
                using (FileStream stream = File.OpenRead(m_path))
                {
                    stream.Position = m_loaded;
                    m_loaded += stream.Read(m_data, m_loaded, Math.Min(chunkSize, m_data.Length - m_loaded));
                }
            }
        }

        public bool isDone
        {
            get
            {
                Step();
                return error != null || m_loaded == m_data.Length;
            }
        }

        public float progress
        {
            get
            {
                Step();
                return error != null || m_data.Length == 0 ? 1f : (float)m_loaded / m_data.Length;
            }
        }

        // The file's bytes once it is loaded, else null.
        byte[] bytes
        {
            get { return isDone && error == null ? m_data : null; }
        }

        // A clip sized from the WAV header: channels, sample rate and bits from "fmt ", samples from "data".
        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            byte[] wav = bytes;
            int channels = 1, frequency = 44100, bits = 16, dataSize = 0;
            for (int pos = 12; wav != null && pos + 8 <= wav.Length; )
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(wav, pos + 10);
                    frequency = BitConverter.ToInt32(wav, pos + 12);
                    bits = BitConverter.ToInt16(wav, pos + 22);
                }
                else if (id == "data")
                {
                    dataSize = Math.Min(size, wav.Length - pos - 8);
                    break;
                }
                pos += 8 + size + (size & 1);
            }
            return AudioClip.Create(Path.GetFileNameWithoutExtension(m_path), dataSize / (channels * bits / 8), channels, frequency, stream);
        }
    }
}

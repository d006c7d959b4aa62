// Stand-in for the Unity engine: AudioClip and AudioSource. Nothing is heard: a source plays on the clock of
// Time for its clip's length. Not Unity's code; only the members this project calls.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples;
        public int channels;
        public int frequency;
        // Interleaved sample values, samples * channels of them, once SetData has given some.
        public float[] data;

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }

        // The only caller gives all the samples from offset 0.
        public bool SetData(float[] data, int offsetSamples)
        {
            this.data = data;
            return true;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float spatialBlend;

        bool m_playing;
        bool m_paused;
        float m_startTime;
        float m_pausedAt;

        public void Play()
        {
            m_playing = clip != null;
            m_paused = false;
            m_startTime = Time.time;
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
        }

        public void Pause()
        {
            if (m_playing && !m_paused)
            {
                m_pausedAt = Time.time - m_startTime;
                m_paused = true;
            }
        }

        public void UnPause()
        {
            if (m_paused)
            {
                m_startTime = Time.time - m_pausedAt;
                m_paused = false;
            }
        }

        // True from Play until the clip's length has passed on Time.time, or until Stop when looping.
        public bool isPlaying
        {
            get { return m_playing && !m_paused && (loop || Time.time - m_startTime < clip.length); }
        }

        // Seconds into the clip; read only while a clip that does not loop is playing.
        public float time
        {
            get { return Time.time - m_startTime; }
        }
    }
}

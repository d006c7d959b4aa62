/*
 * Plays a frame-by-frame video file read through an Asset, with its soundtrack and subtitles.
 * Play checks the header, decodes the first image into m_texture and starts the soundtrack.
 * If the soundtrack starts, m_waitingForSound holds playback until Update sees m_sound.audioClip set.
 * Update then turns audio time or an accumulated clock into a frame number and decodes images in
 * sequence from the stream. Draw draws the current image. Whether playback ends or fails,
 * CompleteBox marks the box done, and Stop resets all state.
 */
using UnityEngine;

public class CinematicPlayer
{
    public Cinematic m_cinematic;
    public Box m_box;
    public Material m_material;

    public Asset m_asset = new Asset();
    public Sound m_sound = new Sound(Sound.TYPE.CINEMATIC);
    public Texture2D m_texture;

    public Color[] m_pixels;

    public int width, height;
    public int m_fps; // frames per second (FPS)
    public int m_frameCount; // number of frames in this Cinematic
    public float m_duration; // the length of this Cinematic
    public Rectangle rectangle;

    public bool m_waitingForSound;
    public bool m_isPlaying;
    public float m_time;

    public int m_frame;

    public int m_lastSubtitle;

    /// <summary>
    /// Makes m_asset read bytes without table decoding; Stop and Close leave the flag set.
    /// </summary>
    public void SetRawAsset()
    {
        m_asset.m_isRaw = true;
    }

    public bool IsActive()
    {
        return m_isPlaying || m_waitingForSound;
    }

    /// <summary>
    /// Fits the video to the screen while keeping m_aspectRatio. On 1280×720, a 4:3 video becomes
    /// 960×720 at x 160. A 2.35 ratio is too wide and becomes 1280×544 at y 88.
    /// </summary>
    public void UpdateRectangle()
    {
        int width = (int)(G.gameReference.screenArea.height * m_cinematic.m_aspectRatio), height = G.gameReference.screenArea.height;
        if (width <= G.gameReference.screenArea.width)
        {
            rectangle = new Rectangle((G.gameReference.screenArea.width - width) / 2, 0, width, G.gameReference.screenArea.height);
        }
        else
        {
            height = (int)(G.gameReference.screenArea.width / m_cinematic.m_aspectRatio);
            width = G.gameReference.screenArea.width;
            rectangle = new Rectangle(0, (G.gameReference.screenArea.height - height) / 2, G.gameReference.screenArea.width, height);
        }
    }

    public bool Play(Box box)
    {
        Stop();
        m_sound.Stop();

        Cinematic cinematic = G.gameReference.FindCinematic(box.m_cinematicName);
        if (cinematic == null)
        {
            // Every early exit still calls CompleteBox, so the box is finished as if the video had
            // played.
            CompleteBox(box);
            return false;
        }

        string str = cinematic.m_paths[G.gameReference.voiceLanguage];
        if (str == string.Empty)
        {
            CompleteBox(box);
            return false;
        }

        if (!m_asset.OpenFile(G.videosPath + str))
        {
            CompleteBox(box);
            return false;
        }

        // The first four bytes must equal these fixed values and the fifth must be 1, or the video
        // is skipped. The header then holds width and height as int32, fps as one byte and the
        // frame count as int32.
        if (m_asset.ReadDataByte() != 65 || m_asset.ReadDataByte() != 71 || m_asset.ReadDataByte() != 69 || m_asset.ReadDataByte() != 86)
        {
            m_asset.Close();
            CompleteBox(box);
            return false;
        }

        if (m_asset.ReadDataByte() != 1)
        {
            m_asset.Close();
            CompleteBox(box);
            return false;
        }

        width = m_asset.ReadDataInt32();
        height = m_asset.ReadDataInt32();

        m_fps = m_asset.ReadDataByte();

        m_frameCount = m_asset.ReadDataInt32();

        // E.g. 300 frames at 25 fps last 12 seconds.
        m_duration = (float)m_frameCount / (float)m_fps;

        int size = m_asset.ReadDataInt32();
        // The header ends with a size-prefixed encoded image; LoadImage replaces the 4×4
        // placeholder with the image at its real size.
        byte[] buffer = m_asset.ReadDataByteArray(size);

        m_texture = new Texture2D(4, 4, TextureFormat.RGB24, false);
        m_texture.LoadImage(buffer);
        m_texture.filterMode = FilterMode.Bilinear;
        m_texture.wrapMode = TextureWrapMode.Clamp;

        str = cinematic.m_soundtracks[G.gameReference.voiceLanguage];
        m_sound.name = str;
        // An empty name or a failed start leaves m_waitingForSound false, so playback begins at
        // once on the internal clock.
        if (m_sound.name != string.Empty && m_sound.Play(1))
        {
            m_waitingForSound = true;
        }

        m_cinematic = G.gameReference.FindCinematic(box.m_cinematicName);
        m_box = box;

        m_material = new Material(G.gameReference.GetShader(SHADER.OPAQUE));
        m_material.color = new Color(1, 1, 1, 1);
        m_material.mainTexture = m_texture;

        UpdateRectangle();

        if (!m_waitingForSound)
        {
            m_isPlaying = true;
            m_time = 0;
            m_frame = 0;
            m_lastSubtitle = 0;
        }
        return true;
    }

    /// <summary>
    /// Play calls this first, so the previous video's stream is closed before a new one opens.
    /// </summary>
    public void Stop()
    {
        m_cinematic = null;
        m_box = null;
        G.objectDestroyImmediate(m_material);
        m_material = null;
        G.objectDestroyImmediate(m_texture);
        m_texture = null;
        m_asset.Close();
        m_sound.Stop();
        m_waitingForSound = false;
        m_isPlaying = false;
        m_time = 0;
        m_frame = 0;
        m_lastSubtitle = 0;
    }

    public void Finish()
    {
        if (m_box != null)
        {
            CompleteBox(m_box);
            Stop();
        }
    }

    public void CompleteBox(Box box)
    {
        box.SetDone();
        G.gameReference.OnCinematicEnd(box.m_cinematicData);
    }

    public void Update()
    {
        // Nothing advances until the sound reports its audioClip; then time and frame restart at zero.
        if (m_waitingForSound)
        {
            if (m_sound.audioClip == null)
            {
                return;
            }
            m_waitingForSound = false;
            m_isPlaying = true;
            m_time = 0;
            m_frame = 0;
            m_lastSubtitle = 0;
        }

        if (!m_isPlaying)
        {
            return;
        }

        // While the audio source plays, its playback time is the clock; otherwise m_time grows by
        // deltaTime each Update.
        if (m_sound.audioSource == null || !m_sound.isAudioSourcePlaying())
        {
            m_time += G.gameReference.deltaTime;
        }
        else
        {
            m_time = m_sound.audioSource.time;
        }

        // Time 3.0 in a 12-second, 300-frame video gives frame 75. Reaching m_frameCount finishes
        // playback and completes the box.
        int newPos = (int)(m_time / m_duration * m_frameCount); // the current frame we're suposed to be on
        if (newPos != m_frame)
        {
            if (newPos >= m_frameCount)
            {
                m_frame = m_frameCount;
                m_isPlaying = false;
                Finish();
                return;
            }

            // Each frame is an int32 size followed by its data, so frames in between are skipped
            // by seeking. Moving from 75 to 78 skips 76 and 77 and decodes only 78.
            for (int i = m_frame + 1; i <= newPos; i++) // starting from the current frame, display frames until we catch up
            {
                int frameSize = m_asset.ReadDataInt32();
                if (frameSize == 0)
                {
                    // A size of 0 keeps the previous image.
                    continue; // empty frame, do nothing
                }

                if (i < newPos)
                {
                    m_asset.SetFilePosition(m_asset.GetFilePosition() + frameSize);
                }
                else
                {
                    byte[] b = m_asset.ReadDataByteArray(frameSize);
                    m_texture.LoadImage(b);
                }
            }
            m_frame = newPos;
        }
    }

    public void Draw()
    {
        // The screen is cleared even while waiting for sound, so it stays black until frames play.
        G.graphicDevice.DrawSprite(G.m_materialOpaqueBlack, G.gameReference.screenArea, 1);

        if (!m_isPlaying)
        {
            return;
        }

        G.graphicDevice.DrawSprite(m_material, rectangle, 1);

        if (G.gameReference.subtitleMode != SUBTITLE.NONE)
        {
            // The scan resumes from the last shown subtitle, passing its m_index as the list
            // position.
            CinematicText t = m_cinematic.GetSubtitle(m_time, m_lastSubtitle);
            if (t != null)
            {
                m_lastSubtitle = t.m_index;
                G.gameReference.GetFont().DrawSubtitle(t.m_text, Color.white, G.gameReference.screenArea.width * 2 / 3, 24, true);
            }
        }
    }
}

/*
 * Data for one cinematic, plus subtitle lookup by time.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cinematic
{
    public string m_identifier;

    public string[] m_paths;
    public string[] m_soundtracks;
    public List<CinematicText>[] m_subtitles;
    public float m_aspectRatio; // width / height
    public bool m_hasSubtitles;
    public bool m_canSkip; // a click may skip this cinematic

    public CinematicText GetSubtitle(float time, int lastSub = 0)
    {
        // Assumes subtitles are sorted by start and scans from lastSub, stopping at the first one
        // that starts after time. A gap between subtitles returns null, e.g. time 2.5 with [0,2)
        // and [3,5).
        for (int i = lastSub; i < m_subtitles[G.gameReference.textLanguage].Count; i++)
        {
            CinematicText s = m_subtitles[G.gameReference.textLanguage][i];

            if (time < s.m_start) break;
            if (time >= s.m_start && time < s.m_end) return s;
        }
        return null;
    }
}

public class CinematicText
{
    public int m_index;
    public float m_start, m_end;
    public string m_text;
}

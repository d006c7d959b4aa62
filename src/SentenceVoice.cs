/*
 * Holds one path list per entry of G.gameReference.languages and picks the list by voiceLanguage.
 */
using System;
using System.Collections.Generic;

public class SentenceVoice
{
    public List<string>[] m_paths;

    public SentenceVoice()
    {
        m_paths = new List<string>[G.gameReference.languages.Length];
        for (int i=0; i<m_paths.Length; i++) 
        {
            m_paths[i] = new List<string>();
        }
    }

    public string GetPath(int index)
    {
        // An out-of-range voiceLanguage or index gives an empty string instead of throwing.
        if (G.gameReference.voiceLanguage >= m_paths.Length)
        {
            return string.Empty;
        }

        if (index < 0 || index >= m_paths[G.gameReference.voiceLanguage].Count)
        {
            return string.Empty;
        }

        return m_paths[G.gameReference.voiceLanguage][index];
    }
}

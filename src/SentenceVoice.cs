/*
 * Holds one path list per entry of G.gameReference._182 and picks the list by _211.
 */
using System;
using System.Collections.Generic;

public class SentenceVoice
{
    public List<string>[] m_paths;

    public SentenceVoice()
    {
        m_paths = new List<string>[G.gameReference._182.Length];
        for (int i=0; i<m_paths.Length; i++) 
        {
            m_paths[i] = new List<string>();
        }
    }

    public string GetPath(int index)
    {
        // An out-of-range _211 or index gives an empty string instead of throwing.
        if (G.gameReference._211 >= m_paths.Length)
        {
            return string.Empty;
        }

        if (index < 0 || index >= m_paths[G.gameReference._211].Count)
        {
            return string.Empty;
        }

        return m_paths[G.gameReference._211][index];
    }
}

/*
 * Plain data record with public fields and no behaviour.
 */
using UnityEngine;

public class FileItem
{
    public string m_fileName = string.Empty;
    public Sound m_sound;
    public WWW m_www;
    public bool m_cancelled;
    public float m_progress;
}

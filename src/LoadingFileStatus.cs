/*
 * The queue of audio files being loaded (G.loadingFileStatus). OpenAudioFile queues a FileItem
 * with its WWW, Cancel marks a sound's items as cancelled, and Update, called once per frame, drops
 * cancelled items and follows the first one: when its WWW is done the sound starts playing, or
 * is told of the error. m_busyTime is the seconds spent busy and m_progress the first item's progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingFileStatus
{
    public float m_busyTime;
    public float m_progress;
    private List<FileItem> m_items = new List<FileItem>();

    public void OpenAudioFile(Sound sound, string path)
    {
        FileItem item = new FileItem();
        item.m_fileName = path;
        item.m_sound = sound;
        item.m_www = new WWW(path);
        m_items.Add(item);
    }

    public void Cancel(Sound sound)
    {
        for (int i = 0; i < m_items.Count; i++)
        {
            if (m_items[i].m_sound == sound)
            {
                m_items[i].m_cancelled = true;
            }
        }
    }

    public bool IsBusy()
    {
        for (int i = 0; i < m_items.Count; i++)
        {
            if (!m_items[i].m_cancelled)
            {
                return true;
            }
        }
        return false;
    }

    public void Update()
    {
        while (m_items.Count > 0 && m_items[0].m_cancelled)
        {
            m_items.RemoveAt(0);
        }
        if (m_items.Count > 0)
        {
            FileItem item = m_items[0];
            m_progress = item.m_www.progress;
            if (item.m_www.isDone)
            {
                m_items.RemoveAt(0);
                if (string.IsNullOrEmpty(item.m_www.error))
                {
                    item.m_sound.StartPlayback(item.m_www, item.m_fileName);
                }
                else
                {
                    item.m_sound.OnPlayerError();
                }
            }
        }
        if (IsBusy())
        {
            m_busyTime += Time.deltaTime;
        }
        else
        {
            m_busyTime = 0f;
            m_progress = 0f;
        }
    }
}

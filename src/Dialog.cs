/*
 * Wraps the root Sentence of one dialogue tree and forwards reset, save, load and lookups to it.
 * ShowSentence first asks the whole tree through CanShow whether any sentence excludes the id. It
 * then makes the found sentence visible, unless a puzzle is pending or the sentence was removed.
 * Finally it passes the sentence's m_onShow to G.gameReference.scenario.Succeed.
 */
using System.IO;

public class Dialog
{
    public int[] m_ids;
    public Script m_startScript; // run when the dialog starts
    public Script m_endScript; // run when the dialog ends
    public Sentence m_root;
    public string m_identifier;

    public void Reset()
    {
        m_root.Reset();
    }

    public void Save(Stream stream)
    {
        m_root.Save(stream);
    }

    public void Load(Asset asset)
    {
        m_root.Load(asset);
    }

    public Sentence FindSentence(int id)
    {
        // Id 0 means no sentence.
        if (id == 0)
        {
            return null;
        }

        if (m_root.m_id == id)
        {
            return m_root;
        }
        return m_root.FindSentence(id);
    }

    public void ShowSentence(int idToShow)
    {
        if (CanShow(idToShow)) // all conditions were fulfilled; ok to show Sentence with such ID
        {
            Sentence s = FindSentence(idToShow);
            if (s != null && !s.IsPuzzlePending() && !s.m_said) // given Sentence exists and needs to be shown
            {
                s.m_visible = true; // show the Sentence
                G.gameReference.scenario.Succeed(s.m_onShow);
            }
        }
    }

    public bool CanShow(int idToShow)
    {
        return m_root.CanShow(idToShow);
    }
}

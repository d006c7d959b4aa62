/*
 * A node of a dialogue tree whose visible and removed flags change during play and are saved and
 * restored. Save writes depth-first: this node's two flags, then for each child its m_index
 * followed by that child's own data. Load reads the same layout. Searches and exclusion checks
 * recurse down m_children, while HideIfExhausted and FindNextAvailable climb through m_parent. A
 * node counts as an offered entry when it is a visible player sentence, or a visible non-player
 * sentence whose first sibling is a player sentence.
 */
using System.IO;
using UnityEngine;

public class Sentence
{
    public int[] m_idsToShow;
    public Dialog m_dialog;
    public Sentence m_parent;
    public int m_index;
    public int m_id;
    public bool m_isPlayer;
    public bool m_closeBranch;
    public int m_goToId;
    public string m_speaker = string.Empty;
    public int m_direction = -1;
    public string m_faceObject = string.Empty;
    public bool m_keepDirection;
    public string m_animName = string.Empty;
    public int m_onShow, m_onSuccess;
    public bool m_neverHide;
    public string m_tag = string.Empty;
    public bool m_choiceRequired;
    public bool m_showAtStart = true; // pristine (Show at Start)
    public bool m_doNotSay = true; // when chosen, skip saying it and go on
    public SentenceVoice m_voice;
    public Term m_text;
    public Script m_script;
    public bool m_quitAfter;
    public bool m_keepAnim;
    public bool m_randomVariant;
    public bool m_noFallThrough;
    public Sentence[] m_children;
    public bool m_visible;
    public bool m_said;

    /// <summary>
    /// Restores the play-start state for the whole subtree: removed is cleared and visibility is
    /// set from m_showAtStart.
    /// </summary>
    public void Reset()
    {
        m_said = false;
        m_visible = m_showAtStart;
        if (m_children != null)
        {
            for (int i = 0; i < m_children.Length; i++)
            {
                m_children[i].Reset();
            }
        }
    }

    /// <summary>
    /// A root with two leaf children writes visible, removed, index1, visible, removed, index2,
    /// visible, removed.
    /// </summary>
    public void Save(Stream stream)
    {
        G.WriteByteBool(stream, m_visible);
        G.WriteByteBool(stream, m_said);
        if (m_children != null)
        {
            for (int i = 0; i < m_children.Length; i++)
            {
                G.WriteByteInt(stream, m_children[i].m_index);
                m_children[i].Save(stream);
            }
        }
    }

    public void Load(Asset asset)
    {
        m_visible = asset.ReadDataBool();
        m_said = asset.ReadDataBool();
        if (m_children != null)
        {
            for (int i = 0; i < m_children.Length; i++)
            {
                // Children are matched by their stored m_index, read back as one unsigned byte, so
                // the saved order need not follow m_children's order.
                int index = GetChildIndex(asset.ReadDataByte());
                try
                {
                    m_children[index].Load(asset);
                }
                catch
                {
                    Debug.Log("index = " + index);
                    if (index > 0)
                    {
                        Debug.Log("m_children[index - 1] = " + m_children[index - 1].m_script);
                    }
                    // The rest of the stream can't be read in step, so the load stops here.
                    throw;
                }
            }
        }
    }

    public int GetChildCount()
    {
        return (m_children == null) ? 0 : m_children.Length;
    }

    /// <summary>
    /// Maps an m_index to an array position; returns -1 when it is absent or there are no children.
    /// </summary>
    public int GetChildIndex(int ageIndex)
    {
        if (m_children == null)
        {
            return -1;
        }

        for (int i = 0; i < m_children.Length; i++)
        {
            if (m_children[i].m_index == ageIndex)
            {
                return i;
            }
        }
        return -1;
    }

    public int GetChildIndex(Sentence sentence)
    {
        if (m_children == null)
        {
            return -1;
        }

        for (int i = 0; i < m_children.Length; i++)
        {
            if (m_children[i] == sentence)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Depth-first pre-order over the subtree, not checking this node itself. With duplicate ids
    /// the first one found wins, and id 0 always gives null.
    /// </summary>
    public Sentence FindSentence(int id)
    {
        if (id == 0 || m_children == null)
        {
            return null;
        }

        for (int i = 0; i < m_children.Length; i++)
        {
            if (m_children[i].m_id == id)
            {
                return m_children[i];
            }

            Sentence s = m_children[i].FindSentence(id);
            if (s != null)
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// Id 0 is never excluded.
    /// </summary>
    public bool IsExcluded(int id)
    {
        if (id == 0 || m_idsToShow == null)
        {
            return false;
        }

        for (int i = 0; i < m_idsToShow.Length; i++)
        {
            if (m_idsToShow[i] == id)
            {
                return true;
            }
        }
        return false;
    }

    public SceneObj GetSpeaker()
    {
        // Player sentences and the root speak as the active player's m_sceneObj. "VOICE-OVER" uses m_narrator
        // of the Scene from GetCurrentScene. Any other speaker is looked up by name.
        if (m_isPlayer || m_parent == null)
        {
            Player p = G.gameReference.getActivePlayer();
            if (p == null)
            {
                return null;
            }

            return p.m_sceneObj;
        }
        
        if (m_speaker == "VOICE-OVER")
        {
            Scene scene = G.gameReference.GetCurrentScene();
            if (scene == null)
            {
                return null;
            }

            return scene.m_narrator;
        }

        return G.gameReference.FindSceneObject(string.Empty, m_speaker);
    }

    /// <summary>
    /// Needs m_children to be non-null.
    /// </summary>
    public int CountVisiblePlayerChildren()
    {
        int count = 0;
        for (int i=0; i<m_children.Length; i++) 
        {
            if (m_children[i].m_visible && m_children[i].m_isPlayer) {
                count++;
            }
        }
        return count;
    }

    public int GetVisiblePlayerTextLength()
    {
        int length = 0;
        for (int i=0; i<m_children.Length; i++) 
        {
            if (m_children[i].m_visible && m_children[i].m_isPlayer) {
                length += m_children[i].m_text.GetLines().Length;
            }
        }
        return length;
    }

    public int CountVisibleChildren()
    {
        int count = 0;
        // Counts only when the first child is a player sentence; m_children must then be
        // non-empty.
        if (m_children == null || !m_children[0].m_isPlayer)
        {
            return count;
        }

        for (int i=0; i<m_children.Length; i++) 
        {
            if (m_children[i].m_visible) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Climbs through ancestors until a parent has visible children. Returns that parent's first
    /// visible child without m_noFallThrough, or null. The search covers the parent's children, so
    /// this node itself can be returned.
    /// </summary>
    public Sentence FindNextAvailable()
    {
        if (m_parent == null)
            return null;

        if (m_parent.CountVisibleChildren() > 0)
        {
            for (int i = 0; i < m_parent.m_children.Length; i++)
            {
                Sentence s = m_parent.m_children[i];
                if (s.m_visible && !s.m_noFallThrough)
                {
                    return s;
                }
            }
            return null;
        }
        return m_parent.FindNextAvailable();
    }

    public bool HasVisibleDescendant(bool skipThis = true)
    {
        if (!skipThis)
        {
            if (m_isPlayer && m_visible)
            {
                return true;
            }

            // A visible non-player reply counts only when its siblings begin with a player
            // sentence.
            if (!m_isPlayer && m_visible && m_parent != null && m_parent.m_children[0].m_isPlayer)
            {
                return true;
            }
        }

        if (m_children != null)
        {
            for (int i = 0; i < m_children.Length; i++)
            {
                if (m_children[i].HasVisibleDescendant(false))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Hides this node, then each ancestor in turn, while none has a visible descendant. It stops
    /// at the first ancestor that still has one, or at any m_neverHide node. E.g. once a choice's
    /// last reply is hidden, the choice hides and then its parent is checked.
    /// </summary>
    public void HideIfExhausted()
    {
        if (m_neverHide)
        {
            return;
        }

        if (HasVisibleDescendant(true))
        {
            return;
        }

        m_visible = false;

        if (m_parent == null)
        {
            return;
        }

        m_parent.HideIfExhausted();
    }

    public bool CanShow(int idToShow)
    {
        if (idToShow == 0)
        {
            return false;
        }

        // False when any non-removed node in the subtree lists the id in m_idsToShow. Removed
        // nodes' own lists are ignored, but their children are still checked.
        if (!m_said && IsExcluded(idToShow))
        {
            return false;
        }

        if (m_children != null)
        {
            for (int i = 0; i < m_children.Length; i++)
            {
                if (!m_children[i].CanShow(idToShow))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Pending only when m_onSuccess names, via scenario.FindBox, a PUZZLE box whose m_done is still false.
    /// CinematicPlayer.CompleteBox is one place that sets m_done.
    /// </summary>
    public bool IsPuzzlePending()
    {
        if (m_onSuccess == 0)
        {
            return false;
        }

        Box box = G.gameReference.scenario.FindBox(m_onSuccess);
        if (box == null || box.m_type != Box.TYPE.PUZZLE)
        {
            return false;
        }

        return !box.m_done;
    }
}

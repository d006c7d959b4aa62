/*
 * Only holds four public progress values; Start does nothing.
 */
using UnityEngine;

public class WebForm : MonoBehaviour
{
    public float m_progress, m_progressGame, m_progressGraphics, m_progressSounds;

    // Use this for initialization
    void Start()
    {

    }
}

/*
 * On Awake, passes screen size and fullscreen flag to G.pao_initScreen, then calls G.__69.
 */
using UnityEngine;

public class InitBehavior : MonoBehaviour
{
    void Awake()
    {
        G.pao_initScreen(Screen.width, Screen.height, Screen.fullScreen);
        G.__69();
    }
}

/*
 * On Awake, passes screen size and fullscreen flag to G.InitScreen, then calls G.StartGame.
 */
using UnityEngine;

public class InitBehavior : MonoBehaviour
{
    void Awake()
    {
        G.InitScreen(Screen.width, Screen.height, Screen.fullScreen);
        G.StartGame();
    }
}

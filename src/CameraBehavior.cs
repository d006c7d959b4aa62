/*
 * Unity camera hooks that drive the game. Update calls G.gameReference.Update only once
 * G.m_isGameLoaded is set and G.loadingFileStatus is not busy. After each render, OnPostRender
 * either paints a loading screen or calls Draw. If G.m_spriteForMissingObbError is
 * set, it then covers everything with that sprite. Pausing is forwarded to SetPause.
 */
using UnityEngine;

public class CameraBehavior : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (G.m_isGameLoaded)
        {
            G.loadingFileStatus.Update();
            if (!G.loadingFileStatus.IsBusy())
            {
                G.gameReference.Update();
            }
        }
    }

    void OnPreRender()
    {
    }

    void OnPostRender()
    {
        if (G.m_isGameLoaded)
        {
            // Busy with m_busyTime at 2 or less still takes the else branch, so Draw runs
            // instead of the loading screen.
            if (G.loadingFileStatus.IsBusy() && G.loadingFileStatus.m_busyTime > 2)
            {
                // Truncates, e.g. m_progress 0.456 gives "45%".
                string loadingProgress = ((int)(G.loadingFileStatus.m_progress * 100)).ToString() + "%";
                Rectangle rc = new Rectangle(G.gameReference.screenArea.width / 2 - 128, G.gameReference.screenArea.height / 2 - 128, 256, 256);

                GL.Clear(true, true, Color.black);

                G.graphicDevice.DrawSprite(G.loadingSprite.spriteMaterial, rc, 1);

                G.m_fontType.DrawText(loadingProgress,
                    G.gameReference.screenArea.width / 2 - G.m_fontType.GetTextSize(loadingProgress).x / 2,
                    rc.Bottom(),
                    Color.white,
                    1);
            }
            else
            {
                G.gameReference.Draw();
            }
        }

        if ((G.graphicDevice != null) && (G.m_spriteForMissingObbError != null))
        {
            Rectangle rc = G.screenView;
            int size = rc.height;
            // A square as tall as the view and centred: on 1920×1080 it is (420, 0, 1080, 1080).
            rc = new Rectangle(rc.width / 2 - size / 2, rc.height / 2 - size / 2, size, size);

            GL.Clear(true, true, Color.black);

            G.graphicDevice.SetScreenTransform(rc);
            G.graphicDevice.DrawMaterial(G.m_spriteForMissingObbError.spriteMaterial, 1);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (G.gameReference != null)
        {
            G.gameReference.SetPause(pause);
        }
    }
}

/*
 * Unity camera hooks that drive the game. Update calls G.paoGameReference.__28 only once
 * G.m_isGameLoaded is set and G.pao_loadingFileStatus is not busy. After each render, OnPostRender
 * either paints a loading screen or calls paoOpenFile74. If G.m_pao_spriteForMissingObbError is
 * set, it then covers everything with that sprite. Pausing is forwarded to paoOpenFile75.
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
            G.pao_loadingFileStatus.__28();
            if (!G.pao_loadingFileStatus.IsBusy())
            {
                G.paoGameReference.__28();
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
            // Busy with _24 at 2 or less still takes the else branch, so paoOpenFile74 runs
            // instead of the loading screen.
            if (G.pao_loadingFileStatus.IsBusy() && G.pao_loadingFileStatus._24 > 2)
            {
                // Truncates, e.g. m_progress 0.456 gives "45%".
                string loadingProgress = ((int)(G.pao_loadingFileStatus.m_progress * 100)).ToString() + "%";
                Rectangle rc = new Rectangle(G.paoGameReference.paoScreenArea.width / 2 - 128, G.paoGameReference.paoScreenArea.height / 2 - 128, 256, 256);

                GL.Clear(true, true, Color.black);

                G.paoGraphicDevice.DrawSprite(G.paoLoadingLabel.paoSpriteMaterial, rc, 1);

                G.m_paoFontType.paoFormatText(loadingProgress,
                    G.paoGameReference.paoScreenArea.width / 2 - G.m_paoFontType.GetTextSize(loadingProgress).x / 2,
                    rc.Bottom(),
                    Color.white,
                    1);
            }
            else
            {
                G.paoGameReference.paoOpenFile74();
            }
        }

        if ((G.paoGraphicDevice != null) && (G.m_pao_spriteForMissingObbError != null))
        {
            Rectangle rc = G.pao_screenView;
            int size = rc.height;
            // A square as tall as the view and centred: on 1920×1080 it is (420, 0, 1080, 1080).
            rc = new Rectangle(rc.width / 2 - size / 2, rc.height / 2 - size / 2, size, size);

            GL.Clear(true, true, Color.black);

            G.paoGraphicDevice.paoOpenFile86(rc);
            G.paoGraphicDevice.pao_assignMaterial(G.m_pao_spriteForMissingObbError.paoSpriteMaterial, 1);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (G.paoGameReference != null)
        {
            G.paoGameReference.paoOpenFile75(pause);
        }
    }
}

using UnityEngine;

public class SceneLabel
{
    public Scene paoScene;
    public string name;
    public int x;
    public int y;
    public int width;
    public int height;
    public Term paoCaption;
    public bool showTitle;
    public bool forward;
    public Rectangle rectangle;

    public SceneLabel()
    {
    }

    public void paoSubCaption()
    {
        paoCaption.m_sub = 0;
    }

    public void paoCreate()
    {
        rectangle.x = x;
        rectangle.y = y;
        rectangle.width = width;
        rectangle.height = height;
        paoScene.DocToView(ref rectangle);
    }

    public void paoShow()
    {
        if (!showTitle)
        {
            return;
        }
        G.gameReference.GetFont().paoFormatText(paoCaption.paoText(), rectangle.x, rectangle.y, Color.white, 1f);
    }

    public int paoCentreX()
    {
        return x + width / 2;
    }
}

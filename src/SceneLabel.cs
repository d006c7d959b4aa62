/*
 * Keeps a caption's box in document coordinates, turns it into view coordinates on Update, and
 * draws the caption at that spot when showTitle is set.
 */
using UnityEngine;

public class SceneLabel
{
    public Scene scene;
    public string name;
    public int x;
    public int y;
    public int width;
    public int height;
    public Term caption;
    public bool showTitle;
    public bool forward;
    public Rectangle rectangle;

    public SceneLabel()
    {
    }

    public void Reset()
    {
        caption.m_sub = 0;
    }

    public void Update()
    {
        // Draw reads only this converted rectangle, so Update must run first after any move or
        // resize.
        rectangle.x = x;
        rectangle.y = y;
        rectangle.width = width;
        rectangle.height = height;
        scene.DocToView(ref rectangle);
    }

    public void Draw()
    {
        if (!showTitle)
        {
            return;
        }
        G.gameReference.GetFont().DrawText(caption.GetText(), rectangle.x, rectangle.y, Color.white, 1f);
    }

    public int CentreX()
    {
        // Integer division rounds down, so x 10 and width 5 give 12.
        return x + width / 2;
    }
}

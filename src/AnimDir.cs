/// <summary>
/// Holds the frames of one direction, where m_id is one of the constants LEFT through BR. GetFrameCount
/// gives the frame count, which Anim uses to decide whether the direction is available. GetName
/// returns the constant's name, or an empty string for any id outside 0 to 7.
/// </summary>
public class AnimDir
{
    public const int COUNT = 8;

    public const int LEFT = 0;

    public const int RIGHT = 1;

    public const int FRONT = 2;

    public const int BACK = 3;

    public const int FL = 4;

    public const int FR = 5;

    public const int BL = 6;

    public const int BR = 7;

    public int m_id;

    public Frame[] m_frames;

    public int GetFrameCount()
    {
        return this.m_frames.Length;
    }

    public string GetName()
    {
        switch (this.m_id)
        {
            case LEFT:
                return "LEFT";
            case RIGHT:
                return "RIGHT";
            case FRONT:
                return "FRONT";
            case BACK:
                return "BACK";
            case FL:
                return "FL";
            case FR:
                return "FR";
            case BL:
                return "BL";
            case BR:
                return "BR";
            default:
                return string.Empty;
        }
    }
}

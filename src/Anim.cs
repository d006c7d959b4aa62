/*
 * Holds one named animation whose direction slots live in directions, indexed by the AnimDir constants;
 * a slot counts as available only if it has frames. GetTurnDirectionsReverse and GetTurnDirections collect the available
 * directions met while stepping from a source position to a target position, downward or upward,
 * wrapping between 0 and 7. Positions come from G.DirToPosition, and G.PositionToDir turns each position back into a
 * slot index.
 */
using System.Collections.Generic;


public class Anim
{
    public string name;

    public int fps;

    public int triggerFrame;

    public int loopCount;

    public int innerLoopStart;

    public int innerLoopEnd;

    public int innerLoopCount;

    public PROFILE profile;

    public int frameCount;

    public AnimDir[] directions;

    public AnimDir defaultDirection;

    public List<Sprite> sprites;

    /// <summary>
    /// An index of -1 gives false; any other index must lie within directions.
    /// </summary>
    public bool HasDirection(int index)
    {
        if (index == -1)
        {
            return false;
        }
        return directions[index].GetFrameCount() > 0;
    }

    public int CountDirections()
    {
        int result = 0;
        for (int i = 0; i < this.directions.Length; i++)
        {
            if (this.HasDirection(i))
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Walks positions downward from source to target, both included. Example: source 2, target 5
    /// gives 2, 1, 0, then wraps to 7, 6, 5; source 5, target 2 gives 5, 4, 3, 2.
    /// </summary>
    public List<AnimDir> GetTurnDirectionsReverse(int idSrc, int idTrg)
    {
        List<AnimDir> list = new List<AnimDir>();
        int num = G.DirToPosition(idSrc);
        int num2 = G.DirToPosition(idTrg);
        int low = (num2 <= num) ? num2 : 0;
        for (int i = num; i >= low; i--)
        {
            int num3 = G.PositionToDir(i);
            if (this.HasDirection(num3))
            {
                list.Add(this.directions[num3]);
            }
        }
        if (num2 > num)
        {
            for (int i = 7; i >= num2; i--)
            {
                int num3 = G.PositionToDir(i);
                if (this.HasDirection(num3))
                {
                    list.Add(this.directions[num3]);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Upward mirror of GetTurnDirectionsReverse: source 5, target 2 gives 5, 6, 7, then wraps to 0, 1, 2.
    /// </summary>
    public List<AnimDir> GetTurnDirections(int idSrc, int idTrg)
    {
        List<AnimDir> list = new List<AnimDir>();
        int num = G.DirToPosition(idSrc);
        int num2 = G.DirToPosition(idTrg);
        int high = (num2 >= num) ? num2 : 7;
        for (int i = num; i <= high; i++)
        {
            int num3 = G.PositionToDir(i);
            if (this.HasDirection(num3))
            {
                list.Add(this.directions[num3]);
            }
        }
        if (num2 < num)
        {
            for (int i = 0; i <= num2; i++)
            {
                int num3 = G.PositionToDir(i);
                if (this.HasDirection(num3))
                {
                    list.Add(this.directions[num3]);
                }
            }
        }
        return list;
    }
}

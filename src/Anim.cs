/*
 * Holds one named animation whose direction slots live in _378, indexed by the AnimDir constants;
 * a slot counts as available only if it has frames. __210 and __211 collect the available
 * directions met while stepping from a source position to a target position, downward or upward,
 * wrapping between 0 and 7. Positions come from G.DirToPosition, and G.PositionToDir turns each position back into a
 * slot index.
 */
using System.Collections.Generic;


public class Anim
{
    public string name;

    public int _18;

    public int _372;

    public int _373;

    public int _374;

    public int _375;

    public int _376;

    public PROFILE _377;

    public int pao_length;

    public AnimDir[] _378;

    public AnimDir _379;

    public List<Sprite> _365;

    /// <summary>
    /// An index of -1 gives false; any other index must lie within _378.
    /// </summary>
    public bool __208(int index)
    {
        if (index == -1)
        {
            return false;
        }
        return _378[index].__212() > 0;
    }

    public int __209()
    {
        int result = 0;
        for (int i = 0; i < this._378.Length; i++)
        {
            if (this.__208(i))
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
    public List<AnimDir> __210(int idSrc, int idTrg)
    {
        List<AnimDir> list = new List<AnimDir>();
        int num = G.DirToPosition(idSrc);
        int num2 = G.DirToPosition(idTrg);
        int low = (num2 <= num) ? num2 : 0;
        for (int i = num; i >= low; i--)
        {
            int num3 = G.PositionToDir(i);
            if (this.__208(num3))
            {
                list.Add(this._378[num3]);
            }
        }
        if (num2 > num)
        {
            for (int i = 7; i >= num2; i--)
            {
                int num3 = G.PositionToDir(i);
                if (this.__208(num3))
                {
                    list.Add(this._378[num3]);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Upward mirror of __210: source 5, target 2 gives 5, 6, 7, then wraps to 0, 1, 2.
    /// </summary>
    public List<AnimDir> __211(int idSrc, int idTrg)
    {
        List<AnimDir> list = new List<AnimDir>();
        int num = G.DirToPosition(idSrc);
        int num2 = G.DirToPosition(idTrg);
        int high = (num2 >= num) ? num2 : 7;
        for (int i = num; i <= high; i++)
        {
            int num3 = G.PositionToDir(i);
            if (this.__208(num3))
            {
                list.Add(this._378[num3]);
            }
        }
        if (num2 < num)
        {
            for (int i = 0; i <= num2; i++)
            {
                int num3 = G.PositionToDir(i);
                if (this.__208(num3))
                {
                    list.Add(this._378[num3]);
                }
            }
        }
        return list;
    }
}

/*
 * A* search node on the block grid: GN is the previous cost plus one step, HN the Manhattan
 * distance to Target, FN their sum, and Key = X * 10000 + Y (e.g. (3,7) gives 30007) identifies
 * the cell for ParentKey links.
 */
using System;

public class AStarBlock
{
    private int _Key;
    private RBlockPos _Pos;
    public int ParentKey;
    public int GN; 
    public int HN; 
    public AStarBlock(RBlockPos iPos, RBlockPos Target, int PreGN)
    {
        Pos = iPos;
        GN = PreGN + 1;
        HN = Math.Abs(Target.X - Pos.X) + Math.Abs(Target.Y - Pos.Y); 
    }
    public int Key
    {
        get { return _Key; }
    }
    public int FN
    {
        get { return GN + HN; }
    }
    public RBlockPos Pos
    {
        get { return _Pos; }
        set
        {
            _Pos = value;
            _Key = _Pos.X * 10000 + (Pos.Y); 
        }
    }
}

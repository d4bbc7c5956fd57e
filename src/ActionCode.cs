/// <summary>
/// One frame of a unit's action (ActionData.ActionFrame): the image shown and for how many render
/// frames it stays. An ImageID of 0 ends the action.
/// </summary>
public struct ActionCode
{
    public byte ImageID;
    public int FrameTime;
}

/*
 * Declares only enums. DisableCondition shares its signed values with Direction, so
 * DisableAfterReverse and Reverse are both -1 and DisableAfterForward and Forward are both 1.
 */
namespace AnimationOrTween
{
    public enum Direction : int
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition : int
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition : int
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

    /// <summary>
    /// Members are numbered 0 through 13 without gaps.
    /// </summary>
    public enum Trigger : int
    {
        OnClick = 0,
        OnHover = 1,
        OnPress = 2,
        OnHoverTrue = 3,
        OnHoverFalse = 4,
        OnPressTrue = 5,
        OnPressFalse = 6,
        OnActivate = 7,
        OnActivateTrue = 8,
        OnActivateFalse = 9,
        OnDoubleClick = 10,
        OnSelect = 11,
        OnSelectTrue = 12,
        OnSelectFalse = 13,
    }
}

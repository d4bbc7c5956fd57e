// Stands in for NGUI: holds a value of one of NGUI's AnimationOrTween enums (Direction,
// EnableCondition, DisableCondition). Those enums live in the game's own src/AnimationOrTween,
// which this assembly can't reference, so the fields that take them hold this instead: any enum
// converts to it, and it compares equal to an enum of the same number.
using System;

public struct AnimationOrTweenValue
{
    public readonly int value;

    public AnimationOrTweenValue(int value)
    {
        this.value = value;
    }

    public static implicit operator AnimationOrTweenValue(Enum e)
    {
        return new AnimationOrTweenValue(Convert.ToInt32(e));
    }

    public static bool operator ==(AnimationOrTweenValue a, AnimationOrTweenValue b)
    {
        return a.value == b.value;
    }

    public static bool operator !=(AnimationOrTweenValue a, AnimationOrTweenValue b)
    {
        return a.value != b.value;
    }

    public override bool Equals(object obj)
    {
        return obj is AnimationOrTweenValue && ((AnimationOrTweenValue)obj).value == value;
    }

    public override int GetHashCode()
    {
        return value;
    }
}

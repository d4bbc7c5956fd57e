/// <summary>
/// A training slot's queue entry, kept only in the obsolete _slotData fields of UI_Troop's slot
/// views. NULL is the empty entry they start with, in place of a null reference.
/// </summary>
public class FactoryQueue
{
    public static readonly FactoryQueue NULL = new FactoryQueue();
}

using System;

/// <summary>
/// Names, on a screen's field, the child GameObject and the component on it that the field is
/// linked to. The screens link these fields by hand in StartComponentLinks, by the same names.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class GameObjectAssignAttribute : Attribute
{
    public string ChildName;
    public Type ComponentType;

    public GameObjectAssignAttribute(string childName, Type componentType)
    {
        ChildName = childName;
        ComponentType = componentType;
    }
}

using System;

/// <summary>
/// Marks a view class with where its prefab comes from.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PrefabPathAttribute : Attribute
{
    public PathType Path;

    public PrefabPathAttribute(PathType path)
    {
        Path = path;
    }
}

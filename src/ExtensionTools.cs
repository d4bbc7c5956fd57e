/*
 * Collects the GameObjects of a transform's direct children into a new array in child index order;
 * grandchildren are excluded.
 */
using UnityEngine;

public static class ExtensionTools
{
    public static GameObject[] GetAllChild(this Transform root)
    {
        int childCount = root.childCount;
        GameObject[] array = new GameObject[childCount];
        for (int i = 0; i < childCount; i++)
        {
            array[i] = root.GetChild(i).gameObject;
        }
        return array;
    }
}

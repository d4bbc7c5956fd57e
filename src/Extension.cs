using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers on engine objects, ids and server times, called as Extension.X(...) or as
/// extension methods.
/// </summary>
public static class Extension
{
    /// <summary>
    /// Adds a T to the component's GameObject.
    /// </summary>
    public static T AddComponent<T>(this Component component) where T : Component
    {
        return component.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// The first object called name anywhere under root (root itself excluded), searched depth
    /// first, inactive objects included; null when there is none.
    /// </summary>
    public static Transform FindChild(this GameObject root, string name)
    {
        Transform[] children = root.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i] != root.transform && children[i].name == name)
            {
                return children[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The objects under root (root included) that carry a ParticleSystem.
    /// </summary>
    public static GameObject[] GetParticalSystemChildren(GameObject root)
    {
        ParticleSystem[] systems = root.GetComponentsInChildren<ParticleSystem>(true);
        GameObject[] children = new GameObject[systems.Length];
        for (int i = 0; i < systems.Length; i++)
        {
            children[i] = systems[i].gameObject;
        }
        return children;
    }

    public static void LocalPostion(this GameObject go, Vector3 position)
    {
        go.transform.localPosition = position;
    }

    public static void LocalPostion(this Component component, Vector3 position)
    {
        component.transform.localPosition = position;
    }

    public static void LocalScale(this Component component, Vector3 scale)
    {
        component.transform.localScale = scale;
    }

    /// <summary>
    /// Puts child under parent at the parent's origin, unrotated and unscaled, as NGUI adds a
    /// child.
    /// </summary>
    public static void AddChild(this Transform parent, Transform child)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    /// <summary>
    /// The object's world position.
    /// </summary>
    public static Vector3 Position(GameObject go)
    {
        return go.transform.position;
    }

    /// <summary>
    /// Sets the active state of the component's GameObject and of every object under it.
    /// </summary>
    public static void SetActiveRecursively(this Component component, bool state)
    {
        Transform[] children = component.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// A server time (Delphi TDateTime: days since 1899-12-30, the fraction the time of day) as a
    /// DateTime. The OLE Automation date has the same origin and form.
    /// </summary>
    public static DateTime ToDateTime(this double time)
    {
        return DateTime.FromOADate(time);
    }

    /// <summary>
    /// A number given as text (ids, costs) as an int; 0 when the text is no number.
    /// </summary>
    public static int ToInt(this string text)
    {
        int value;
        if (int.TryParse(text, out value))
        {
            return value;
        }
        return 0;
    }

    /// <summary>
    /// The text as UTF-8 bytes (a request body).
    /// </summary>
    public static byte[] ToByteArray(this string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    /// <summary>
    /// A social id given as text (Facebook, Kakao, Twitter) as a number; 0 when the text is no
    /// number.
    /// </summary>
    public static long ToLong(this string id)
    {
        long value;
        if (long.TryParse(id, out value))
        {
            return value;
        }
        return 0;
    }

    /// <summary>
    /// The MD5 of the text's UTF-8 bytes as hex (the order hashes of the cash flows).
    /// </summary>
    public static string ToMD5(this string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            StringBuilder builder = new StringBuilder(32);
            for (int i = 0; i < hash.Length; i++)
            {
                builder.Append(hash[i].ToString("X2"));
            }
            return builder.ToString();
        }
    }

    /// <summary>
    /// The size in bytes of a value of the type, as marshalled (a field's share of a packet).
    /// </summary>
    public static int SizeOf(this Type type)
    {
        return Marshal.SizeOf(type);
    }

    /// <summary>
    /// Multiplies two vectors component by component.
    /// </summary>
    public static Vector3 MultipliedBy(this Vector3 a, Vector3 b)
    {
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
}

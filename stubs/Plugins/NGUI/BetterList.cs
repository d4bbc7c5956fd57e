// Stands in for NGUI's BetterList: a list with a public size.
using System.Collections.Generic;

public class BetterList<T>
{
    readonly List<T> mList = new List<T>();

    public int size { get { return mList.Count; } }

    public void Add(T item) { mList.Add(item); }

    public bool Contains(T item) { return mList.Contains(item); }

    public bool Remove(T item) { return mList.Remove(item); }

    public void Release() { mList.Clear(); }
}

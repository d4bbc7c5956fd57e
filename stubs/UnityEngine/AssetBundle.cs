// Stands in for Unity's engine (UnityEngine): AssetBundle. A bundle here is the bytes themselves: its main asset is
// the view they hold (a prefab text), or a TextAsset of the bytes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        readonly byte[] m_Bytes;
        List<Object> m_Views;
        TextAsset m_Text;

        AssetBundle(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest(binary == null ? null : new AssetBundle(binary));
        }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return binary == null ? null : new AssetBundle(binary); }

        List<Object> Views
        {
            get
            {
                if (m_Views == null) m_Views = ViewLoader.IsView(m_Bytes) ? ViewLoader.Parse(m_Bytes) : new List<Object>();
                return m_Views;
            }
        }
        public Object mainAsset
        {
            get
            {
                if (Views.Count > 0) return Views[0];
                // A bundle with no view gives a nameless TextAsset of its raw bytes here. In
                // Unity, mainAsset is the asset chosen as main when the bundle was built.
                if (m_Text == null) m_Text = new TextAsset("", m_Bytes);
                return m_Text;
            }
        }
        public bool Contains(string name) { return Load(name) != null; }
        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            foreach (Object o in LoadAll(type)) if (o.name == name) return o;
            return null;
        }
        public Object[] LoadAll() { return LoadAll(typeof(Object)); }
        public Object[] LoadAll(Type type)
        {
            List<Object> r = new List<Object>();
            if (Views.Count == 0) { if (type.IsInstanceOfType(mainAsset)) r.Add(mainAsset); return r.ToArray(); }
            foreach (Object o in Views)
            {
                if (type.IsInstanceOfType(o)) r.Add(o);
                else if (o is GameObject && typeof(Component).IsAssignableFrom(type))
                    foreach (Component c in ((GameObject)o).GetComponentsInChildren(type, true)) r.Add(c);
            }
            return r.ToArray();
        }
        // Unload(true) also destroys what was loaded from it; Unload(false) keeps it usable.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && m_Views != null)
                foreach (Object o in m_Views) if (o) o.DestroyNow();
            m_Destroyed = true;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle m_Bundle;
        internal AssetBundleCreateRequest(AssetBundle bundle) { m_Bundle = bundle; }
        public AssetBundle assetBundle { get { return m_Bundle; } }
        /// <summary>
        /// The request is done as soon as CreateFromMemory returns. Unity's request loads over
        /// later frames, and isDone starts false.
        /// </summary>
        public override bool isDone { get { return true; } }
    }
}

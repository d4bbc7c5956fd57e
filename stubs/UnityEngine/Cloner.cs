// Stands in for Unity's engine (UnityEngine): what Object.Instantiate does, a deep copy of the object tree and of the
// components' serialized fields, with references into the copied tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                // An asset (TextAsset, Material ...): a copy of its fields.
                Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyAll(original, copy, original.GetType());
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(srcGo.m_Transform, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
                if (!(p.Key is Transform)) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);

            Transform rt = root.m_Transform;
            rt.localPosition = position ?? srcGo.m_Transform.position;
            rt.localRotation = rotation ?? srcGo.m_Transform.rotation;
            rt.localScale = srcGo.m_Transform.localScale;
            root.name = srcGo.name + "(Clone)";

            // The copy joins the scene: Awake and OnEnable as it is active.
            List<GameObject> tree = new List<GameObject>();
            Transform.CollectTree(rt, tree);
            foreach (GameObject go in tree) { go.m_IsPrefab = false; GameObject.s_All.Add(go); }
            foreach (GameObject go in tree)
                if (!go.m_Destroyed && go.activeInHierarchy) go.RefreshBehaviours();

            return original is GameObject ? (Object)root : (Object)map[original];
        }

        static GameObject CopyTree(Transform src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject s = src.m_GameObject;
            GameObject d = new GameObject(s.name, true);
            d.SetActiveSelfQuiet(s.activeSelf);
            d.layer = s.layer;
            d.tag = s.tag;
            map[s] = d;
            map[src] = d.m_Transform;
            d.m_Transform.localPosition = src.localPosition;
            d.m_Transform.localRotation = src.localRotation;
            d.m_Transform.localScale = src.localScale;
            foreach (Component c in s.m_Components)
            {
                if (c.m_Destroyed || c is Transform) continue;
                Component copy = d.CreateComponent(c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cd = CopyTree(child, map, pairs);
                cd.m_Transform.m_Parent = d.m_Transform;
                d.m_Transform.m_Children.Add(cd.m_Transform);
            }
            return d;
        }

        // Copies the fields Unity serializes: the engine's own (not [NonSerialized]); in game and plug-in code
        // public or [SerializeField] fields, and the fields behind auto-properties.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    // Backing fields of auto-properties are copied here even without a
                    // SerializeField on them. Unity's serializer skips them, so in Unity such a
                    // field in the copy keeps its initial value.
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && !f.Name.EndsWith(">k__BackingField")) continue;
                    object v = CopyValue(f.GetValue(src), map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static void CopyAll(object src, object dst, Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, f.GetValue(src));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null) { object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate) return Skip;
            if (depth > 7) return Skip;
            if (t.IsArray)
            {
                Array a = (Array)v;
                // A multi-dimensional array is copied by Array.Clone here, sharing its elements
                // with the original. Unity does not serialize such arrays, so in Unity the copy's
                // field keeps its initial value.
                if (a.Rank != 1) return a.Clone();
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, depth + 1);
                    if (e != Skip) r.SetValue(e, i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object c = CopyValue(e, map, depth + 1);
                    r.Add(c == Skip ? null : c);
                }
                return r;
            }
            // Any value from the engine's assembly is returned as it is. A class such as
            // AnimationCurve or Keyframe arrays' owner is therefore shared between original and
            // copy here, while Unity serializes an AnimationCurve field and gives the copy its own
            // curve.
            if (t.Assembly == typeof(Object).Assembly) return v;
            if (t.Assembly == typeof(object).Assembly) return t.IsValueType ? v : Skip;
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return t.IsValueType ? v : Skip;
            object copy = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : CreateInstance(t);
            if (copy == null) return Skip;
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }

        static object CreateInstance(Type t)
        {
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c == null ? RuntimeHelpers.GetUninitializedObject(t) : c.Invoke(null);
        }
    }
}

// Stands in for Unity's engine (UnityEngine): MonoBehaviour, its messages found by reflection, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's MonoBehaviour also has Invoke, InvokeRepeating, CancelInvoke and IsInvoking; this
    /// stub has none of them, so code that calls them will not compile against it.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Live;      // OnEnable sent, OnDisable not yet
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_Destroying;


        // Sends Awake, OnEnable or OnDisable as the object's state asks (as Unity does on activation, enabling, destroying).
        internal void RefreshState()
        {
            GameObject go = m_GameObject;
            if (go == null || m_Destroyed) return;
            bool active = go.activeInHierarchy && !go.m_Destroying && !m_Destroying;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Call(this, "Awake");
                if (m_Destroyed) return;
                active = go.activeInHierarchy && !go.m_Destroying && !m_Destroying;
            }
            bool live = active && enabled;
            if (live == m_Live) return;
            m_Live = live;
            if (live)
            {
                Messages.Call(this, "OnEnable");
                if (!m_Started) PlayerLoop.s_PendingStart.Add(this);
            }
            else
            {
                Messages.Call(this, "OnDisable");
                if (!active) StopAllCoroutines();
            }
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            return StartCoroutine(routine, methodName);
        }
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            PlayerLoop.s_Coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines.ToArray())
                if (c.m_Owner == this && c.m_MethodName == methodName) c.Stop();
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines.ToArray())
                if (c.m_Owner == this && c.m_Root == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.s_Coroutines.ToArray())
                if (c.m_Owner == this) c.Stop();
        }


    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This stub always reports the operation as finished, so a coroutine that yields an
        /// AsyncOperation resumes on the next frame. In Unity, isDone stays false until the loading
        /// or other work is really complete.
        /// </summary>
        public virtual bool isDone { get { return true; } }
        /// <summary>
        /// Progress in this stub is only ever 0 or 1, and with the isDone above it is always 1.
        /// Unity reports fractional progress while the operation runs.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Update, Seconds, Fixed, EndOfFrame, Coroutine, WWW, Async }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_Frame;         // frame (or fixed step) it yielded in
        internal float m_Until;
        internal object m_On;
        bool m_Running;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner; m_Root = root; m_MethodName = methodName;
            m_Stack.Push(root);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Stack.Clear();
            PlayerLoop.s_Coroutines.Remove(this);
        }

        // Whether it may resume in the given phase of the loop now.
        internal bool Ready(Wait phase)
        {
            if (m_Done || m_Running) return false;
            switch (m_Wait)
            {
                case Wait.Fixed: return phase == Wait.Fixed && PlayerLoop.s_FixedSteps > m_Frame;
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame && (PlayerLoop.s_InEndOfFrame && Time.frameCount >= m_Frame);
                default:
                    if (phase != Wait.Update || Time.frameCount <= m_Frame) return false;
                    switch (m_Wait)
                    {
                        case Wait.Seconds: return Time.time >= m_Until;
                        case Wait.Coroutine: return ((Coroutine)m_On).m_Done;
                        case Wait.WWW: return ((WWW)m_On).isDone;
                        case Wait.Async: return ((AsyncOperation)m_On).isDone;
                        default: return true;
                    }
            }
        }

        // Runs the routine to its next yield, entering yielded IEnumerators as nested routines.
        internal void Step()
        {
            bool finished = false;
            m_Running = true;
            try
            {
                while (!m_Done)
                {
                    IEnumerator top = m_Stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); Stop(); return; }
                    if (m_Done) return;
                    if (m_Owner.m_Destroyed) { Stop(); return; }
                    if (!moved)
                    {
                        m_Stack.Pop();
                        if (m_Stack.Count == 0) { Stop(); finished = true; break; }
                        continue;
                    }
                    object y = top.Current;
                    if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
                    m_On = y;
                    m_Frame = Time.frameCount;
                    if (y is WaitForSeconds) { m_Wait = Wait.Seconds; m_Until = Time.time + ((WaitForSeconds)y).m_Seconds; }
                    else if (y is WaitForFixedUpdate) { m_Wait = Wait.Fixed; m_Frame = PlayerLoop.s_FixedSteps; }
                    else if (y is WaitForEndOfFrame) { m_Wait = Wait.EndOfFrame; if (PlayerLoop.s_InEndOfFrame) m_Frame = Time.frameCount + 1; }
                    else if (y is Coroutine) { m_Wait = Wait.Coroutine; if (((Coroutine)y).m_Done) m_Wait = Wait.Update; }
                    else if (y is WWW) m_Wait = Wait.WWW;
                    else if (y is AsyncOperation) m_Wait = Wait.Async;
                    else m_Wait = Wait.Update;
                    return;
                }
            }
            finally { m_Running = false; }
            // As in Unity, a routine that waits on this one goes on at once, in the same frame.
            if (finished)
                foreach (Coroutine c in PlayerLoop.s_Coroutines.ToArray())
                    if (c.m_Wait == Wait.Coroutine && c.m_On == this && !c.m_Done && !c.m_Running) c.Step();
        }
    }

    // Finds and calls Unity's messages (Awake, Update, OnClick ...) by name, private ones and those of base classes too.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int maxParams)
        {
            (Type, string, int) key = (type, name, maxParams);
            MethodInfo found;
            lock (s_Cache)
                if (s_Cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > maxParams) continue;
                    if (best == null || n > best.GetParameters().Length) best = m;
                }
                if (best != null) { found = best; break; }
            }
            lock (s_Cache) s_Cache[key] = found;
            return found;
        }

        // Calls a message without arguments; a message returning IEnumerator runs as a coroutine (Start does).
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m == null) return;
            Invoke(mb, m, null);
        }

        internal static bool Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            object r;
            try { r = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            catch (ArgumentException e) { Debug.LogException(e); return true; }
            if (r is IEnumerator && !mb.m_Destroyed) mb.StartCoroutine((IEnumerator)r);
            return true;
        }

        // SendMessage to every MonoBehaviour of an active object.
        internal static bool Send(GameObject go, string name, object arg)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = Find(mb.GetType(), name, 1);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) continue;
                if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) continue;
                any = true;
                Invoke(mb, m, arg);
            }
            return any;
        }
    }
}

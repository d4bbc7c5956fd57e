// Stands in for Unity's engine (UnityEngine): GameObject, a node of the scene tree holding components.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        // Live (scene) objects in creation order; templates (prefabs) are kept out.
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_IsPrefab;
        bool m_ActiveSelf = true;
        /// <summary>
        /// This plain field takes any int. Unity's layer property rejects a value outside 0 to 31
        /// with an error.
        /// </summary>
        public int layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            m_IsPrefab = prefab;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!prefab) s_All.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any string is stored as the tag here. Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        internal void SetActiveSelfQuiet(bool value) { m_ActiveSelf = value; }
        // Active with all its parents, ignoring whether it is a template.
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        public bool activeInHierarchy { get { return !m_Destroyed && !m_IsPrefab && ActiveChain; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            Transform.ChangeTree(m_Transform, () => m_ActiveSelf = value);
        }
        public void SetActiveRecursively(bool state)
        {
            Transform.ChangeTree(m_Transform, () => SetSelfRecursively(m_Transform, state));
        }
        static void SetSelfRecursively(Transform t, bool state)
        {
            t.m_GameObject.m_ActiveSelf = state;
            foreach (Transform c in t.m_Children) SetSelfRecursively(c, state);
        }

        // Awake/OnEnable/OnDisable for this object's behaviours after its activation changed.
        internal void RefreshBehaviours()
        {
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) mb.RefreshState();
            }
        }

        // ---- components ----
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component comp = CreateComponent(componentType);
            if (comp is MonoBehaviour && !m_Destroyed) ((MonoBehaviour)comp).RefreshState();
            return comp;
        }
        // Makes the component with its gameObject already set, then runs its constructor (field initializers).
        internal Component CreateComponent(Type componentType)
        {
            Component comp = (Component)RuntimeHelpers.GetUninitializedObject(componentType);
            comp.m_GameObject = this;
            ConstructorInfo ctor = componentType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) ctor.Invoke(comp, null);
            comp.m_GameObject = this;
            m_Components.Add(comp);
            if (comp is MonoBehaviour) PlayerLoop.s_Behaviours.Add((MonoBehaviour)comp);
            return comp;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(ViewLoader.FindComponentType(className)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            Collect(m_Transform, type, includeInactive, r);
            return r.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> r)
        {
            GameObject go = t.m_GameObject;
            if (go.m_Destroyed || (!includeInactive && !go.ActiveChain)) return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            foreach (Transform child in t.m_Children.ToArray()) Collect(child, type, includeInactive, r);
        }
        public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        internal static T[] Cast<T>(Component[] src)
        {
            T[] r = new T[src.Length];
            for (int i = 0; i < src.Length; i++) r[i] = (T)(object)src[i];
            return r;
        }

        // Legacy shortcuts of Unity 4.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = Broadcast(m_Transform, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(Transform t, string methodName, object parameter)
        {
            bool any = Messages.Send(t.m_GameObject, methodName, parameter);
            foreach (Transform c in t.m_Children.ToArray()) any |= Broadcast(c, methodName, parameter);
            return any;
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in s_All.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.m_GameObject.name == parts[i]) { t = t.m_Parent; i--; }
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            Transform parent = m_Transform.m_Parent;
            // OnDisable for what was live, then OnDestroy for what woke up.
            List<GameObject> tree = new List<GameObject>();
            Transform.CollectTree(m_Transform, tree);
            foreach (GameObject go in tree) go.m_Destroying = true;
            foreach (GameObject go in tree) go.RefreshBehaviours();
            foreach (GameObject go in tree)
                foreach (Component c in go.m_Components.ToArray())
                    c.DestroyComponent();
            foreach (GameObject go in tree)
            {
                go.m_Destroyed = true;
                s_All.Remove(go);
            }
            if (parent != null) parent.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
        }
        [NonSerialized] internal bool m_Destroying;
    }
}

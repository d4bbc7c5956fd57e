// Stands in for Unity's engine (UnityEngine): the player loop that Unity runs itself; here the Player program and tests drive it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static int s_FixedSteps;
        internal static bool s_InEndOfFrame;
        static bool s_QuitSent;

        sealed class PendingDestroy { public Object Target; public float At; }
        static readonly List<PendingDestroy> s_Destroy = new List<PendingDestroy>();

        // Set by Application.Quit; the Player stops when it sees it.
        public static bool QuitRequested { get; set; }

        // Empties the scene and starts the clock again; dataPath is the repo's Assets folder, persistentDataPath a writable folder.
        public static void Setup(string dataPath, string persistentDataPath)
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            GameObject.s_All.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_Destroy.Clear();
            s_FixedSteps = 0;
            s_QuitSent = false;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Application.s_DataPath = Path.GetFullPath(dataPath).TrimEnd('/', '\\');
            Application.s_PersistentDataPath = Path.GetFullPath(persistentDataPath).TrimEnd('/', '\\');
            Directory.CreateDirectory(Application.s_PersistentDataPath);
            Resources.Reset();
            PlayerPrefs.Load();
        }

        // Loads a scene as Unity does before the game's first object starts: each prefab of the view file becomes a live root.
        public static void LoadScene(string path)
        {
            foreach (Object o in ViewLoader.Parse(File.ReadAllBytes(path)))
                if (o is GameObject) Object.Instantiate(o).name = o.name;
        }

        // Runs game time forward by whole frames of Time.deltaTime; never sleeps.
        public static void RunSeconds(float gameSeconds)
        {
            int frames = (int)Math.Round(gameSeconds / Time.c_FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
        }

        // One frame as Unity runs it: Start, FixedUpdate steps, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys.
        public static void RunFrame()
        {
            Time.BeginFrame();
            Input.BeginFrame();

            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.time + 1e-5)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                RunStarts();
                Time.s_InFixed = true;
                Broadcast("FixedUpdate");
                s_FixedSteps++;
                ResumeCoroutines(Coroutine.Wait.Fixed);
                Time.s_InFixed = false;
            }

            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(Coroutine.Wait.Update);
            RunStarts();
            Broadcast("LateUpdate");
            Broadcast("OnGUI");

            s_InEndOfFrame = true;
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);
            s_InEndOfFrame = false;

            RunDestroys();
            Input.EndFrame();

            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (!mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy) Messages.Call(mb, "OnApplicationQuit");
            }
        }

        static void RunStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                MonoBehaviour[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_Live) continue;
                    mb.m_Started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Live || !mb.m_Started) continue;
                System.Reflection.MethodInfo m = Messages.Find(mb.GetType(), message, 0);
                if (m != null) Messages.Invoke(mb, m, null);
            }
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.Ready(phase)) c.Step();
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj.m_DestroyQueued && delay <= 0f)
            {
                foreach (PendingDestroy p in s_Destroy) if (p.Target == (object)obj) p.At = Math.Min(p.At, Time.time);
                return;
            }
            obj.m_DestroyQueued = true;
            s_Destroy.Add(new PendingDestroy { Target = obj, At = Time.time + delay });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy p in s_Destroy.ToArray())
            {
                if (p.At > Time.time + 1e-5f) continue;
                s_Destroy.Remove(p);
                if (!p.Target.m_Destroyed) p.Target.DestroyNow();
            }
        }
    }

    public static class Time
    {
        internal const float c_FrameTime = 1f / 30f;
        static double s_Time;
        internal static double s_FixedTime;
        internal static bool s_InFixed;
        static int s_FrameCount;
        static float s_FixedDelta = 0.02f;

        internal static void Reset() { s_Time = 0; s_FixedTime = 0; s_FrameCount = 0; s_InFixed = false; }
        internal static void BeginFrame() { s_FrameCount++; s_Time += 1.0 / 30.0; }

        public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
        public static float deltaTime { get { return s_InFixed ? s_FixedDelta : c_FrameTime; } }
        public static float fixedDeltaTime { get { return s_FixedDelta; } set { s_FixedDelta = value > 0.0001f ? value : 0.0001f; } }
        public static float fixedTime { get { return (float)s_FixedTime; } }
        // Game time as well, so that waits run the same when tests step without sleeping.
        public static float realtimeSinceStartup { get { return (float)s_Time; } }
        public static int frameCount { get { return s_FrameCount; } }
    }
}

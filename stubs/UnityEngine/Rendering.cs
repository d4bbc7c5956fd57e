// Stands in for Unity's engine (UnityEngine): rendering, audio, animation, physics, video and GUI, all drawing or
// playing nothing; their state is kept so that the code reading it back sees what it set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public float orthographicSize { get; set; } = 1f;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { } }
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        // A camera looking down -z at the screen's pixels: screen point = world point plus half the screen.
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled { get; set; } = true;
        public Material material { get { return m_Material; } set { m_Material = value; } }
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
        public Material[] materials { get { return m_Material == null ? new Material[0] : new[] { m_Material }; } set { m_Material = value != null && value.Length > 0 ? value[0] : null; } }
    }
    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }
    // No physics world: nothing is ever hit.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, float distance) { return false; }
    }

    // Plays nothing: a clip "plays" for no time.
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        public AnimationClip clip { get; set; }
        public bool isPlaying { get { return false; } }
        public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }
        public AnimationClip GetClip(string name) { AnimationClip c; return m_Clips.TryGetValue(name, out c) ? c : null; }
        public bool Play() { return clip != null; }
        public bool Play(string animation) { return m_Clips.ContainsKey(animation); }
        public void Stop() { }
        public void Stop(string name) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }
        // Plays nothing, so it is never playing.
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Play(ulong delay) { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { }
        public void Pause() { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get { return false; } }
        public bool loop { get; set; }
        public float duration { get; set; }
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
        public void Pause() { }
        public void Clear() { }
    }

    public sealed class GUIContent
    {
        public string text;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }
    // OnGUI draws nothing.
    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;
        public static bool Button(Rect position, string text) { return false; }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Handheld
    {
        // No video: returns at once, as when the movie has ended.
        public static bool PlayFullScreenMovie(string path) { return true; }
        public static bool PlayFullScreenMovie(string path, Color bgColor) { return true; }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
        public static void Vibrate() { }
    }

    // No Java here: calls do nothing and return default values.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

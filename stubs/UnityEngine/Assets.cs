// Stands in for Unity's engine (UnityEngine): assets (TextAsset, blank textures, clips, materials, shaders, animation curves).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [NonSerialized] internal byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    // Art is a blank placeholder: a clip or texture holds its name and nothing to play or draw.
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Length is always 0 here. Unity gives the clip's duration in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            m_Pixels = new Color[Math.Max(0, width * height)];
        }
        public TextureFormat format { get; private set; }
        /// <summary>
        /// Coordinates outside the texture are ignored here. Unity clamps or repeats them according
        /// to the texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        /// <summary>
        /// ReadPixels and Apply do nothing here. Unity copies pixels from the screen into the
        /// texture and uploads changes to the graphics card.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int width, int height) { this.width = width; this.height = height; m_Pixels = new Color[width * height]; return true; }
        // Image bytes are kept as they are; no decoding.
        public bool LoadImage(byte[] data) { m_Image = data; return data != null && data.Length > 0; }
        [NonSerialized] byte[] m_Image;
        /// <summary>
        /// This gives back the bytes passed to LoadImage unchanged, or an empty array. Unity
        /// encodes the texture's current pixels as PNG, so SetPixel changes show in Unity's output
        /// but not here.
        /// </summary>
        public byte[] EncodeToPNG() { return m_Image ?? new byte[0]; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Find never fails here: a name not seen before creates a Shader of that name. Unity
        /// returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (s_Shaders)
            {
                Shader s;
                if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; s_Shaders[name] = s; }
                return s;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }
        /// <summary>
        /// The shader text is ignored here, so shader stays null. Unity builds the material's
        /// shader from the text.
        /// </summary>
        public Material(string contents) { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public void SetColor(string p, Color c) { m_Props[p] = c; }
        public Color GetColor(string p) { object v; return m_Props.TryGetValue(p, out v) ? (Color)v : Color.white; }
        public void SetTexture(string p, Texture t) { m_Props[p] = t; }
        public Texture GetTexture(string p) { object v; return m_Props.TryGetValue(p, out v) ? (Texture)v : null; }
    }


    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0; outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    // A curve of Hermite segments between keys, evaluated as Unity does.
    public sealed class AnimationCurve
    {
        readonly List<Keyframe> m_Keys = new List<Keyframe>();
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { if (keys != null) foreach (Keyframe k in keys) AddKey(k); }
        public int length { get { return m_Keys.Count; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        // Unity gives a key added by time and value smooth tangents: the slope between its neighbours.
        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i > 0 && i < m_Keys.Count - 1)
            {
                Keyframe prev = m_Keys[i - 1], next = m_Keys[i + 1];
                float slope = (next.value - prev.value) / (next.time - prev.time);
                m_Keys[i] = new Keyframe(time, value, slope, slope);
            }
            return i;
        }
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }
        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Count - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time, t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        /// <summary>
        /// These overloads do nothing here. Unity adds the requested glyphs to the font texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }
}

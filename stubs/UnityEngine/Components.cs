// Stand-in for the game engine's rendering, physics, animation and sound components. They keep their state
// (sprite, colour, text, playing, animation state) and draw, play and simulate nothing. Raycasts test the point
// against active colliders' bounds in x and y. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public partial class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get; set; }
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public partial class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = Math.Max(1, width); this.height = Math.Max(1, height);
            pixels = new Color[this.width * this.height];
        }
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// An array of the wrong length is silently ignored here, where Unity reports an error.
        /// </summary>
        public void SetPixels(Color[] c) { if (c.Length == pixels.Length) pixels = (Color[])c.Clone(); }
        public void Apply() { }
        public bool Resize(int w, int h) { width = Math.Max(1, w); height = Math.Max(1, h); pixels = new Color[width * height]; return true; }
        /// <summary>Reads from the active render texture, which holds no image here: the pixels become black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }
        /// <summary>A real PNG (8-bit RGBA) of the pixels.</summary>
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)width); WriteBE(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(ms, "IHDR", ihdr);
            using var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { Color32 c = pixels[y * width + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            using var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) { raw.Position = 0; raw.CopyTo(zs); }
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", System.Array.Empty<byte>());
            return ms.ToArray();
        }
        /// <summary>Reads the size of a PNG; the pixels of the image are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data passes this check. The texture takes the PNG's size but stays
            // transparent black. JPEG data, which Unity decodes, returns false.
            if (data == null || data.Length < 24 || data[1] != 'P') return false;
            Resize((int)ReadBE(data, 16), (int)ReadBE(data, 20));
            return true;
        }
        static void WriteBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static uint ReadBE(byte[] b, int o) => (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]);
        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; WriteBE(len, 0, (uint)data.Length); s.Write(len);
            var td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(td);
            var crc = new byte[4]; WriteBE(crc, 0, Crc(td)); s.Write(crc);
        }
        static uint Crc(byte[] d)
        {
            uint c = 0xFFFFFFFF;
            foreach (var b in d) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            return c ^ 0xFFFFFFFF;
        }
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        /// <summary>
        /// pixelsPerUnit is dropped, so the sprite keeps no size in world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };
    }

    public partial class Font : Object
    {
        public Font() { }
        public Material material { get; set; }
    }

    public partial class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
        /// <summary>
        /// Unity's material getter gives the renderer its own copy of the shared material; here
        /// material and sharedMaterial are one object per renderer, so a change through either
        /// shows in both.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => new[] { material }; set => material = value?.FirstOrDefault(); }
    }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteMaskInteraction maskInteraction { get; set; }
    }
    public enum SpriteMaskInteraction { None, VisibleInsideMask }
    public partial class MeshRenderer : Renderer { }
    public partial class LineRenderer : Renderer
    {
        public void SetPosition(int i, Vector3 p) { }
    }

    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public Font font { get; set; }
    }

    public partial class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public float orthographicSize { get; set; } = 5;
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Unity's pixel size follows the viewport rect; here rect is ignored and the whole target
        /// or screen is used.
        /// </summary>
        public int pixelWidth => targetTexture?.width ?? Screen.width;
        public int pixelHeight => targetTexture?.height ?? Screen.height;
        /// <summary>Renders nothing; counts the calls.</summary>
        public int renderCount { get; private set; }
        public void Render() => renderCount++;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always maps as an orthographic camera with no rotation, centred on its position;
            // Unity also handles perspective and rotated cameras.
            float h = orthographicSize * 2, w = h * pixelWidth / pixelHeight;
            var c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * w, c.y + (p.y / pixelHeight - 0.5f) * h, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize * 2, w = h * pixelWidth / pixelHeight;
            var c = transform.position;
            return new Vector3(((p.x - c.x) / w + 0.5f) * pixelWidth, ((p.y - c.y) / h + 0.5f) * pixelHeight, p.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
    }

    public partial struct Ray
    {
        public Vector3 origin;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; }
    }
    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }
    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        [Obsolete] public Vector3 extents { get => size / 2; set => size = value * 2; }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
    public partial class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool OverlapPoint(Vector2 p) => bounds.Contains(p);
    }
    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.Scale(size, transform.lossyScale));
    }
    public partial class PolygonCollider2D : Collider2D { }
    public enum RigidbodyType2D { Dynamic, Kinematic }
    public partial class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public void MovePosition(Vector2 p) => transform.position = p;
    }

    public static partial class Physics
    {
        static bool Hit(Bounds b, Vector3 p) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray, out hit, distance, -1);
        /// <summary>
        /// Unlike Unity, the ray's direction and the distance play no part. It hits an enabled
        /// collider whose bounds hold the origin in x and y, and the one with the lowest bounds
        /// centre z wins.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = default;
            var c = Object.FindObjectsOfType<Collider>().Where(x => x.enabled && Hit(x.bounds, ray.origin) && (layerMask & (1 << x.gameObject.layer)) != 0)
                .OrderBy(x => x.bounds.center.z).FirstOrDefault();
            if (c == null) return false;
            hit = new RaycastHit { collider = c };
            return true;
        }
    }
    public static partial class Physics2D
    {
        /// <summary>Every active 2D collider whose bounds the segment's sample points fall in, nearest first.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            var hits = new List<RaycastHit2D>();
            // Unity traces the segment exactly; here only 21 evenly spaced points are tested, so a
            // collider lying between two of them is missed, and each hit's point is the first
            // sample inside, not where the line enters. The overload with a layer mask ignores the
            // mask.
            foreach (var c in Object.FindObjectsOfType<Collider2D>().Where(x => x.enabled))
                for (int i = 0; i <= 20; i++)
                {
                    var p = Vector2.Lerp(start, end, i / 20f);
                    if (c.OverlapPoint(p)) { hits.Add(new RaycastHit2D { collider = c, point = p }); break; }
                }
            return hits.OrderBy(h => Vector2.Distance(start, h.point)).ToArray();
        }
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask) => LinecastAll(start, end);
    }
    public partial struct LayerMask
    {
        public int value;
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Unity returns -1 for a name that is not a defined layer; this stub adds any new
        /// non-empty name as a layer and returns its index.
        /// </summary>
        public static int NameToLayer(string name) { int i = layers.IndexOf(name); if (i < 0 && name.Length > 0) { layers.Add(name); i = layers.Count - 1; } return i; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public partial struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }
    [Serializable]
    public partial class AnimationCurve
    {
        public Keyframe[] keys { get; set; }
        public AnimationCurve() { keys = System.Array.Empty<Keyframe>(); }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public int MoveKey(int index, Keyframe key) { var k = (Keyframe[])keys.Clone(); k[index] = key; keys = k.OrderBy(x => x.time).ToArray(); return System.Array.IndexOf(keys, key); }
        /// <summary>Hermite interpolation between the keys, clamped at the ends.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[^1].time) return keys[^1].value;
            int i = 0; while (keys[i + 1].time < t) i++;
            var a = keys[i]; var b = keys[i + 1];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }

    public partial class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = System.Array.Empty<AnimationClip>(); }

    /// <summary>Mesh data kept as set (vertex colours and positions); nothing is drawn.</summary>
    public partial class Mesh : Object
    {
        public Color32[] colors32 { get; set; } = System.Array.Empty<Color32>();
        public Vector3[] vertices { get; set; } = System.Array.Empty<Vector3>();
    }
    public partial struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public bool loop => false;
    }
    /// <summary>Keeps the last state played and how long it has played; animates nothing.</summary>
    public partial class Animator : Behaviour
    {
        public string currentState { get; private set; }
        // the current state's play time in clip lengths (every clip lasts 1 s here), advanced by game time × speed
        float played, playedAt = Time.time;
        float Played() { played += (Time.time - playedAt) * speedValue; playedAt = Time.time; return played; }
        float speedValue = 1;
        public float speed { get => speedValue; set { Played(); speedValue = value; } }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void Play(string state) => Play(state, -1, float.NegativeInfinity);
        // without a time, playing the state that already plays goes on; any other state starts from 0
        public void Play(string state, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime) && state == currentState) return;
            currentState = state; played = Math.Max(0, normalizedTime); playedAt = Time.time;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = Played() };
    }
    public partial class AnimationClip : Object { public float length { get; set; } = 1; }

    public partial class AudioClip : Object
    {
        public float length { get; set; } = 1;
    }
    /// <summary>Keeps clip, volume and playing state; plays nothing. A clip that does not loop ends after its length
    /// (real time, as the engine's audio runs apart from Time.timeScale).</summary>
    public partial class AudioSource : Behaviour
    {
        bool playingFlag;
        float startedAt, pausedAfter;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public float panStereo { get; set; }
        public float time { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying => playingFlag && isActiveAndEnabled
            && (loop || clip == null || Time.unscaledTime - startedAt < clip.length / Math.Max(Math.Abs(pitch), 1e-3f));
        public int playCount { get; private set; }
        public void Play() { playingFlag = true; time = 0; startedAt = Time.unscaledTime; playCount++; }
        public void Stop() => playingFlag = false;
        public void Pause() { if (isPlaying) pausedAfter = Time.unscaledTime - startedAt; playingFlag = false; }
        public void UnPause() { playingFlag = true; startedAt = Time.unscaledTime - pausedAfter; }
    }
    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object { }
    public partial class AudioMixerSnapshot : Object { }
    /// <summary>Keeps exposed parameters and the current snapshot.</summary>
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
        public AudioMixerSnapshot currentSnapshot { get; internal set; }
        /// <summary>
        /// Returns true for any name here; Unity returns false when the parameter is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        /// <summary>
        /// Any name yields a snapshot here, made on first use; Unity returns null for a name the
        /// mixer lacks.
        /// </summary>
        public AudioMixerSnapshot FindSnapshot(string name) => snapshots.TryGetValue(name, out var s) ? s : snapshots[name] = new AudioMixerSnapshot { name = name };
        public void TransitionToSnapshots(AudioMixerSnapshot[] snaps, float[] weights, float time)
        {
            if (snaps.Length == 0) return;
            // Unity blends the snapshots over the given time by their weights; here the most
            // heavily weighted one becomes current at once and the time is dropped.
            int best = 0; for (int i = 1; i < snaps.Length && i < weights.Length; i++) if (weights[i] > weights[best]) best = i;
            currentSnapshot = snaps[best];
        }
    }
}

// Stand-in for the game engine's rendering, physics, animation and sound components. They keep their state
// (sprite, colour, text, playing, parameters) and draw, play and simulate nothing. Raycasts test the point
// against active colliders' bounds in x and y. Written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7, DefaultHDR = 9 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { if (source != null) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; } }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; }
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInt(string n, int v) => props[n] = (float)v;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string n, Texture t) { props[n] = t; if (n == "_MainTex") mainTexture = t; }
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public bool HasProperty(string n) => true;
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public partial class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = Math.Max(1, width); this.height = Math.Max(1, height); this.format = format;
            pixels = new Color[this.width * this.height];
        }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height, format, mipChain) { }
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color32[] GetPixels32() => pixels.Select(c => (Color32)c).ToArray();
        public void SetPixels(Color[] c) { if (c.Length == pixels.Length) pixels = (Color[])c.Clone(); }
        public void SetPixels32(Color32[] c) { if (c.Length == pixels.Length) pixels = c.Select(x => (Color)x).ToArray(); }
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * (width - 1)), (int)(v * (height - 1)));
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = Math.Max(1, w); height = Math.Max(1, h); pixels = new Color[width * height]; return true; }
        public bool Resize(int w, int h, TextureFormat f, bool mip) => Resize(w, h);
        public void Reinitialize(int w, int h) => Resize(w, h);
        /// <summary>Reads from the active render texture, which holds no image here: the pixels become black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) => ReadPixels(source, destX, destY);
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
        public byte[] EncodeToJPG() => EncodeToPNG();
        /// <summary>Reads the size of a PNG; the pixels of the image are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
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
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
        public void DiscardContents() { }
        public static RenderTexture GetTemporary(int w, int h, int d = 0) => new RenderTexture(w, h, d);
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit);
    }
    public enum SpriteMeshType { FullRect, Tight }

    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public int fontSize { get; set; }
    }

    public partial class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => new[] { material }; set => material = value?.FirstOrDefault(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public partial class MeshRenderer : Renderer { }
    public partial class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public int positionCount { get => points.Count; set { while (points.Count < value) points.Add(Vector3.zero); while (points.Count > value) points.RemoveAt(points.Count - 1); } }
        [Obsolete] public void SetVertexCount(int n) => positionCount = n;
        public void SetPosition(int i, Vector3 p) { if (i >= points.Count) positionCount = i + 1; points[i] = p; }
        public Vector3 GetPosition(int i) => points[i];
        public float startWidth { get; set; } = 1; public float endWidth { get; set; } = 1;
        public Color startColor { get; set; } = Color.white; public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        [Obsolete] public void SetWidth(float a, float b) { startWidth = a; endWidth = b; }
        [Obsolete] public void SetColors(Color a, Color b) { startColor = a; endColor = b; }
    }

    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
        public float characterSize { get; set; } = 1;
        public float lineSpacing { get; set; } = 1;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public float offsetZ { get; set; }
        public bool richText { get; set; } = true;
        public float tabSize { get; set; } = 4;
    }

    public partial class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public Camera() { cameras.Add(this); }
        public static Camera main => cameras.FirstOrDefault(c => Alive(c) && c.isActiveAndEnabled && c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault(c => Alive(c) && c.isActiveAndEnabled);
        public static Camera current => main;
        public static Camera[] allCameras => cameras.Where(c => Alive(c) && c.isActiveAndEnabled).ToArray();
        public static int allCamerasCount => allCameras.Length;
        public RenderTexture targetTexture { get; set; }
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60;
        public float depth { get; set; }
        public float aspect { get; set; } = 16f / 9f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public int pixelWidth => targetTexture?.width ?? Screen.width;
        public int pixelHeight => targetTexture?.height ?? Screen.height;
        /// <summary>Renders nothing; counts the calls.</summary>
        public int renderCount { get; private set; }
        public void Render() => renderCount++;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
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
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z));
        public Vector3 WorldToViewportPoint(Vector3 p) => ScreenToViewportPoint(WorldToScreenPoint(p));
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
    }

    public partial struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }
    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }
    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        [Obsolete] public Vector3 extents { get => size / 2; set => size = value * 2; }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
    public partial class MeshCollider : Collider { }
    public partial class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool OverlapPoint(Vector2 p) => bounds.Contains(p);
    }
    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.Scale(size, transform.lossyScale));
    }
    public partial class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = System.Array.Empty<Vector2>();
    }
    public partial class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public void AddForce(Vector2 f) => velocity += f;
        public void MovePosition(Vector2 p) => transform.position = p;
    }
    public partial class Rigidbody : Component { public bool isKinematic { get; set; } public bool useGravity { get; set; } = true; }

    public static partial class Physics
    {
        static bool Hit(Bounds b, Vector3 p) => p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        /// <summary>Tests the ray's origin against active colliders' bounds in x and y; the nearest in z wins.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray, out hit, distance, -1);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = default;
            var c = Object.FindObjectsOfType<Collider>().Where(x => x.enabled && Hit(x.bounds, ray.origin) && (layerMask & (1 << x.gameObject.layer)) != 0)
                .OrderBy(x => x.bounds.center.z).FirstOrDefault();
            if (c == null) return false;
            hit = new RaycastHit { collider = c, point = new Vector3(ray.origin.x, ray.origin.y, c.bounds.center.z), distance = Math.Abs(c.bounds.center.z - ray.origin.z) };
            return true;
        }
        public static RaycastHit[] RaycastAll(Ray ray) => Object.FindObjectsOfType<Collider>().Where(x => x.enabled && Hit(x.bounds, ray.origin))
            .Select(c => new RaycastHit { collider = c, point = ray.origin }).ToArray();
    }
    public static partial class Physics2D
    {
        /// <summary>Every active 2D collider whose bounds the segment's sample points fall in, nearest first.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            var hits = new List<RaycastHit2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>().Where(x => x.enabled))
                for (int i = 0; i <= 20; i++)
                {
                    var p = Vector2.Lerp(start, end, i / 20f);
                    if (c.OverlapPoint(p)) { hits.Add(new RaycastHit2D { collider = c, point = p }); break; }
                }
            return hits.OrderBy(h => Vector2.Distance(start, h.point)).ToArray();
        }
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask) => LinecastAll(start, end);
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => LinecastAll(start, end).FirstOrDefault();
        public static Collider2D OverlapPoint(Vector2 p) => Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && c.OverlapPoint(p));
    }
    public partial struct LayerMask
    {
        public int value;
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) { int i = layers.IndexOf(name); if (i < 0 && name.Length > 0) { layers.Add(name); i = layers.Count - 1; } return i; }
        public static string LayerToName(int layer) => layer >= 0 && layer < layers.Count ? layers[layer] : "";
        public static int GetMask(params string[] names) => names.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public partial struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    [Serializable]
    public partial class AnimationCurve
    {
        public Keyframe[] keys { get; set; }
        public AnimationCurve() { keys = System.Array.Empty<Keyframe>(); }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public int length => keys.Length;
        public Keyframe this[int i] => keys[i];
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public int MoveKey(int index, Keyframe key) { var k = (Keyframe[])keys.Clone(); k[index] = key; keys = k.OrderBy(x => x.time).ToArray(); return System.Array.IndexOf(keys, key); }
        public int AddKey(float time, float value) { keys = keys.Append(new Keyframe(time, value)).OrderBy(k => k.time).ToArray(); return System.Array.FindIndex(keys, k => k.time == time); }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 == t0 ? 0 : (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
        }
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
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
        public Color[] colors { get; set; } = System.Array.Empty<Color>();
        public Vector3[] vertices { get; set; } = System.Array.Empty<Vector3>();
        public int vertexCount => vertices.Length;
        public Bounds bounds { get; set; }
        public void RecalculateBounds() { }
    }
    public partial struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length => 1;
        public bool loop => false;
        public bool IsName(string name) => stateName == name || (stateName != null && stateName.EndsWith("." + name));
        public int shortNameHash => stateName?.GetHashCode() ?? 0;
        public int fullPathHash => shortNameHash;
    }
    /// <summary>Keeps its parameters, the last state played and how long it has played; animates nothing.</summary>
    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly HashSet<string> triggers = new HashSet<string>();
        public string currentState { get; private set; }
        // the current state's play time in clip lengths (every clip lasts 1 s here), advanced by game time × speed
        float played, playedAt = Time.time;
        float Played() { played += (Time.time - playedAt) * speedValue; playedAt = Time.time; return played; }
        float speedValue = 1;
        public float speed { get => speedValue; set { Played(); speedValue = value; } }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public void Play(string state) => Play(state, -1, float.NegativeInfinity);
        public void Play(string state, int layer) => Play(state, layer, float.NegativeInfinity);
        // without a time, playing the state that already plays goes on; any other state starts from 0
        public void Play(string state, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime) && state == currentState) return;
            currentState = state; played = Math.Max(0, normalizedTime); playedAt = Time.time;
        }
        public void Play(int hash, int layer = -1, float t = 0) { }
        public void CrossFade(string state, float t) => Play(state);
        public void SetTrigger(string n) => triggers.Add(n);
        public void ResetTrigger(string n) => triggers.Remove(n);
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { stateName = currentState, normalizedTime = Played() };
        public void Rebind() { }
        public void Update(float dt) { }
    }
    public partial class AnimationClip : Object { public float length { get; set; } = 1; public bool legacy { get; set; } }
    public partial class AnimationState { public float speed { get; set; } = 1; public float time { get; set; } public float length { get; set; } = 1; public string name { get; set; } public float normalizedTime { get; set; } public WrapMode wrapMode { get; set; } }
    /// <summary>Legacy animation: remembers what plays; animates nothing.</summary>
    public partial class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing { get; private set; }
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => playing != null;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        public bool Play() { playing = clip?.name ?? "default"; return true; }
        public bool Play(string name) { playing = name; return true; }
        public void CrossFade(string name) => Play(name);
        public void Stop() => playing = null;
        public void Stop(string name) { if (playing == name) playing = null; }
        public bool IsPlaying(string name) => playing == name;
        public void Rewind() { }
        public void Sample() { }
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }

    public partial class AudioClip : Object
    {
        public float length { get; set; } = 1;
        public int samples => (int)(length * frequency);
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency, frequency = frequency, channels = channels };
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
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public float time { get; set; }
        public int timeSamples { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying => playingFlag && isActiveAndEnabled
            && (loop || clip == null || Time.unscaledTime - startedAt < clip.length / Math.Max(Math.Abs(pitch), 1e-3f));
        public int playCount { get; private set; }
        public void Play() { playingFlag = true; time = 0; startedAt = Time.unscaledTime; playCount++; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float d) => Play();
        public void PlayOneShot(AudioClip c) { playCount++; }
        public void PlayOneShot(AudioClip c, float v) { playCount++; }
        public void Stop() => playingFlag = false;
        public void Pause() { if (isPlaying) pausedAfter = Time.unscaledTime - startedAt; playingFlag = false; }
        public void UnPause() { playingFlag = true; startedAt = Time.unscaledTime - pausedAfter; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
    }
    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public partial class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void Clear() { }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
    public partial class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float time) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
    }
    /// <summary>Keeps exposed parameters and the current snapshot.</summary>
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
        public AudioMixerSnapshot currentSnapshot { get; internal set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        public bool ClearFloat(string name) => values.Remove(name);
        public AudioMixerSnapshot FindSnapshot(string name) => snapshots.TryGetValue(name, out var s) ? s : snapshots[name] = new AudioMixerSnapshot { name = name, audioMixer = this };
        public AudioMixerGroup[] FindMatchingGroups(string path) => new[] { new AudioMixerGroup { name = path, audioMixer = this } };
        public void TransitionToSnapshots(AudioMixerSnapshot[] snaps, float[] weights, float time)
        {
            if (snaps.Length == 0) return;
            int best = 0; for (int i = 1; i < snaps.Length && i < weights.Length; i++) if (weights[i] > weights[best]) best = i;
            currentSnapshot = snaps[best];
        }
    }
}

// Stand-in for Unity's assets and media components (Resources, TextAsset, textures, sprites, materials, audio, animation, renderers, camera, 2D physics): blank placeholders that keep their state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".xml", ".bytes", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Reset() { cache.Clear(); }
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        static TextAsset LoadText(string path)
        {
            foreach (var ext in textExtensions)
            {
                var f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// Unlike Unity, which returns null when nothing exists at the path, this stub reads only
        /// text files from a Resources folder beside the app's base directory and otherwise makes
        /// an asset up: a GameObject, Component or untyped load gives a placeholder prefab, a
        /// texture or sprite a blank 2x2 image, and other constructible types a new instance.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = systemTypeInstance.FullName + ":" + path;
            if (cache.TryGetValue(key, out var found) && found) return found;
            string name = Path.GetFileName(path);
            Object asset;
            if (systemTypeInstance == typeof(TextAsset)) asset = LoadText(path);
            else if (systemTypeInstance == typeof(Object)) asset = (Object)LoadText(path) ?? Prefab(path);
            else if (systemTypeInstance == typeof(GameObject)) asset = Prefab(path);
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance)) asset = Prefab(path).GetComponent(systemTypeInstance);
            else if (systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Texture2D)) asset = new Texture2D(2, 2) { name = name };
            else if (systemTypeInstance == typeof(Sprite)) asset = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract) asset = ScriptableObject.CreateInstance(systemTypeInstance);
            else if (!systemTypeInstance.IsAbstract && systemTypeInstance.GetConstructor(Type.EmptyTypes) != null) asset = (Object)Activator.CreateInstance(systemTypeInstance);
            else asset = null;
            if (asset != null) { asset.name = name; cache[key] = asset; }
            return asset;
        }
        static GameObject Prefab(string path)
        {
            var key = "prefab:" + path;
            if (cache.TryGetValue(key, out var found) && found) return (GameObject)found;
            var g = new GameObject(Path.GetFileName(path)) { placeholder = true, asset = true };
            cache[key] = g;
            return g;
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        /// <summary>
        /// Only text files are found here: a type that cannot hold a TextAsset gives an empty
        /// array, whereas Unity loads every asset type in the folder.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Path.Combine(Root, path);
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Where(f => textExtensions.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (Object)LoadText(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).ToArray();
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.RaiseCompleted(); return op; }
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes { get { return data; } }
        public string text { get { int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0; return Encoding.UTF8.GetString(data, skip, data.Length - skip); } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        /// <summary>
        /// Always true here; in Unity it depends on the texture's import settings.
        /// </summary>
        public bool isReadable { get { return true; } }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; format = textureFormat; pixels = new Color32[width * height]; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }
        static Texture2D Filled(Color c) { var t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(c, 16).ToArray()); return t; }
        public static Texture2D whiteTexture { get { return Filled(Color.white); } }
        /// <summary>
        /// Out-of-range coordinates give transparent black here, while Unity clamps or repeats them
        /// by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? (Color)pixels[y * width + x] : new Color(0, 0, 0, 0); }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color[] GetPixels() { return pixels.Select(p => (Color)p).ToArray(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]); }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var src = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++)
                SetPixel(destX + i, destY + j, src != null ? src.texture.GetPixel((int)source.x + i, (int)source.y + j) : Color.black);
        }
        // Encoded form of the stand-in: "TEX2", width, height (int32 each), then RGBA bytes.
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream(); var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("TEX2")); w.Write(width); w.Write(height);
            foreach (var p in pixels) { w.Write(p.r); w.Write(p.g); w.Write(p.b); w.Write(p.a); }
            return ms.ToArray();
        }
        /// <summary>
        /// No JPEG is made: both overloads return the stub's own encoding, and the quality argument
        /// is ignored.
        /// </summary>
        public byte[] EncodeToJPG() { return EncodeToPNG(); }
        public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// Only the stub's own encoding is fully decoded: for PNG data just the header's width and
        /// height are read and the pixels stay blank, and JPEG or other data becomes a blank 8x8
        /// image, whereas Unity decodes the pixels.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length < 12) return false;
            if (Encoding.ASCII.GetString(data, 0, 4) == "TEX2")
            {
                var r = new BinaryReader(new MemoryStream(data, 4, data.Length - 4));
                Resize(r.ReadInt32(), r.ReadInt32());
                for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(r.ReadByte(), r.ReadByte(), r.ReadByte(), r.ReadByte());
                return true;
            }
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') { Resize(BigEndian(data, 16), BigEndian(data, 20)); return true; }
            if (data[0] == 0xFF && data[1] == 0xD8) { Resize(8, 8); return true; }
            Resize(8, 8);
            return false;
        }
        static int BigEndian(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }
    }

    public class RenderTexture : Texture
    {
        internal Texture2D texture;
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; texture = new Texture2D(width, height); }
        public void Release() { }
    }

    public class WebCamTexture : Texture
    {
        public WebCamTexture() { width = 16; height = 16; }
        public WebCamTexture(int requestedWidth, int requestedHeight) { width = requestedWidth; height = requestedHeight; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Returns a blank frame of the texture's size on every call, unlike Unity, which reads the
        /// camera.
        /// </summary>
        public Color32[] GetPixels32() { return new Color32[width * height]; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" }; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name, while Unity returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source.properties) properties[p.Key] = p.Value; name = source.name; }
        public Material(string contents) { shader = new Shader { name = contents }; }
        T Get<T>(string name) { return properties.TryGetValue(name, out var v) && v is T t ? t : default(T); }
        public Color color { get { return properties.ContainsKey("_Color") ? GetColor("_Color") : Color.white; } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInt(string name, int value) { properties[name] = (float)value; }
        public int GetInt(string name) { return (int)Get<float>(name); }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic { get { return true; } }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 }; }
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        /// <summary>
        /// Does nothing here and leaves isPlaying unchanged, while Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    public class RuntimeAnimatorController : Object { }
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public int currentState { get; private set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public float speed { get; set; } = 1f;
        public static int StringToHash(string name) { unchecked { int h = 23; foreach (var c in name ?? "") h = h * 31 + c; return h; } }
        /// <summary>
        /// Only records the state hash; unlike Unity, no state machine runs and no transition
        /// occurs.
        /// </summary>
        public void Play(string stateName) { currentState = StringToHash(stateName); }
        public void Play(string stateName, int layer) { Play(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { currentState = stateNameHash; }
        T Get<T>(string name) { return parameters.TryGetValue(StringToHash(name), out var v) && v is T t ? t : default(T); }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        /// <summary>
        /// The trigger stays set until ResetTrigger, whereas in Unity a transition that uses it
        /// clears it.
        /// </summary>
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void ResetTrigger(string name) { parameters.Remove(StringToHash(name)); }
    }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }
    public class Animation : Behaviour
    {
        string playing;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return playing != null; } }
        public bool Play() { playing = clip != null ? clip.name : ""; return true; }
        public bool Play(string animation) { playing = animation; return true; }
        public bool IsPlaying(string name) { return playing == name; }
        public void Stop() { playing = null; }
    }

    /// <summary>
    /// No particles are simulated: particleCount changes only through Emit, Stop and Clear, and
    /// IsAlive reports just whether any system is playing.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public int particleCount { get; private set; }
        public bool enableEmission { get; set; } = true;
        IEnumerable<ParticleSystem> WithChildren(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var p in WithChildren(withChildren)) p.isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var p in WithChildren(withChildren)) { p.isPlaying = false; p.particleCount = 0; } }
        public void Pause(bool withChildren = true) { foreach (var p in WithChildren(withChildren)) p.isPlaying = false; }
        public void Clear(bool withChildren = true) { foreach (var p in WithChildren(withChildren)) p.particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return WithChildren(withChildren).Any(p => p.isPlaying); }
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material((Shader)null) };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// True whenever the renderer is enabled and active in the hierarchy, while Unity reports
        /// visibility only when some camera renders it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        /// <summary>
        /// Returns the stored material itself, while Unity's getter gives this renderer its own
        /// copy on first access; changes here therefore reach every holder of that material.
        /// </summary>
        public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Color color { get; set; } = Color.white;
        public TextAnchor anchor { get; set; }
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public Camera() { cameras.Add(this); }
        static IEnumerable<Camera> Live { get { cameras.RemoveAll(c => c.destroyed); return cameras.Where(c => c.gameObject != null && c.isActiveAndEnabled); } }
        public static Camera main
        {
            get
            {
                var c = Live.FirstOrDefault(x => x.CompareTag("MainCamera"));
                if (c != null) return c;
                var g = GameObject.Find("Main Camera"); g.tag = "MainCamera";
                return g.GetComponent<Camera>() ?? g.AddComponent<Camera>();
            }
        }
        public static Camera[] allCameras { get { return Live.ToArray(); } }
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }
        public void Render() { }
        float HalfHeight(float z) { return orthographic ? orthographicSize : Math.Max(z, 1e-5f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(l.z), w = h * aspect;
            return new Vector3(l.x / (2 * w) + 0.5f, l.y / (2 * h) + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * aspect;
            return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2 * w, (position.y - 0.5f) * 2 * h, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { var r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3(r.width == 0 ? 0 : (p.x - r.x) / r.width, r.height == 0 ? 0 : (p.y - r.y) / r.height, p.z); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = new Vector2(1, 1); }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        /// <summary>
        /// Moves the transform at once, whereas Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = position; }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_RGB_4x4 = 48 }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

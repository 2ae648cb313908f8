// Stand-in for Unity's platform services: Application, PlayerPrefs, SystemInfo, Screen, Input, Debug, JsonUtility, SceneManager, attributes, enums, Android/iOS bridges.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Application
    {
        static string dataDir;
        internal static string DataDir
        {
            get
            {
                if (dataDir == null) { dataDir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "userdata"); Directory.CreateDirectory(dataDir); }
                return dataDir;
            }
        }
        internal static void Reset() { dataDir = null; isQuitting = false; }
        internal static bool isQuitting;
        public static string persistentDataPath { get { return DataDir; } }
        public static string temporaryCachePath { get { var p = Path.Combine(DataDir, "cache"); Directory.CreateDirectory(p); return p; } }
        /// <summary>
        /// The platform is always LinuxPlayer in this stub, unlike Unity, which reports the
        /// platform the game is actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0.0"; } }
        public static string identifier { get { return "com.game.hospital"; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always false here, unlike Unity, which returns true when running inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get { return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English; } }
        /// <summary>
        /// Always reports a local-network connection in this stub, unlike Unity, which reports the
        /// device's real reachability, including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static ApplicationSandboxType sandboxType { get { return ApplicationSandboxType.NotSandboxed; } }
        public static event Action quitting;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
        /// <summary>
        /// Only logs the URL here, unlike Unity, which opens it in the system browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Quit(0); }
        public static void Quit(int exitCode)
        {
            if (isQuitting) return;
            isQuitting = true;
            quitting?.Invoke();
            foreach (var b in Engine.behaviours.ToArray()) if (b is MonoBehaviour && b.awoken && !b.destroyed) Engine.Call(b, "OnApplicationQuit");
            EngineLoop.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.DataDir, "playerprefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>() : new Dictionary<string, string>();
                return values;
            }
        }
        internal static void Reset() { values = null; }
        static string Get(string key, char kind) { return Values.TryGetValue(key, out var v) && v.Length > 0 && v[0] == kind ? v.Substring(2) : null; }
        /// <summary>
        /// Every Set writes the whole file to disk at once in this stub, unlike Unity, which keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, char kind, string value) { Values[key] = kind + ":" + value; Save(); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }
    public sealed class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) { } }

    public static class SystemInfo
    {
        /// <summary>
        /// Here this is a random GUID kept in a device_id file under the data folder, so deleting
        /// that file gives a new identifier, unlike Unity, which derives it from the hardware.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var f = Path.Combine(Application.DataDir, "device_id");
                if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(f).Trim();
            }
        }
        public static string deviceModel { get { return "PC"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280x720 and never changes here, unlike Unity, which reports the
        /// real window or display size.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }
    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        /// <summary>Host: the key counts as pressed (GetKeyDown, GetKey, GetKeyUp) during the next frame.</summary>
        public static void PressKey(KeyCode key) { pending.Add(key); }
        internal static void BeginFrame() { down.Clear(); down.UnionWith(pending); pending.Clear(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { pending.Clear(); down.Clear(); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// GetKeyUp is true in the same frame as GetKeyDown here, unlike Unity, where it is true
        /// only in the frame the key is released; GetKey is also true for just that one frame
        /// rather than for as long as the key is held.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Mouse buttons always read false, the mouse position is zero and there are never any
        /// touches in this stub, unlike Unity, which reports the real pointer and touch state.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool multiTouchEnabled { get; set; } = true;
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        static void Write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
            // Only exceptions carry a stack trace to logMessageReceived here, unlike Unity, which
            // also passes stack traces for ordinary logs, warnings and errors.
            Application.RaiseLog(text, type == LogType.Exception && message is Exception e ? e.StackTrace ?? "" : "", type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored here, unlike Unity, which uses it to highlight that object
        /// in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
    }

    public static class JsonUtility
    {
        class FieldResolver : DefaultContractResolver
        {
            /// <summary>
            /// Fields are collected whatever their type, so nested objects whose classes lack
            /// [Serializable] are still written, unlike Unity's JsonUtility, which skips them.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization); p.Readable = p.Writable = true; return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver(), ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, settings); }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public readonly int minLines, maxLines; public TextAreaAttribute() { minLines = 3; maxLines = 3; } public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } public ContextMenu(string itemName, bool isValidateFunction) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad, AfterAssembliesLoaded, BeforeSplashScreen, SubsystemRegistration }
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; private set; }
        public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek,
        Hebrew, Hugarian, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ApplicationSandboxType { Unknown, NotSandboxed, Sandboxed, SandboxBroken }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, Menu = 319
    }

    // The phone's Java side: plain stand-ins.
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Every member here does nothing, and the generic calls return default(T), unlike Unity,
        /// which calls into Java through JNI on Android.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
    public delegate void AndroidJavaRunnable();
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { oldName_ = oldName; } readonly string oldName_; public string oldName { get { return oldName_; } } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        internal int index;
        public string name { get; internal set; }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public GameObject[] GetRootGameObjects() { return Engine.gameObjects.Where(g => g.transform.parent == null && !g.asset && !g.destroyed).ToArray(); }
    }
    public static class SceneManager
    {
        static Scene active = new Scene { name = "Main" };
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;
        internal static void Reset() { active = new Scene { name = "Main" }; }
        public static int sceneCount { get { return 1; } }
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Load(new Scene { name = "Scene" + sceneBuildIndex, index = sceneBuildIndex }, mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(new Scene { name = sceneName }, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { Load(new Scene { name = sceneName }, mode); return Done(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(sceneBuildIndex, mode); return Done(); }
        /// <summary>
        /// The operation is already complete when returned, unlike Unity, which loads in the
        /// background across frames.
        /// </summary>
        static AsyncOperation Done() { var op = new AsyncOperation(); op.RaiseCompleted(); return op; }
        /// <summary>
        /// The scene switch happens at once and no game objects are destroyed, unlike Unity, where
        /// a Single load takes effect on the next frame and unloads the current scene's objects.
        /// </summary>
        static void Load(Scene scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) { var old = active; active = scene; activeSceneChanged?.Invoke(old, scene); }
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}

namespace UnityEngine.iOS
{
    /// <summary>
    /// Does nothing here, unlike Unity, which marks the file so iOS excludes it from backups.
    /// </summary>
    public static class Device { public static void SetNoBackupFlag(string path) { } }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>
        /// Both methods have empty bodies in this stub, so no samples are recorded, unlike Unity's
        /// profiler.
        /// </summary>
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}

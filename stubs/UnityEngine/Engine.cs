// Stand-in for the Unity player loop: frame step, life cycle calls, coroutines, Invoke timers, destruction, Instantiate, Time.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's entry: the player and the tests drive the engine through it.</summary>
    public static class EngineLoop
    {
        /// <summary>Set when the game called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Advances Time by deltaTime (real seconds; Time.timeScale scales game time) and runs one frame. As in
        /// Unity, code of the frame runs under the main thread's context: an await in it resumes on the main thread, in a
        /// later frame.</summary>
        public static void Step(float deltaTime)
        {
            var outer = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(Engine.mainContext);
            try { Engine.Step(deltaTime); }
            finally { System.Threading.SynchronizationContext.SetSynchronizationContext(outer); }
        }
        /// <summary>Drops every object and the static engine state so that a test can boot afresh.</summary>
        public static void Reset() { Engine.Reset(); }
    }

    internal static class Engine
    {
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float due, repeat; }
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        internal static readonly MainThreadContext mainContext = new MainThreadContext();
        internal sealed class MainThreadContext : System.Threading.SynchronizationContext
        {
            public override void Post(System.Threading.SendOrPostCallback d, object state) { mainThread.Enqueue(() => d(state)); }
            public override System.Threading.SynchronizationContext CreateCopy() { return this; }
        }
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(All).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
            return methods[key] = found;
        }
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            catch (ArgumentException e) { Debug.LogException(e); return null; }
        }
        internal static object Call(object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            return m == null ? null : Invoke(target, m, null);
        }
        internal static void CallMessage(object target, string name, object value)
        {
            var m = FindMethod(target.GetType(), name, value != null ? 1 : 0) ?? FindMethod(target.GetType(), name, value != null ? 0 : 1);
            if (m == null) return;
            var ps = m.GetParameters();
            object arg = value ?? (ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
            var r = Invoke(target, m, ps.Length == 1 ? new[] { arg } : null);
            if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
        }

        internal static void Step(float deltaTime)
        {
            Http.WaitForReplies();
            Time.Advance(deltaTime);
            Input.BeginFrame();
            while (mainThread.TryDequeue(out var action)) { try { action(); } catch (Exception e) { Debug.LogException(e); } }
            foreach (var b in behaviours.ToArray())
                if (b is MonoBehaviour && !b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; if (Call(b, "Start") is IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e); }
            // Unlike Unity, FixedUpdate runs exactly once per Step, whatever Time.fixedDeltaTime
            // or the step's deltaTime is.
            RunPhase("FixedUpdate");
            RunPhase("Update");
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat < 0) invokes.Remove(inv); else inv.due = Math.Max(inv.due + inv.repeat, Time.time + 1e-5f);
                Call(inv.owner, inv.method);
            }
            RunCoroutines(false);
            RunPhase("LateUpdate");
            GUI.BeginFrame();
            RunPhase("OnGUI");
            GUI.EndFrame();
            RunCoroutines(true);
            var due = pendingDestroys.Where(p => p.Value <= Time.time).ToList();
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
            Input.EndFrame();
        }
        static void RunPhase(string name)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) { var m = FindMethod(b.GetType(), name, 0); if (m != null) Invoke(b, m, null); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed) { c.done = true; break; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y; c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
                return;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || (c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready;
                switch (c.wait)
                {
                    case WaitForEndOfFrame _: ready = true; break;
                    case WaitForSeconds _: ready = Time.time >= c.waitUntil && Time.frameCount > c.waitFrame; break;
                    case Coroutine other: ready = other.done; break;
                    case AsyncOperation op: ready = op.isDone; break;
                    // WaitForFixedUpdate, null and any other yielded value resume in a later frame
                    // after Update, not after FixedUpdate as in Unity.
                    default: ready = Time.frameCount > c.waitFrame; break;
                }
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                var parent = g.transform.parent;
                DestroyTree(g);
                if (parent != null) parent.children.Remove(g.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }
        static void DestroyTree(GameObject g)
        {
            foreach (var c in g.components.ToArray()) DestroyComponent(c);
            foreach (var child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            g.destroyed = true;
            gameObjects.Remove(g);
        }
        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
                foreach (var co in coroutines) if (co.owner == b) co.done = true;
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) { var copy = original.ShallowCopy(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray()) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            if (parent != null) root.transform.SetParent(parent, false);
            if (worldPositionStays) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
            place?.Invoke(root.transform);
            Transform.MarkAsset(root, parent != null && parent.gameObject.asset);
            root.ActivationChanged(false);
            return original is GameObject ? root : map[original];
        }
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { placeholder = source.placeholder, asset = true, tag = source.tag, layer = source.layer, isStatic = source.isStatic };
            g.selfActive = source.activeSelf;
            if (source.transform.GetType() != typeof(Transform)) g.AddComponent(source.transform.GetType());
            map[source] = g; map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition; g.transform.localRotation = source.transform.localRotation; g.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
                g.AttachComponent(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool native = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!native && (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    if (CopyValue(f.GetValue(from), map, native, depth, out var v)) f.SetValue(to, v);
                }
            }
        }
        static bool CopyValue(object value, Dictionary<Object, Object> map, bool native, int depth, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            if (depth > 7) return false;
            var t = value.GetType();
            if (value is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), map, native, depth + 1, out var e)) n.SetValue(e, i);
                result = n; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)value) n.Add(CopyValue(x, map, native, depth + 1, out var e) ? e : null);
                result = n; return true;
            }
            if (t.Assembly == typeof(object).Assembly) return native;
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return native;
            var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, copy, t, map, depth + 1);
            result = copy; return true;
        }

        internal static void Reset()
        {
            foreach (var g in gameObjects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            gameObjects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            while (mainThread.TryDequeue(out _)) { }
            EngineLoop.QuitRequested = false;
            Time.Reset(); Input.Reset(); GUI.Reset(); PlayerPrefs.Reset(); Resources.Reset(); SceneManagement.SceneManager.Reset(); Application.Reset();
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advanced by each Step's deltaTime rather than read from a real clock as in Unity, so it
        /// follows the host's steps, not wall time.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Always equals time here, while Unity counts from the last scene load.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        /// <summary>
        /// Returns deltaTime without smoothing.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            time += deltaTime; unscaledTime += dt; realtimeSinceStartup += dt; frameCount++;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float waitUntil;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// Measured on the stepped realtimeSinceStartup, so the wait ends after enough Step time
        /// has passed, not wall time.
        /// </summary>
        public override bool keepWaiting { get { if (until < 0) until = Time.realtimeSinceStartup + waitTime; if (Time.realtimeSinceStartup < until) return true; until = -1; return false; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool completedRaised;
        Action<AsyncOperation> onCompleted;
        internal bool done;
        public virtual bool isDone { get { return done; } }
        /// <summary>
        /// Only 0 or 1: unlike Unity, no intermediate progress is reported.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed { add { onCompleted += value; if (completedRaised) value(this); } remove { onCompleted -= value; } }
        internal void RaiseCompleted() { done = true; completedRaised = true; onCompleted?.Invoke(this); }
    }
}

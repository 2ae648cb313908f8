// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform, Behaviour, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject and Behaviour in Engine lists and drives the Unity lifecycle from
    /// them. Adding a component or activating an object calls Awake and OnEnable, deactivating
    /// sends OnDisable down the hierarchy, and destroyed objects compare equal to null. Transforms
    /// work out world position, rotation and scale from the parent chain on every read. Objects
    /// made by Placeholder stand in for prefab content that does not exist: where Unity would
    /// answer a lookup with null, they create the missing child, component or serialized field on
    /// demand.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        readonly int instanceId = ++nextId;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return instanceId; }
        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        // Unity moves the object's root to the scene kept across loads.
        public static void DontDestroyOnLoad(Object target) { GameObject go = target as GameObject ?? (target as Component)?.gameObject; if (go != null) go.transform.root.gameObject.kept = true; }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Clone(original, parent, instantiateInWorldSpace, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, null, false, t => { t.position = position; t.rotation = rotation; }); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Clone(original, parent, false, t => { t.position = position; t.rotation = rotation; }); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); typeof(Object).GetField("instanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, ++nextId); return o; }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in Engine.gameObjects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
            }
            return list.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder, asset, kept;
        internal bool selfActive = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag only compares strings; Unity raises
        /// an error for a tag that the project does not define.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; transform = new Transform(); AttachComponent(transform); Engine.gameObjects.Add(this); }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
        internal static GameObject Placeholder(string name, Transform parent)
        {
            var go = new GameObject(name) { placeholder = true };
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public bool activeSelf { get { return selfActive; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy { get { return !asset && !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool activeInTree { get { return !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInTree); } }
        public SceneManagement.Scene scene { get { return kept ? new SceneManagement.Scene { name = "DontDestroyOnLoad" } : SceneManagement.SceneManager.GetActiveScene(); } }
        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            ActivationChanged(was);
        }
        internal void ActivationChanged(bool was) { if (was != activeInHierarchy) Propagate(!was); }
        void Propagate(bool now)
        {
            foreach (var c in components.ToArray()) if (c is Behaviour b) { if (now) b.Activate(); else b.Deactivate(); }
            foreach (var child in transform.children.ToArray()) if (child.gameObject.selfActive) child.gameObject.Propagate(now);
        }

        internal void AttachComponent(Component c) { c.gameObject = this; components.Add(c); if (c is Behaviour b) Engine.behaviours.Add(b); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(transform)) return transform;
                var t = (Transform)Activator.CreateInstance(componentType, true);
                t.CopyFrom(transform);
                components[components.IndexOf(transform)] = t; t.gameObject = this; transform = t;
                return t;
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (placeholder && c is MonoBehaviour) FillPlaceholderFields(c);
            if (c is Behaviour b && activeInHierarchy) b.Activate();
            return c;
        }

        /// <summary>A placeholder's script gets what its prefab would hold: its empty serialized object and
        /// component references become placeholder children of the field's name, its arrays empty.</summary>
        void FillPlaceholderFields(Component c)
        {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) continue;
                    if (f.FieldType == typeof(GameObject)) f.SetValue(c, Placeholder(f.Name, transform));
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) f.SetValue(c, Placeholder(f.Name, transform).GetOrAdd(f.FieldType));
                    else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
        }

        Component Search(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        internal Component GetOrAdd(Type type)
        {
            var c = Search(type);
            if (c == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface) c = AddComponent(type);
            return c;
        }
        /// <summary>
        /// On a placeholder, a missing component is added and returned; Unity returns null when the
        /// object lacks the component.
        /// </summary>
        public T GetComponent<T>() { return (T)(object)GetOrAdd(typeof(T)); }
        public Component GetComponent(Type type) { return GetOrAdd(type); }
        public T[] GetComponents<T>() { return components.Where(c => c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInTree) yield break;
            yield return this;
            foreach (var child in transform.children.ToArray()) foreach (var g in child.gameObject.Tree(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var g in Tree(includeInactive)) { var c = g.Search(type); if (c != null) return c; }
            // When nothing in the tree matches, a placeholder adds the component to itself instead
            // of returning null as Unity does.
            return placeholder ? GetOrAdd(type) : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray(); }
        IEnumerable<GameObject> Ancestors(bool includeInactive) { for (var t = transform; t != null; t = t.parent) if (includeInactive || t.gameObject.activeInTree) yield return t.gameObject; }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public T GetComponentInParent<T>(bool includeInactive) { return Ancestors(includeInactive).Select(g => g.Search(typeof(T))).Where(c => c != null).Cast<T>().FirstOrDefault(); }
        public Component GetComponentInParent(Type type) { return Ancestors(false).Select(g => g.Search(type)).FirstOrDefault(c => c != null); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Ancestors(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }

        public bool CompareTag(string tag) { return this.tag == tag; }
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        /// <summary>
        /// options is ignored, so no error is logged when nothing receives the message; Unity logs
        /// one under RequireReceiver, which the shorter overloads pass.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray()) if (!c.destroyed) Engine.CallMessage(c, methodName, value);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { foreach (var g in Tree(false).ToArray()) g.SendMessage(methodName, parameter, options); }

        static IEnumerable<GameObject> Roots() { return Engine.gameObjects.Where(g => g.transform.parent == null && !g.asset && !g.destroyed).ToArray(); }
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            // An instance ("...(Clone)") is never held by a scene: none found is null, as in Unity.
            if (parts.Length == 1) { var found = Engine.gameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); if (found != null || name.EndsWith("(Clone)")) return found; }
            // Unity returns null here, but a root that is not found is created as a placeholder,
            // and Transform.Find creates any missing segment of the rest of the path.
            var root = Roots().FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy) ?? Placeholder(parts[0], null);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return gameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return gameObject.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObject.GetComponentsInParent<T>(includeInactive); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { gameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        internal bool awoken, started, enableCalled;
        internal bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy)
                {
                    if (value && !enableCalled) { enableCalled = true; Engine.Call(this, "OnEnable"); }
                    else if (!value && enableCalled) { enableCalled = false; Engine.Call(this, "OnDisable"); }
                }
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }
        internal void Activate()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Engine.Call(this, "Awake"); }
            if (isEnabled && !enableCalled && !destroyed && gameObject.activeInHierarchy) { enableCalled = true; Engine.Call(this, "OnEnable"); }
        }
        internal void Deactivate()
        {
            if (enableCalled) { enableCalled = false; Engine.Call(this, "OnDisable"); }
            if (this is MonoBehaviour m) m.StopAllCoroutines();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;
        public static void print(object message) { Debug.Log(message); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true; }
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return Engine.invokes.Any(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public int hierarchyCapacity { get; set; } = 64;
        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
            parentTransform = t.parentTransform; if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(t)] = this;
            children.AddRange(t.children); foreach (var c in children) c.parentTransform = this;
        }
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) { p.children.Add(this); if (p.gameObject.asset) MarkAsset(gameObject, true); }
            if (worldPositionStays) { position = pos; rotation = rot; Vector3 ps = p == null ? Vector3.one : p.lossyScale; localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z)); }
            gameObject.ActivationChanged(was);
        }
        internal static void MarkAsset(GameObject g, bool value) { g.asset = value; foreach (var c in g.transform.children) MarkAsset(c.gameObject, value); }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public Transform root { get { var t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index)
        {
            // A placeholder holds the children its prefab would: a missing one is made on lookup.
            while (gameObject.placeholder && index >= children.Count) GameObject.Placeholder("Child" + children.Count, this);
            return children[index];
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                // A missing child is created as a placeholder and the walk goes on, so this Find
                // never returns null; Unity returns null for a path it cannot resolve.
                t = t.children.FirstOrDefault(c => c.name == part) ?? GameObject.Placeholder(part, t).transform;
            }
            return t;
        }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTransform) if (t == p) return true; return false; }
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
        public void SetSiblingIndex(int index) { if (parentTransform == null) return; var l = parentTransform.children; l.Remove(this); l.Insert(Math.Max(0, Math.Min(index, l.Count)), this); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p) { var s = lossyScale; var v = Quaternion.Inverse(rotation) * (p - position); return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z)); }
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// anchoredPosition is just the x and y of localPosition, ignoring anchors and pivot, and
        /// sizeDelta only stores its value; in Unity both are measured against the anchors and
        /// drive the rect's layout.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Call(o, "Awake"); Engine.Call(o, "OnEnable");
            return o;
        }
    }
}

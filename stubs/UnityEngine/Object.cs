// Stand-in for the game engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour), written from the calls in src/. Not the engine: object lifetime, activation,
// component lookup, deep-copy Instantiate and messages, run by EngineRuntime's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal readonly int instanceId = nextId++;
        internal bool destroyed;
        string objName;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        public int GetInstanceID() { return instanceId; }

        internal bool IsAlive { get { return !destroyed; } }

        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive; }
        public override int GetHashCode() { return instanceId; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            EngineRuntime.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, so an asset is destroyed like any other object;
        /// Unity refuses to destroy an asset unless it is true and logs an error.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            obj.DestroyNow();
        }
        public static void DontDestroyOnLoad(Object target)
        {
            // A child here makes its whole root hierarchy kept across scene loads; Unity expects a
            // root object, or a component on one, and logs a warning for a child.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.KeepOnLoad();
        }

        internal virtual void DestroyNow() { destroyed = true; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, null, null, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation, true); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, position, rotation, true); }
        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, null, null, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, null, null, instantiateInWorldSpace); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, position, rotation, true); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, position, rotation, true); }

        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched here, in the order EngineRuntime.AllComponents yields
            // them, so a GameObject or other non-component type gives null; Unity's search can
            // also return GameObjects and other loaded objects of the type.
            foreach (Component c in EngineRuntime.AllComponents())
                if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (Component c in EngineRuntime.AllComponents())
                if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) list.Add(c);
            return list.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }

        // Assets and placeholders: an asset is not part of any scene and gets no messages.
        internal virtual Object CloneAsset() { return MemberwiseCloneWithNewId(); }
        internal Object MemberwiseCloneWithNewId()
        {
            var copy = (Object)MemberwiseClone();
            typeof(Object).GetField("instanceId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(copy, nextId++);
            return copy;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool isPlaceholder;
        internal bool isWhole;
        internal Scene sceneRef;
        Transform tf;
        public HideFlags hideFlags;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object here gets a RectTransform, so a check such as transform is
            // RectTransform holds for all of them; Unity gives a new GameObject a plain Transform.
            tf = new RectTransform();
            AttachComponent(tf);
            sceneRef = EngineRuntime.SceneForNewObjects;
            EngineRuntime.AddRoot(this);
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool asAsset) : this(name)
        {
            if (asAsset) MakeAsset();
        }

        // An asset belongs to no scene: its scene is not valid and has no name or path.
        internal void MakeAsset()
        {
            isAsset = true;
            sceneRef = default;
            EngineRuntime.RemoveRoot(this);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Scene scene { get { return transform.root.gameObject.sceneRef; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset) return false;
                for (Transform t = tf; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfFlag || t.gameObject.isAsset) return false;
                return true;
            }
        }
        internal bool InAssetTree
        {
            get { for (Transform t = tf; t != null; t = t.parent) if (t.gameObject.isAsset) return true; return false; }
        }
        internal bool PlaceholderTree
        {
            get { for (Transform t = tf; t != null && !t.gameObject.isWhole; t = t.parent) if (t.gameObject.isPlaceholder) return true; return false; }
        }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (before != after) EngineRuntime.HierarchyActivationChanged(this, after);
        }

        internal void AttachComponent(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tf;
            var c = NewComponent(type);
            c.name = name;
            AttachComponent(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && GetComponentNoCreate(r) == null && !r.IsAbstract) AddComponent(r);
            EngineRuntime.ComponentAdded(c);
            return c;
        }

        // A script with no parameterless constructor is made without one of its own, as the
        // engine makes it; the engine's part of it is still set up.
        static Component NewComponent(Type type)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (type.GetConstructor(any, null, Type.EmptyTypes, null) != null) return (Component)Activator.CreateInstance(type, true);
            object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Type t = type.BaseType;
            while (t.GetConstructor(any, null, Type.EmptyTypes, null) == null) t = t.BaseType;
            t.GetConstructor(any, null, Type.EmptyTypes, null).Invoke(c, null);
            return (Component)c;
        }

        internal Component GetComponentNoCreate(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // A placeholder (a blank prefab, or an object the host puts in a scene for a missing scene
        // file) makes the component the code asks for, as the missing prefab would have held it.
        public Component GetComponent(Type type)
        {
            Component found = GetComponentNoCreate(type);
            if (found == null && PlaceholderTree && !destroyed && CanCreate(type)) found = AddComponent(type);
            return found;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string typeName)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == typeName) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }

        internal static bool CanCreate(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).ConvertAll(c => (T)(object)c).ToArray(); }
        internal List<Component> GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            if (all.Length > 0) return all[0];
            return GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }
        internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeInHierarchy && !InAssetTree) return;
            if (!includeInactive && !activeSelfFlag) return;
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
            foreach (Transform child in tf.children.ToArray()) child.gameObject.CollectInChildren(type, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tf; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy && !t.gameObject.InAssetTree) continue;
                Component c = t.gameObject.GetComponentNoCreate(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            // Inactive ancestors are included here; Unity's GetComponentsInParent without
            // includeInactive skips components on inactive objects.
            for (Transform t = tf; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents(typeof(T))) list.Add((T)(object)c);
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = tf; t != null; t = t.parent) received |= Messages.Send(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object parameter)
        {
            if (!activeInHierarchy) return false;
            bool received = Messages.Send(this, methodName, parameter);
            foreach (Transform child in tf.children.ToArray()) received |= child.gameObject.Broadcast(methodName, parameter);
            return received;
        }

        public static GameObject Find(string name)
        {
            bool path = name.Contains("/");
            foreach (GameObject root in EngineRuntime.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (path)
                {
                    string n = name.TrimStart('/');
                    int slash = n.IndexOf('/');
                    if (root.name == n.Substring(0, slash))
                    {
                        Transform t = root.transform.FindNoCreate(n.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                    continue;
                }
                GameObject found = FindActiveByName(root, name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindActiveByName(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform c in go.tf.children.ToArray())
            {
                GameObject f = FindActiveByName(c.gameObject, name);
                if (f != null) return f;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        // The newest roots first: the engine finds the most recently activated tagged object first,
        // a loaded scene's before one kept from the boot scene.
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag just gives an empty array here, and so null from
            // FindGameObjectWithTag and FindWithTag; Unity throws a UnityException for a tag that
            // is not defined.
            var list = new List<GameObject>();
            var roots = new List<GameObject>(EngineRuntime.Roots());
            roots.Reverse();
            foreach (GameObject root in roots) CollectTag(root, tag, list);
            return list.ToArray();
        }
        static void CollectTag(GameObject go, string tag, List<GameObject> list)
        {
            if (!go.activeInHierarchy) return;
            if (go.tag == tag) list.Add(go);
            foreach (Transform c in go.tf.children.ToArray()) CollectTag(c.gameObject, tag, list);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Nothing here assigns a mesh to the MeshFilter or a material to the MeshRenderer, as
            // Unity does for a primitive; the colliders chosen match Unity's, a cylinder's capsule
            // collider included.
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Plane: case PrimitiveType.Quad: go.AddComponent<MeshCollider>(); break;
                default: go.AddComponent<BoxCollider>(); break;
            }
            return go;
        }

        internal void KeepOnLoad()
        {
            sceneRef = EngineRuntime.DontDestroyScene;
        }

        // The whole hierarchy is disabled, then destroyed parent first: a script's OnDestroy still
        // finds the children in place.
        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) EngineRuntime.DisableComponents(this);
            TearDown();
        }

        void TearDown()
        {
            foreach (Component c in components.ToArray()) c.DestroyComponent(false);
            foreach (Transform child in tf.children.ToArray()) child.gameObject.TearDown();
            if (tf.parent != null) tf.parent.children.Remove(tf);
            EngineRuntime.RemoveRoot(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return go.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform here destroys its whole GameObject; Unity refuses to destroy
            // a Transform and logs an error saying to destroy the GameObject instead.
            if (this is Transform) { go?.DestroyNow(); return; }
            bool wasActive = go != null && go.activeInHierarchy;
            if (wasActive && this is Behaviour b && b.enabled) EngineRuntime.CallDisable(b);
            DestroyComponent(wasActive);
            go?.components.Remove(this);
        }

        internal void DestroyComponent(bool wasActive)
        {
            if (destroyed) return;
            if (this is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken) EngineRuntime.CallMessage(mb, "OnDestroy");
            }
            OnComponentDestroyed();
            EngineRuntime.ComponentRemoved(this);
            destroyed = true;
        }
        internal virtual void OnComponentDestroyed() { }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go != null && go.activeInHierarchy && !destroyed) EngineRuntime.EnabledChanged(this, value);
            }
        }
        internal void SetEnabledSilently(bool value) { enabledFlag = value; }
        public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<EngineRuntime.PendingInvoke> invokes = new List<EngineRuntime.PendingInvoke>();
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.Routine == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.MethodName == methodName) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) { EngineRuntime.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineRuntime.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking() { return invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return invokes.Exists(i => i.method == methodName); }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length != paramCount || m.IsGenericMethodDefinition) continue;
                    found = m;
                    break;
                }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        // Calls methodName on every MonoBehaviour of go that has it (with the value when it takes one).
        internal static bool Send(GameObject go, string methodName, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), methodName, 1);
                object[] args = null;
                if (m != null) args = new[] { Convert(value, m.GetParameters()[0].ParameterType) };
                else m = FindMethod(c.GetType(), methodName, 0);
                if (m == null) continue;
                received = true;
                EngineRuntime.Guard(() =>
                {
                    object r = m.Invoke(mb, args);
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }, mb);
            }
            return received;
        }

        internal static object Convert(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (to.IsPrimitive || to == typeof(decimal)))
                return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
    }
}

// Stand-in for the game engine's Instantiate: a deep copy of an object's hierarchy with the
// "(Clone)" suffix. Scripts' serialized fields (public or [SerializeField]) are copied, references
// into the copied hierarchy point at the copies, and the copies wake when all are in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Asset objects are cloned through CloneAsset. For a game object or component, the whole tree
    /// is built first, with every original mapped to its copy. The root is then placed under the
    /// parent, and only then are serialized field values filled in, so references into the tree
    /// resolve to the copies and wakes wait until the end.
    /// </summary>
    internal static class Cloner
    {
        static readonly Assembly engineAssembly = typeof(Cloner).Assembly;

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldStays)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            EngineRuntime.BeginDeferredWake();
            GameObject root;
            try
            {
                root = CopyTree(sourceGo, map);
                root.name = sourceGo.name + "(Clone)";
                Transform rt = root.transform;
                if (parent != null)
                {
                    if (worldStays && !position.HasValue)
                    {
                        rt.SetParent(parent, false);
                        rt.position = sourceGo.transform.position;
                        rt.rotation = sourceGo.transform.rotation;
                    }
                    else rt.SetParent(parent, false);
                }
                if (position.HasValue) rt.position = position.Value;
                if (rotation.HasValue) rt.rotation = rotation.Value;
                foreach (var pair in map) if (pair.Key is Component src) CopyFields((Component)pair.Value, src, map);
            }
            finally { EngineRuntime.EndDeferredWake(); }
            if (original is Component) return map[original];
            return root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.isPlaceholder = src.isPlaceholder;
            go.isWhole = src.isWhole;
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            go.transform.CopyLocalFrom(src.transform);
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.name = go.name;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                go.AttachComponent(copy);
                map[c] = copy;
                EngineRuntime.ComponentAdded(copy);
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Component dst, Component src, Dictionary<Object, Object> map)
        {
            if (src is Transform) { CopyEngineFields(typeof(RectTransform), dst, src, map); return; }
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == engineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        var from = (Events.UnityEventBase)f.GetValue(src);
                        var to = (Events.UnityEventBase)f.GetValue(dst);
                        if (from != null && to != null)
                            foreach (var p in from.persistent) to.persistent.Add(((Object)CopyValue(p.target, map, 0), p.method));
                        continue;
                    }
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        static void CopyEngineFields(Type t, Component dst, Component src, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsInterface || t.IsAbstract) return false;
            if (t.Assembly == engineAssembly && t.IsValueType) return true;
            return t.IsSerializable;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 8) return value;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            // Engine-defined classes that are not Objects are shared with the original here,
            // unlike Unity, which gives the copy its own instance of each serialized value of such
            // a class.
            if (t.IsValueType || t.Assembly == engineAssembly || !t.IsSerializable) return value;
            object inst = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            // Every instance field of a nested object is copied here, including private ones
            // without SerializeField, whereas Unity carries over only public and SerializeField
            // fields and leaves the rest at their initial values.
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(inst, CopyValue(f.GetValue(value), map, depth + 1));
            return inst;
        }
    }
}

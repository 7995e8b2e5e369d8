// Stand-in for the engine's Object.Instantiate (Unity engine): clones a GameObject hierarchy with all its
// components, copying every instance field and re-pointing references into the original hierarchy to the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null) return CloneAsset(original);
            GameObject source = go ?? comp.gameObject;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component[]> pairs = new List<Component[]>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            if (!(root.transform is RectTransform))
            {
                // A clone of a child object keeps its world place; a UI clone keeps its anchored values.
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }

            foreach (Component[] p in pairs) CopyFields(p[0], p[1], map);

            // Built inactive; now it takes the original's flag, running Awake/OnEnable if that makes it active.
            root.SetActive(source.activeSelf);
            return go != null ? (Object)root : (Object)map[comp];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
        {
            Transform st = source.transform;
            GameObject clone = new GameObject(source.name, st is RectTransform);
            clone.layer = source.layer;
            if (parent == null) clone.activeSelfField = false;
            else
            {
                clone.activeSelfField = source.activeSelfField;
                clone.transform.parentField = parent;
                parent.children.Add(clone.transform);
            }
            map[source] = clone;
            map[st] = clone.transform;
            CopyTransform(st, clone.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(cc);
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)cc).enabledField = b.enabledField;
                map[c] = cc;
                pairs.Add(new[] { c, cc });
            }
            foreach (Transform child in st.children) CloneTree(child.owner, clone.transform, map, pairs);
            return clone;
        }

        private static void CopyTransform(Transform from, Transform to)
        {
            RectTransform rf = from as RectTransform, rt = to as RectTransform;
            if (rf != null && rt != null)
            {
                rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax;
                rt.pivot = rf.pivot;
                rt.sizeDelta = rf.sizeDelta;
                rt.anchoredPosition3D = rf.anchoredPosition3D;
            }
            else to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
        }

        // The fields declared below the engine's own base classes (Component, Behaviour, MonoBehaviour).
        private static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        /// <summary>
        /// Unlike the engine, which copies only serialized fields and leaves the rest at their
        /// field-initializer values, this copies every instance field, private and [NonSerialized]
        /// ones included, so a clone also takes the original's runtime state.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, Map(f.GetValue(from), map));
        }

        // A value for the clone: objects of the original hierarchy become their clones; arrays and collections
        // are copied; [Serializable] plain objects are deep-copied; events and delegates (runtime listeners)
        // are not carried over, as in the engine.
        private static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            Type t = v.GetType();
            if (v is Object) return v;
            if (v is Delegate) return null;
            if (IsUnityEvent(t)) return Activator.CreateInstance(t, true);
            if (t.IsValueType) return CopyStruct(v, map);
            Array a = v as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                map[v] = copy;
                if (!t.GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
                return copy;
            }
            // List, HashSet and Dictionary fields are all copied here, but the engine does not
            // serialize HashSet or Dictionary, so in the engine such fields on a clone keep only
            // what their initializer gives.
            if (t.IsGenericType)
            {
                Type g = t.GetGenericTypeDefinition();
                if (g == typeof(List<>) || g == typeof(HashSet<>))
                {
                    object copy = Activator.CreateInstance(t);
                    map[v] = copy;
                    MethodInfo add = t.GetMethod("Add");
                    foreach (object e in (IEnumerable)v) add.Invoke(copy, new[] { Map(e, map) });
                    return copy;
                }
                if (g == typeof(Dictionary<,>))
                {
                    IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                    map[v] = copy;
                    foreach (DictionaryEntry e in (IDictionary)v) copy[Map(e.Key, map)] = Map(e.Value, map);
                    return copy;
                }
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System."))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        // Structs are copied field by field only when they hold references that may need re-pointing.
        private static object CopyStruct(object v, Dictionary<object, object> map)
        {
            FieldInfo[] fields = Fields(v.GetType());
            bool plain = true;
            foreach (FieldInfo f in fields) if (!f.FieldType.IsValueType || !f.FieldType.IsPrimitive && !f.FieldType.IsEnum) { plain = false; break; }
            if (plain) return v;
            object copy = v; // boxed copy
            foreach (FieldInfo f in fields) f.SetValue(copy, Map(f.GetValue(v), map));
            return copy;
        }

        internal static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.Events.UnityEventBase") return true;
            return false;
        }

        // Textures, materials and other non-scene objects: a field-by-field copy (arrays copied).
        private static Object CloneAsset(Object original)
        {
            // Only array fields get their own copy, so a List, dictionary or nested object in the
            // asset stays shared between original and copy; the engine's Instantiate gives the
            // copy its own serialized data.
            Object copy = (Object)memberwiseClone.Invoke(original, null);
            copy.NewIdentity();
            for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Array a = f.GetValue(original) as Array;
                    if (a != null) f.SetValue(copy, a.Clone());
                }
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}

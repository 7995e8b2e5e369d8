// Stand-in for UnityEngine.GameObject (Unity engine): components, active flags (self and in hierarchy), layer;
// AddComponent and SetActive run the components' Awake/OnEnable/OnDisable as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no tag, CompareTag, GetComponents, SendMessage or static Find members, all of
    /// which the engine's GameObject offers.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;

        public GameObject() : this("New Game Object") { }
        /// <summary>
        /// The engine's GameObject(string name, params Type[] components) constructor is absent
        /// from this stub.
        /// </summary>
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            t.owner = this;
            transformField = t;
            components.Add(t);
            Engine.Register(this);
        }

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformField; t != null; t = t.parentField)
                    if (!t.owner.activeSelfField) return false;
                return !destroyed;
            }
        }

        /// <summary>
        /// Any int is stored as the layer here, while the engine logs an error for values outside 0
        /// to 31.
        /// </summary>
        public int layer { get; set; }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return transformField; } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                if (now) Engine.ActivateTree(this);
                else Engine.DeactivateTree(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformField;
            if (type == typeof(RectTransform)) return ToRectTransform();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy)
            {
                c.EngineAwake();
                if (c.IsAlive && activeInHierarchy) c.EngineEnable();
            }
            return c;
        }

        // Adds a component without running anything (scene building and cloning).
        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.Register(c);
        }

        // Swaps the plain Transform for a RectTransform, keeping its place and values (as the engine does).
        internal RectTransform ToRectTransform()
        {
            RectTransform existing = transformField as RectTransform;
            if (existing != null) return existing;
            Transform old = transformField;
            RectTransform rt = new RectTransform();
            rt.owner = this;
            rt.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children) child.parentField = rt;
            Vector3 p = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.localPosition = p;
            components[components.IndexOf(old)] = rt;
            transformField = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transformField.children)
            {
                found = child.owner.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            foreach (Transform child in go.transformField.children)
                CollectInChildren(child.owner, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; t != null; t = t.parentField)
            {
                if (!t.owner.activeInHierarchy) continue;
                T found = t.owner.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Destroys the whole hierarchy: OnDisable where enabled, then OnDestroy, then detaches it.
        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Engine.DeactivateTree(this);
            DestroyTree(this);
            Transform t = transformField;
            if (t.parentField != null) t.parentField.children.Remove(t);
            t.parentField = null;
        }

        // A parent's OnDestroy runs before its children's, so it still finds them under it.
        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && !c.destroyed) c.EngineDestroy();
                c.destroyed = true;
                Engine.Unregister(c);
            }
            foreach (Transform child in go.transformField.children.ToArray()) DestroyTree(child.owner);
            go.destroyed = true;
            Engine.Unregister(go);
        }
    }
}

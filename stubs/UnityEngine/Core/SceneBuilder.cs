// Stand-in only (not engine API): builds a scene from its root component the way the engine's scene file
// would fill serialized fields, then activates it (Awake/OnEnable depth first), in two steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class SceneBuilder
    {
        private const int MaxDepth = 8;

        // An inactive root GameObject with the component, its serialized fields filled; no Awake yet.
        public static T Build<T>() where T : Component { return (T)Build(typeof(T)); }

        public static Component Build(Type rootType)
        {
            GameObject root = new GameObject(rootType.Name);
            root.activeSelfField = false;
            Component c = root.AddComponent(rootType);
            new Filler().FillObject(root);
            return c;
        }

        // Adds to a built scene, before it is activated, a child of parent holding a component of the given
        // type, filled like the rest: the scene's instance of a project type is reused (e.g. a prefab in a list).
        public static T AddChild<T>(Transform parent) where T : Component
        {
            Filler filler = new Filler();
            Transform root = parent;
            while (root.parent != null) root = root.parent;
            filler.Seed(root);
            Transform t = Filler.NewChild(typeof(T).Name, parent.gameObject);
            T c = (T)t.gameObject.AddComponent(typeof(T));
            filler.FillObject(t.gameObject);
            return c;
        }

        // Activates the root: Awake and OnEnable run depth first, as on scene load.
        public static void Activate(Component root) { root.gameObject.SetActive(true); }

        private sealed class Filler
        {
            // The one instance of each project component type in this scene.
            private readonly Dictionary<Type, Component> built = new Dictionary<Type, Component>();
            private readonly Assembly engine = typeof(Object).Assembly;

            internal void Seed(Transform t)
            {
                Register(t.gameObject);
                foreach (Transform child in t) Seed(child);
            }

            private void Register(GameObject go)
            {
                foreach (Component c in go.components)
                    if (c.GetType().Assembly != engine && !built.ContainsKey(c.GetType())) built[c.GetType()] = c;
            }

            internal void FillObject(GameObject go)
            {
                Register(go);
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform)) Fill(c, go, 0);
            }

            // Fills the null serialized fields of a component or of a [Serializable] object it holds.
            private void Fill(object target, GameObject holder, int depth)
            {
                if (depth > MaxDepth) return;
                foreach (FieldInfo f in SerializedFields(target.GetType()))
                {
                    object value = f.GetValue(target);
                    if (value == null)
                    {
                        value = Create(f.FieldType, f.Name, holder, depth);
                        if (value != null) f.SetValue(target, value);
                    }
                    else if (IsSerializableClass(value.GetType()))
                        Fill(value, holder, depth + 1);
                }
            }

            private object Create(Type type, string name, GameObject holder, int depth)
            {
                if (type == typeof(GameObject)) return NewChild(name, holder).gameObject;
                if (typeof(Component).IsAssignableFrom(type))
                {
                    if (type.IsAbstract) type = OnlyConcreteSubclass(type);
                    if (type == null || type.ContainsGenericParameters) return null;
                    Component existing;
                    if (type.Assembly != engine && built.TryGetValue(type, out existing)) return existing;
                    Transform t = NewChild(name, holder);
                    if (typeof(Transform).IsAssignableFrom(type)) return t;
                    Component c = t.gameObject.AddComponent(type);
                    FillObject(t.gameObject);
                    return c;
                }
                if (typeof(Object).IsAssignableFrom(type))
                {
                    Object art = CreateArt(type);
                    if (art != null) art.name = name;
                    return art;
                }
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
                if (IsSerializableClass(type) || (Cloner.IsUnityEvent(type) && !type.IsAbstract))
                {
                    object o;
                    try { o = Activator.CreateInstance(type, true); }
                    catch (MissingMethodException) { return null; }
                    Fill(o, holder, depth + 1);
                    return o;
                }
                return null;
            }

            // An abstract field holds the one concrete class of its assembly that derives from it, if only one does.
            private static Type OnlyConcreteSubclass(Type type)
            {
                List<Type> found = new List<Type>();
                foreach (Type t in type.Assembly.GetTypes())
                    if (!t.IsAbstract && type.IsAssignableFrom(t)) found.Add(t);
                return found.Count == 1 ? found[0] : null;
            }

            internal static Transform NewChild(string name, GameObject holder)
            {
                GameObject go = new GameObject(name, true);
                RectTransform rt = (RectTransform)go.transform;
                rt.parentField = holder.transform;
                holder.transform.children.Add(rt);
                rt.Stretch();
                return rt;
            }

            private static bool IsSerializableClass(Type t)
            {
                return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                    && t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System.");
            }

            // Public or [SerializeField] instance fields, not [NonSerialized] or readonly, base classes first.
            private static List<FieldInfo> SerializedFields(Type type)
            {
                List<Type> chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                List<FieldInfo> list = new List<FieldInfo>();
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                    }
                return list;
            }
        }

        // A blank placeholder for art the scene would hold.
        public static Object CreateArt(Type type)
        {
            if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(1, 1);
            if (type == typeof(RenderTexture)) return new RenderTexture(1, 1, 0);
            if (type == typeof(Material)) return new Material((Shader)CreateArt(typeof(Shader)));
            if (type.IsAbstract) return null;
            try { return (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException)
            {
                Object o = (Object)RuntimeHelpers.GetUninitializedObject(type);
                o.NewIdentity();
                return o;
            }
        }
    }
}

// Stand-in for UnityEngine.Object (Unity engine): base of every engine object; == null once destroyed
// (or, for a component, when it was never attached to a GameObject).
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId = 1;
        private int instanceId = nextId++;
        private string objectName = "";
        internal bool destroyed;
        internal bool destroyPending;

        // Alive: not destroyed; components also need a GameObject.
        internal virtual bool IsAlive { get { return !destroyed; } }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }
        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || !a.IsAlive;
            bool bNull = ReferenceEquals(b, null) || !b.IsAlive;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.IsAlive; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !IsAlive); }
        public override int GetHashCode() { return instanceId; }

        // Clones a GameObject or a component's whole GameObject (see Cloner); other objects are copied field by field.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (ReferenceEquals(original, null) || !original.IsAlive)
                throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Cloner.Clone(original);
        }

        // Marks for destruction at the end of the current frame.
        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || !obj.IsAlive || obj.destroyPending) return;
            obj.destroyPending = true;
            Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (ReferenceEquals(obj, null) || !obj.IsAlive) return;
            obj.DestroyNow();
        }

        // Scenes are not unloaded by the stand-in, so nothing to do.
        public static void DontDestroyOnLoad(Object target) { }

        internal virtual void DestroyNow() { destroyed = true; }

        // A copy made by Instantiate gets its own id and is alive.
        internal void NewIdentity() { instanceId = nextId++; destroyed = false; destroyPending = false; }
    }
}

// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): components attached to a
// GameObject; MonoBehaviour messages (Awake, Start, Update...) are found by reflection as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine Component's tag, CompareTag, GetComponents and SendMessage members are absent
    /// from this stub.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;

        internal override bool IsAlive { get { return !destroyed && !ReferenceEquals(owner, null) && !owner.destroyed; } }
        internal override string GetName() { return ReferenceEquals(owner, null) ? base.GetName() : owner.name; }
        internal override void SetName(string value) { if (ReferenceEquals(owner, null)) base.SetName(value); else owner.name = value; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return ReferenceEquals(owner, null) ? null : owner.transform; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

        // Life-cycle hooks the engine calls; MonoBehaviour sends them on as messages.
        internal virtual void EngineAwake() { awoken = true; }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
        internal virtual bool EnabledFlag { get { return true; } }

        // Destroying a component alone (not its GameObject).
        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform) { Debug.LogError("Destroying the Transform component is not permitted."); destroyPending = false; return; }
            if (!ReferenceEquals(owner, null) && owner.activeInHierarchy) EngineDisable();
            if (awoken) EngineDestroy();
            destroyed = true;
            if (!ReferenceEquals(owner, null)) owner.components.Remove(this);
            Engine.Unregister(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool enabledState; // OnEnable was sent and OnDisable not yet

        internal override bool EnabledFlag { get { return enabledField; } }

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (!IsAlive) return;
                if (value && awoken && owner.activeInHierarchy) EngineEnable();
                else if (!value) EngineDisable();
            }
        }

        public bool isActiveAndEnabled { get { return IsAlive && enabledField && owner.activeInHierarchy; } }

        internal override void EngineEnable() { if (enabledField && !enabledState) enabledState = true; }
        internal override void EngineDisable() { enabledState = false; }
    }

    /// <summary>
    /// This stub has no Invoke, InvokeRepeating, StopCoroutine or public StopAllCoroutines, which
    /// the engine's MonoBehaviour has. Coroutines end here only when they finish, when the
    /// behaviour is destroyed or when its object goes inactive.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!IsAlive || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            c.Advance();
            return c;
        }

        internal void StopAllCoroutinesInternal()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
            coroutines.Clear();
        }

        internal override void EngineAwake()
        {
            if (awoken) return;
            awoken = true;
            Messages.Send(this, Messages.Awake);
        }

        internal override void EngineEnable()
        {
            if (!enabledField || enabledState) return;
            enabledState = true;
            Messages.Send(this, Messages.OnEnable);
        }

        internal override void EngineDisable()
        {
            if (!enabledState) return;
            enabledState = false;
            Messages.Send(this, Messages.OnDisable);
        }

        internal override void EngineDestroy()
        {
            StopAllCoroutinesInternal();
            Messages.Send(this, Messages.OnDestroy);
        }
    }

    // Finds and calls the engine's messages on MonoBehaviours (any visibility, nearest declaration wins).
    internal static class Messages
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5,
            OnDisable = 6, OnDestroy = 7, OnTriggerEnter = 8, OnTriggerExit = 9;
        private static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate",
            "OnDisable", "OnDestroy", "OnTriggerEnter", "OnTriggerExit" };
        private static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();

        internal static MethodInfo[] For(Type type)
        {
            MethodInfo[] found;
            if (cache.TryGetValue(type, out found)) return found;
            found = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                Type[] args = i >= OnTriggerEnter ? new[] { typeof(Collider) } : Type.EmptyTypes;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                    if (m != null) { found[i] = m; break; }
                }
            }
            cache[type] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour b, int message) { return For(b.GetType())[message] != null; }

        // Calls the message if the behaviour has it; an exception is logged and the caller goes on.
        internal static void Send(MonoBehaviour b, int message, object arg = null)
        {
            MethodInfo m = For(b.GetType())[message];
            if (m == null) return;
            try
            {
                // Any message that returns an IEnumerator, Awake included, is started as a
                // coroutine here, while the engine does not run Awake as a coroutine.
                object result = m.Invoke(b, arg == null ? null : new[] { arg });
                IEnumerator routine = result as IEnumerator;
                if (routine != null && b.IsAlive && b.gameObject.activeInHierarchy) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

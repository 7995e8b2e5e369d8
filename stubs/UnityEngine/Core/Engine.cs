// Stand-in only (not engine API): the player loop that drives the engine stand-in, frame by frame.
// One frame: input queue, Time, Start, one FixedUpdate (none while timeScale is 0) with trigger events,
// Start for new components, Update, coroutines, TweenUpdate, particles, LateUpdate, end of frame (WaitForEndOfFrame,
// then pending Destroys). Every callback is wrapped: an exception goes to Debug.LogException.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<SphereCollider> colliders = new List<SphereCollider>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool inStep, inEndOfFrame;
        private static bool quitRequested, dirty;

        // DOTween's stand-in advances its tweens here, after coroutines and before LateUpdate.
        public static event Action TweenUpdate;

        public static bool QuitRequested { get { return quitRequested; } }
        internal static void RequestQuit() { quitRequested = true; }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            inStep = true;
            try
            {
                Input.BeginFrame();
                Time.Advance();
                RunStarts();
                // Runs exactly one FixedUpdate per frame whenever timeScale is above 0, whatever
                // the frame's deltaTime. Unity instead runs zero, one or several fixed steps per
                // frame, according to accumulated time and Time.fixedDeltaTime.
                if (Time.timeScale > 0f)
                {
                    Time.inFixedStep = true;
                    try
                    {
                        Run(Messages.FixedUpdate);
                        Physics.StepTriggers();
                    }
                    finally { Time.inFixedStep = false; }
                }
                RunStarts();
                Run(Messages.Update);
                Coroutine.RunFrame();
                Action tweens = TweenUpdate;
                if (tweens != null)
                    foreach (Action a in tweens.GetInvocationList())
                    {
                        try { a(); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                AdvanceParticles();
                Run(Messages.LateUpdate);
                inEndOfFrame = true;
                Coroutine.RunEndOfFrame();
                ProcessDestroys();
            }
            finally
            {
                inEndOfFrame = false;
                inStep = false;
                Compact();
            }
        }

        // Destroys every object at once without callbacks and resets the engine's state (for tests).
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            cameras.Clear();
            pendingDestroy.Clear();
            Coroutine.all.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Reset();
            AndroidJavaObject.Requests.Clear();
            UnityEngine.SceneManagement.SceneManager.Reset();
            quitRequested = false;
            inStep = false;
            inEndOfFrame = false;
        }

        // Stand-in only: the application quits, and every object is destroyed as the engine does then (OnDisable, OnDestroy).
        public static void DestroyAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transformField.parentField == null) go.DestroyNow();
            Compact();
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return objects.Where(o => !o.destroyed).ToArray();
        }

        // Particles move and age on active systems that aren't paused, as the engine simulates them.
        private static void AdvanceParticles()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is ParticleSystem p && !p.isPaused) p.AdvanceParticles(Time.deltaTime);
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !b.awoken || !b.enabledField || !b.IsAlive || !b.owner.activeInHierarchy) continue;
                b.started = true;
                Messages.Send(b, Messages.Start);
            }
        }

        private static void Run(int message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started || !b.enabledField || !Messages.Has(b, message) || !b.IsAlive || !b.owner.activeInHierarchy) continue;
                Messages.Send(b, message);
            }
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    o.destroyPending = false;
                    if (o.IsAlive) o.DestroyNow();
                }
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            else if (c is SphereCollider) colliders.Add((SphereCollider)c);
            else if (c is Camera) cameras.Add((Camera)c);
        }

        internal static void Unregister(Object o) { dirty = true; }

        private static void Compact()
        {
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
        }

        // The object became active in the hierarchy: Awake (first time) and OnEnable, depth first.
        internal static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c.destroyed || !ReferenceEquals(c.owner, go)) continue;
                if (!c.awoken) c.EngineAwake();
                if (c.IsAlive && go.activeInHierarchy) c.EngineEnable();
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                if (!go.activeInHierarchy) return;
                GameObject cg = child.owner;
                if (cg.activeSelfField && !cg.destroyed && ReferenceEquals(child.parentField, go.transformField)) ActivateTree(cg);
            }
        }

        // The object became inactive in the hierarchy: OnDisable where enabled; its coroutines stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                c.EngineDisable();
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) b.StopAllCoroutinesInternal();
            }
            foreach (Transform child in go.transformField.children.ToArray())
                if (child.owner.activeSelfField && !child.owner.destroyed) DeactivateTree(child.owner);
        }
    }
}

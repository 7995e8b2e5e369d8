/*
 * Serves as the abstract base for body templates. It holds inspector defaults, modifier flags and
 * a pool of ready-built bodies. Subclasses provide Generate, which hands its result to a callback,
 * and GenerateImmediately, which returns it. Initialize queues MinPoolCount+1 generations and
 * counts each one on the loading view. After that the pool refills itself through the same
 * generators whenever Peek or Pop is called. InitializeBodyConfigView first moves any old content
 * back under UIPrefabs. Then it adds either the pooled body's UI or, for Power bodies, a shared
 * description container.
 */
using System.Collections;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    public abstract class SimpleBodyPrefab : MonoBehaviour, IUnlockable
    {
        // Serialized
        public BodyOptionView BodyOptionView; // UI object of the body - gets updated when unlocked or encountered


        // Distinct
        private bool isLocked = true;
        /// <summary>
        /// Created in the constructor, so it exists before Initialize or any Peek call.
        /// </summary>
        public SimpleBodyPool Pool;

        public string Name;
        public UnlockableKey UnlockableKey;
        public string UnlockHint;

        public SimpleBody.BodyType Type;
        public SimpleBody.BodySubType SubType;

        public float Mass;
        public bool MassModifierEnabled = false;
        public bool MassEditModifierEnabled = false;

        public float Density;
        public bool DensityModifierEnabled = false;
        public bool DensityEditModifierEnabled = false;

        public bool PositionLocked = false;
        public bool PositionLockedModifierEnabled = false;
        public bool PositionLockedEditModifierEnabled = false;

        public bool RepulsiveGravityEnabled = false;
        public bool RepulsiveGravityModifierEnabled = false;
        public bool RepulsiveGravityEditModifierEnabled = false;

        public float SpinSpeed;
        public bool SpinSpeedModifierEnabled = false;
        public bool SpinSpeedEditModifierEnabled = false;

        public float SpinAngle;
        public bool SpinAngleModifierEnabled = false;
        public bool SpinAngleEditModifierEnabled = false;

        public bool RingColorModifierEnabled = false;
        public bool RingColorEditModifierEnabled = false;

        public float TemperatureProperty;
        public float WaterProperty;

        public GameObject RenderedObject;
        public Transform CameraSpaceTransform;
        
        public ColorArray RingColor;

        public string Description; // the dialogue box shown when this body is spawn

        /// <summary>
        /// Initialize uses an inclusive loop, so the default of 3 queues four generations.
        /// </summary>
        public int MinPoolCount = 3;

        public SimpleBodyPrefab()
        {
            Pool = new SimpleBodyPool(this);
        }

        public string Hint { get { return UnlockHint; }}

        public object Key { get { return UnlockableKey; }}

        public string PlayerPrefsKey { get { return Key.ToString(); }}

        /// <summary>
        /// Setting this pushes the new state to BodyOptionView when one is assigned. The UI stays
        /// in step without a separate call.
        /// </summary>
        public bool IsLocked
        {
            get { return isLocked; }
            set
            {
                isLocked = value;
                if (BodyOptionView != null)
                    BodyOptionView.SetLocked(isLocked);
            }
        }

        // Methods

        public virtual void InitializeBodyConfigView(BodyConfigView view)
        {
            // The hint is shown only while the body is locked; the text is assigned either way.
            view.HintText.gameObject.SetActive(IsLocked);
            view.HintText.text = Hint;

            view.Title.SetText(Name);

            // Each reparent removes index 0 from the content, so i stays 0 and the loop ends once
            // childCount reaches 0. Earlier spinners and the shared description container are
            // parked under UIPrefabs and can be reused.
            for (int i = 0; i < view.SpinnerScroller.content.transform.childCount; i = 0)
            {
                Transform child = view.SpinnerScroller.content.transform.GetChild(i);
                child.SetParent(Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs.transform, false);
            }

            if (IsLocked == false)
            {
                if (Type != SimpleBody.BodyType.Power)
                {
                    // Peek also tops up the pool if it is low, so opening this view can start a
                    // generation.
                    Pool.Peek().PopulateUI(view.SpinnerScroller.content);
                }
                else
                {
                    // A null description, or a single ".", adds no description box.
                    if (Description != null && !Description.Equals((".")))
                    {
                        var DescriptionContainer = Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs.DescriptionContainer;
                        var DescriptionContainerView = DescriptionContainer.GetComponent<DescriptionContainerView>();
                        DescriptionContainerView.Text.text = Description;

                        // Moves the single shared container into this view; the next call to this
                        // method takes it back out.
                        DescriptionContainerView.transform.SetParent(view.SpinnerScroller.content, false);
                        DescriptionContainerView.transform.SetAsLastSibling();
                    }
                }
            }

            view.BodyPrefab = this;
        }

        public virtual void Initialize()
        {
            if (RenderedObject == null)
                Bootstrap.GetInstance().StartCoroutine(InitializeCoroutine());

            // With MinPoolCount 3 this runs four times. Each pass raises AssetsToLoad, and the
            // matching callback raises AssetsLoaded, so loading finishes only when every pooled
            // body has arrived.
            for (int i = 0; i <= MinPoolCount; i++)
            {
                Bootstrap.GetInstance().Panels.LoadingView.AssetsToLoad += 1;
                Generate(delegate(SimpleBody body)
                {
                    body.Description = Description;
                    Pool.Push(body);
                    Bootstrap.GetInstance().Panels.LoadingView.AssetsLoaded += 1;
                });
            }
        }

        public abstract void Generate(UnityAction<SimpleBody> callback);
        public abstract SimpleBody GenerateImmediately();

        /// <summary>
        /// Started on the Bootstrap instance, so it runs under that object's lifetime. It waits
        /// frame by frame until the pool holds a body, then moves that body under
        /// CameraSpaceTransform and gives it that transform's layer.
        /// </summary>
        private IEnumerator InitializeCoroutine()
        {
            while (Pool.Elements.Count == 0)
                yield return new WaitForEndOfFrame();
            // We have at least one body in the pool right now, it's fine...
            Pool.Peek().GameObject.transform.SetParent(CameraSpaceTransform, false);
            LorriRioUtils.SetLayerRecursively(Pool.Peek().GameObject, CameraSpaceTransform.gameObject.layer);
        }

        // Sub classes

        public class SimpleBodyPool
        {
            private SimpleBodyPrefab prefab;
            private List<SimpleBody> objs = new List<SimpleBody>();

            public SimpleBodyPool(SimpleBodyPrefab prefab)
            {
                this.prefab = prefab;
            }

            public List<SimpleBody> Elements
            {
                get { return objs; }
            }

            public void Push(SimpleBody obj)
            {
                objs.Add(obj);
                obj.transform.SetParent(Bootstrap.GetInstance().Game.BodyPool, false);
            }

            /// <summary>
            /// Each call while the pool holds 3 or fewer bodies queues one more generation. An
            /// empty pool is filled synchronously through GenerateImmediately, so the returned
            /// element always exists.
            /// </summary>
            public SimpleBody Peek()
            {
                if (objs.Count <= 3)
                {
                    prefab.Generate(delegate(SimpleBody body)
                    {
                        body.Description = prefab.Description;
                        Push(body);
                    });
                }

                if (objs.Count <= 0)
                {
                    var body = prefab.GenerateImmediately();
                    body.Description = prefab.Description;
                    Push(body);
                }

                return objs[0];
            }

            /// <summary>
            /// Takes the oldest body and queues one replacement. Unlike Peek, it does not fill an
            /// empty pool first, so an empty list makes objs[0] throw.
            /// </summary>
            public SimpleBody Pop()
            {
                SimpleBody obj = objs[0];
                objs.Remove(obj);
                prefab.Generate(delegate(SimpleBody body)
                {
                    body.Description = prefab.Description;
                    Push(body);
                });
                return obj;
            }
        }
    }
}

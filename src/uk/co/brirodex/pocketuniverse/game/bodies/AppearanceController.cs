/*
 * Base class for a body's visuals. It holds the body, its mesh renderer and a size that changes
 * through a FloatBlender. The blender's callback is SetSize, so each blend step rescales the
 * body's GameObject and re-simulates its ring. Initialize must run before CalculateSize or
 * OnLaunch because it creates the blender. Update moves the blend forward only for launched bodies
 * that are not destroyed, and only while time is running. It then calls OnUpdate, which subclasses
 * override.
 */
namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    using System;
    using uk.co.lorririo.components.blender;
    using UnityEngine;
    using UnityEngine.Events;
    using game.bodies;

    public abstract class AppearanceController : MonoBehaviour
    {
        protected SimpleBody body;
        protected MeshRenderer renderer;
        private float size;
        protected FloatBlender sizeBlender;
        /// <summary>
        /// Stays at -1 until SetTemperature or the Temperature setter assigns a value.
        /// </summary>
        protected float temperature = -1f;

        public float Size
        {
            get
            {
                return this.size;
            }
        }

        public virtual float Temperature
        {
            get
            {
                return this.temperature;
            }
            set
            {
                this.SetTemperature(value, false);
            }
        }

        //Setters //--------------------
        public virtual void SetTemperature(float temperature, bool initialize = false)
        {
            this.temperature = temperature;
        }

        //Lifetime //-------------------
        public virtual void Initialize(SimpleBody body, int seed = 0)
        {
            this.body = body;
            this.renderer = base.GetComponent<MeshRenderer>();
            this.sizeBlender = new FloatBlender(new UnityAction<float>(value => { this.SetSize(value); }));
        }

        public virtual void CalculateSize(float duration = 1f)
        {
            //Calculate size
            float newSize = Mathf.Pow((3 * body.Mass) / (4 * body.Density), 1.0f / 3.0f);

            //Transition
            if (duration > 0)
            {
                this.sizeBlender.BlendTo(newSize, duration);
            }
            else
            {
                this.sizeBlender.Initialize(newSize);
            }
        }

        public virtual void SetSize(float value)
        {
            this.size = value;
            if (this.body.Type != SimpleBody.BodyType.Star && body.Type != SimpleBody.BodyType.BlackHole)
            {
                if (this.body.GameObject != null)
                {
                    // The PlanetSize setting blends the raw size toward a natural-log curve. At
                    // setting 1 the scale equals the value. At setting 10 a value of 1 becomes 5.3
                    // × ln(20), about 15.9, which enlarges small bodies much more than large ones.
                    this.body.GameObject.transform.localScale = Vector3.one * Mathf.Lerp(value, Mathf.Log(10 * (value + 1)) * 5.3f, (Bootstrap.GetInstance().Settings.PlanetSize - 1) / 9f);
                }
            }
            else
            {
                if (this.body.Type == SimpleBody.BodyType.Star || body.Type == SimpleBody.BodyType.BlackHole)
                {
                    // Stars and black holes always use the raw size, so the planet-size setting
                    // does not affect them.
                    this.body.GameObject.transform.localScale = Vector3.one * value;
                }
            }

            if (this.body.Ring != null)
            {
                // Runs on every size change, including each step of a blend.
                this.body.Ring.Resimulate();
            }
        }

        public virtual void OnLaunch()
        {
            // Restarts the blender at the current size when the body is launched.
            this.sizeBlender.Initialize(this.size);
        }

        void Update()
        {
            // Skips all work before launch, after destruction, or while timeScale is zero, so
            // blends pause along with the game.
            if (this.body == null || this.body.DestructionHandler == null || this.body.DestructionHandler.IsDestroyed || body.IsLaunched == false || Time.timeScale == 0)
            {
                return;
            }
            this.sizeBlender.Update();
            this.OnUpdate();
        }

        public virtual void OnUpdate()
        {
        }
    }
}

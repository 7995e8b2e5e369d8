/*
 * Defines powers driven by a pointer gesture. PowerPrefab extends the body prefab, but its
 * generation methods only advance the loading count and produce no body. Each power sets up state
 * in OnPowerStart, advances it on each OnPowerUpdate and clears it in OnPowerEnd, so callers must
 * keep that order. The asteroid painter spawns meteors along the pointer's path at a rate set by a
 * config spinner. The heat and cold lasers cast a ray from just below the camera through the
 * pointer and change the temperature of each body the ray hits.
 */
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class AsteroidPainterPowerPrefab : PowerPrefab
	{
		public Vector3 StartPosition;
		/// <summary>
		/// Seconds of unscaled time since the last meteor spawned; reset to zero after each spawn.
		/// </summary>
		public float Timer;
		public SimpleBodyPrefab MeteorPrefab;
		public List<SimpleBody> Bodies;
		/// <summary>
		/// Set by the Amount spinner. The spawn interval is 0.5 / Count seconds, so 5 gives one
		/// meteor every 0.1 s. At 0 the float division gives infinity, so nothing spawns.
		/// </summary>
		public int Count;
		public Vector3 Velocity;
		/// <summary>
		/// Vector3.zero marks that no sample has been taken yet in the current gesture; OnPowerEnd
		/// restores that value.
		/// </summary>
		public Vector3 PreviousWorldPosition;

        public override void OnPowerStart(Vector3 worldPosition)
        {
			StartPosition = worldPosition;
        }

        public override void OnPowerUpdate(Vector3 worldPosition)
        {
			// The first update of a gesture only records the position, because a velocity needs
			// two samples. A pointer lying exactly at the world origin is also treated as a first
			// sample.
			if(PreviousWorldPosition == Vector3.zero)
            {
				PreviousWorldPosition = worldPosition;
				return;
            }

			// Pointer movement since the last update, scaled down: moving 20 units between updates
			// gives spawned meteors a velocity of 2.
			Velocity = (worldPosition - PreviousWorldPosition) * 0.1f;
			PreviousWorldPosition = worldPosition;

			Bootstrap bootstrap = Bootstrap.GetInstance();
			// Unscaled time keeps painting at the same rate when the game's time scale is slowed
			// or set to zero.
			Timer += Time.unscaledDeltaTime;

			if (Timer >= 0.5f / Count)
			{
				// Meteors scatter up to one unit either side of the pointer on x and z and stay at
				// the pointer's y.
				Vector3 spawnPosition = worldPosition + new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
				SimpleBody body = MeteorPrefab.GenerateImmediately();
				body.transform.SetParent(bootstrap.Game.Universe.transform);
				body.transform.position = spawnPosition;
				// Both the transform and the body's own Position are set, so the two start in
				// agreement.
				body.Position = spawnPosition;
				body.Velocity = Velocity;
				BriroDexExtensions.SetLayerRecursively(body.gameObject, "Default");
				body.OnLaunch();
				// Resetting to zero rather than subtracting the interval means at most one meteor
				// spawns per update, even after a long frame.
				Timer = 0;

				bootstrap.Game.Bodies.Add(body);
			}
        }

        public override void OnPowerEnd(Vector3 worldPosition)
        {
			PreviousWorldPosition = Vector3.zero;
        }

        public override void InitializeBodyConfigView(BodyConfigView view)
        {
            base.InitializeBodyConfigView(view);

            UIPrefabsContainer ui = Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs;

            // The shared spinner object from the UI prefabs is used directly rather than
            // instantiated. Clearing its listeners first stops handlers added for earlier views
            // from also writing to their prefabs.
            GameObject spinnerContainerObj = ui.IntegerSpinnerContainer;
            IntegerSpinnerContainerView container = spinnerContainerObj.GetComponent<IntegerSpinnerContainerView>();
            container.Label.text = "Amount";
            container.Spinner.OnValueChanged.RemoveAllListeners();
            container.Spinner.LowerLimit = 1;
            container.Spinner.UpperLimit = 10;
            container.Spinner.Value = 5;
            container.Spinner.OnValueChanged.AddListener((value) =>
            {
                Count = value;
            });
            // Passing false keeps the spinner's local layout when it moves into the view's
            // scroller. SetAsLastSibling places it after any entries already there.
            container.transform.SetParent(view.SpinnerScroller.content, false);
            container.transform.SetAsLastSibling();
            container.Spinner.Init();
        }
    }

    public class ColdLaserPowerPrefab : PowerPrefab
    {
        /// <summary>
        /// Created on first use and reused afterwards; it is hidden when the power ends rather than
        /// destroyed.
        /// </summary>
        private HeatRayVisualizer visualizer;

        public override void OnPowerStart(Vector3 worldPosition)
        {
            Bootstrap.GetInstance().Audio.ColdRaySound.Play();

            if (visualizer == null)
            {
                visualizer = Object.Instantiate(Bootstrap.GetInstance().Resources.Prefabs.ColdRayVisualizer).GetComponent<HeatRayVisualizer>();
            }

            if (visualizer == null)
            {
                return;
            }

            visualizer.gameObject.SetActive(true);
            visualizer.SetVisible(true);
        }

        public override void OnPowerUpdate(Vector3 worldPosition)
        {
            if (visualizer == null)
            {
                return;
            }

            // The beam starts one unit below the camera along the camera's up axis and aims
            // through the pointer position.
            Vector3 start = Bootstrap.GetInstance().Game.Camera.transform.position - Bootstrap.GetInstance().Game.Camera.transform.up;
            Vector3 end = worldPosition;

            Ray ray = new Ray(start, (worldPosition - start).normalized);
            // RaycastAll passes through every collider, so every body on the line is cooled, not
            // only the nearest. Unity does not sort these hits, so end takes the hit point of
            // whichever body comes last in the array.
            RaycastHit[] hits = Physics.RaycastAll(ray);
            foreach (RaycastHit hit in hits)
            {
                SimpleBody body = hit.collider.GetComponent<SimpleBody>();
                if (body != null)
                {

                    if (body.Type == SimpleBody.BodyType.Planet || body.Type == SimpleBody.BodyType.GasGiant || body.Type == SimpleBody.BodyType.Satellite || body.Type == SimpleBody.BodyType.Moon)
                    {
                        // Uses scaled delta time, so cooling stops while the game is paused. At
                        // 500 degrees per second, half a second of beam lowers a body by 250.
                        body.SetTemperature(body.Temperature - Time.deltaTime * 500f);
                    }

                    if (body.Type == SimpleBody.BodyType.Star)
                    {
                        // The multiplier only shrinks while above 0.1, so it can finish just under
                        // that value: 0.102 minus 0.2 × 0.016 gives 0.0988.
                        if (((StarBody)body).TemperatureMultiplier > 0.1f)
                        {
                            ((StarBody)body).TemperatureMultiplier -= 0.2f * Time.deltaTime;
                        }
                    }

                    end = hit.point;
                }
            }

            // The aim point and end are both passed. When no body is hit, end equals the aim
            // point.
            visualizer.UpdateLaser(start, worldPosition, end);
        }

        public override void OnPowerEnd(Vector3 worldPosition)
        {
            Bootstrap.GetInstance().Audio.ColdRaySound.Stop();

            if (visualizer == null)
            {
                return;
            }

            visualizer.SetVisible(false);
            visualizer.gameObject.SetActive(false);
        }
    }

    public class HeatLaserPowerPrefab : PowerPrefab
    {
		private HeatRayVisualizer visualizer;

        public override void OnPowerStart(Vector3 worldPosition)
        {
            Bootstrap.GetInstance().Audio.HeatRaySound.Play();

			if(visualizer == null)
            {
				visualizer = Object.Instantiate(Bootstrap.GetInstance().Resources.Prefabs.HeatRayVisualizer).GetComponent<HeatRayVisualizer>();
            }

			if(visualizer == null)
            {
				return;
            }

			visualizer.gameObject.SetActive(true);
			visualizer.SetVisible(true);
        }

        public override void OnPowerUpdate(Vector3 worldPosition)
		{
			if(visualizer == null)
            {
				return;
            }

			Vector3 start = Bootstrap.GetInstance().Game.Camera.transform.position - Bootstrap.GetInstance().Game.Camera.transform.up;
			Vector3 end = worldPosition;

			Ray ray = new Ray(start, (worldPosition - start).normalized);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			foreach(RaycastHit hit in hits)
            {
				SimpleBody body = hit.collider.GetComponent<SimpleBody>();
				if(body != null)
                {

					if (body.Type == SimpleBody.BodyType.Planet || body.Type == SimpleBody.BodyType.GasGiant || body.Type == SimpleBody.BodyType.Satellite || body.Type == SimpleBody.BodyType.Moon)
					{
						// At 500 degrees per second, a body at 300 reaches the 2500 threshold
						// after 4.4 seconds of beam, and destruction is then triggered.
						body.SetTemperature(body.Temperature + Time.deltaTime * 500f);

						if (body.Temperature >= 2500)
						{
							body.TriggerDestruction();
						}
					}

					if (body.Type == SimpleBody.BodyType.Star)
					{
						((StarBody)body).TemperatureMultiplier += 0.2f * Time.deltaTime;

						// The star multiplier grows by 0.2 per second with no cap other than this
						// check; starting from 1 it passes 2 after just over five seconds.
						if (((StarBody)body).TemperatureMultiplier > 2f)
						{
							body.TriggerDestruction();
						}
					}

					// As with the cold beam, end ends up at the last body in the unsorted hit
					// array.
					end = hit.point;
				}
            }

			visualizer.UpdateLaser(start, worldPosition, end);
		}

        public override void OnPowerEnd(Vector3 worldPosition)
        {
            Bootstrap.GetInstance().Audio.HeatRaySound.Stop();

			if(visualizer == null)
            {
				return;
            }

			visualizer.SetVisible(false);
			visualizer.gameObject.SetActive(false);
		}
    }

	public abstract class PowerPrefab : SimpleBodyPrefab
	{
		/// <summary>
		/// Called once when a gesture begins. OnPowerUpdate is then called repeatedly with the
		/// pointer's world position, and OnPowerEnd is called once when the gesture finishes.
		/// </summary>
		public abstract void OnPowerStart(Vector3 worldPosition);
		public abstract void OnPowerUpdate(Vector3 worldPosition);
		public abstract void OnPowerEnd(Vector3 worldPosition);

		public override void Generate(UnityAction<SimpleBody> callback)
		{
			// No body is built and the callback is never invoked. Only the loading view's asset
			// count is advanced, so loading progress still counts this prefab.
			Bootstrap.GetInstance().Panels.LoadingView.AssetsLoaded += 1;
		}

        public override SimpleBody GenerateImmediately()
        {
			Bootstrap.GetInstance().Panels.LoadingView.AssetsLoaded += 1;
			// Returns null, so callers of GenerateImmediately must handle a missing body for
			// powers.
			return null;
        }
    }
}

/*
 * Stages a terra planet orbiting a star to show that distance to the star drives the planet's
 * temperature. OnInitialize turns on temperature, then starts two coroutines: a scene build after
 * 0.3 seconds and a 4-second completion timer. The build saves the time scale and Goldilocks value
 * before changing them. It places the planet and the star, gives the planet a trail, and shows a
 * close-up of the planet through a render-texture camera. FixedUpdate applies only the star's
 * gravity to the planet and refreshes its temperature about every 0.2 seconds of simulated time.
 * Cleanup restores the saved values, the light and the render-texture view once the fade to black
 * completes.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.brirodex.pocketuniverse.tutorial;
using uk.co.lorririo.components;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

#endregion

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{

	/// <summary>
	///   Tutorial Stage 4
	/// </summary>
	public class TutorialStage4 : TutorialStage
	{

		#region Private and Protected Methods

		public override void OnInitialize()
		{
			isComplete = false;

			StartCoroutine(InitializeSequence());
			StartCoroutine(CompletionCoroutine());

			// Set immediately, before the coroutine builds the scene.
			Bootstrap.GetInstance().Settings.TemperatureEnabled = true;
		}

		private IEnumerator CompletionCoroutine()
		{
			yield return new WaitForSecondsRealtime(4f);

			isComplete = true;
		}

		private IEnumerator InitializeSequence()
		{
			yield return new WaitForSecondsRealtime(0.3f);

			// Remember our original timescale and set it faster
			originalTimeScale = Time.timeScale;
			// Both values are stored before being overwritten so destroyBodies can put them back.
			originalGoldilocks = Bootstrap.GetInstance().Game.Physics.Goldilocks;
			// Tripling the time scale speeds up FixedUpdate-driven motion; the real-time waits and
			// SetUpdate(true) fades are unaffected.
			Time.timeScale = 3f;
			Bootstrap.GetInstance().Game.Physics.Goldilocks = 0.125f;

			// Turn off our lighting
			Bootstrap.GetInstance().Tutorial.Light.gameObject.SetActive(false);

			int startingBodySeed = 12345;

			// Create a large body
			ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;
			
			// Create the terra planet
			largeBody = TutorialStage1.CreateBody(10000f, false, 0.9f, 0.5f, constants.DefaultTerraColors, startingBodySeed);
			// The transform is placed first and Position copied from it, so the rendered and
			// simulated positions agree.
			largeBody.transform.position = new Vector3(142.7252f, 0f, 159.2636f);
			largeBody.Position = largeBody.transform.position;

			// Add the trail
			BodyTrail trail = largeBody.gameObject.AddComponent<BodyTrail>();
			trail.Initialize();

			// Make it visible.
			trail.Trail.enabled = true;
			// Trail points older than 30 seconds are dropped.
			trail.Trail.time = 30f;

			// This is how we ensure that only the graphic applies for a "large" object.
			trail.Trail.gameObject.SetLayerRecursively("Vectrosity");


			// Set up the terra to have a velocity
			largeBody.Velocity = new Vector3(0.5155208f, 0f, 4.746522f);
			
			// Create the star
			star = CreateStar(54321);

			// Dimmed to half intensity; the tutorial's own light has just been turned off.
			star.GetComponent<Light>().intensity = 0.5f;

			// This is how we ensure that only the graphic applies for a "large" object.
			star.gameObject.SetLayerRecursively("Vectrosity");

			// Put it somewhere
			star.transform.position = new Vector3(0, 0, 300);
			// Copied from the transform, as for the planet, so both positions match.
			star.Position = star.transform.position;
			
			bodies = new List<SimpleBody>();

			bodies.Add(star);
			bodies.Add(largeBody);
			
			CameraController cameraController = Bootstrap.GetInstance().Tutorial.CameraController;

			// Set up the camera
			cameraController.ZoomToRadius(400f);
			// The main camera orbits and follows the star, shifted by the offset below, while the
			// second camera tracks the planet.
			cameraController.OrbitRotateToAnglesDegrees(40f, -180f);
			cameraController.FollowObject(star.gameObject);
			cameraController.Offset = new Vector3(150f, -30f, 0f);

			cameraController = Bootstrap.GetInstance().Tutorial.RenderTextureCameraController;

			cameraController.FollowObject(largeBody.gameObject);
			// Frames the planet at twice its x scale, so the close-up scales with the planet's
			// size.
			cameraController.ZoomToRadius(largeBody.transform.localScale.x * 2f);

			// Both the container and the camera are turned back off in destroyBodies.
			Bootstrap.GetInstance().Tutorial.View.RenderTexureContainer.SetActive(true);
			Bootstrap.GetInstance().Tutorial.RenderTextureCamera.gameObject.SetActive(true);

			ShowMessage("A planets distance to nearby stars will change its temperature.", "Stay Cool");

			// Fade in!
			Bootstrap bootstrap = Bootstrap.GetInstance();

			bootstrap.Panels.ScreenBlackOut.alpha = 1f;

			Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.25f).SetUpdate(true);

			anim.OnComplete(delegate
			{
				bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(false);
			});

			anim.Play();

		}

		public override void OnCleanUp()
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();

			TweenCallback destroyBodies = delegate
			{
				TutorialController controller = Bootstrap.GetInstance().Tutorial;

				controller.Universe.DestroyAllChildren();

				// The tutorial light switched off in InitializeSequence is turned back on here.
				Bootstrap.GetInstance().Tutorial.Light.gameObject.SetActive(true);

				// Reset back to normal.
				Time.timeScale = originalTimeScale;
				Bootstrap.GetInstance().Game.Physics.Goldilocks = originalGoldilocks;

				Bootstrap.GetInstance().Tutorial.View.RenderTexureContainer.SetActive(false);
				Bootstrap.GetInstance().Tutorial.RenderTextureCamera.gameObject.SetActive(false);
			};

			// If we're skipping the tutorial, then just cleanup quickly.
			if (bootstrap.Tutorial.IsSkippingTutorial)
			{
				destroyBodies();
			}
			else
			{
				bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(true);
				bootstrap.Panels.ScreenBlackOut.alpha = 0f;

				Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(1f, 0.25f).SetUpdate(true);

				anim.OnComplete(destroyBodies);

				anim.Play();
			}
		}

		public override bool IsComplete()
		{
			return isComplete;
		}

		#endregion Private and Protected Methods

		#region Public Methods

		/// <summary>
		/// Builds a yellow star from one colour set and the given seed, sizes it at scale 1 and
		/// parents it under the tutorial universe before launching it. InitializeSequence later
		/// moves it to the "Vectrosity" layer.
		/// </summary>
		public static SimpleBody CreateStar(int seed)
		{
			// A single yellow color set
			ColorArray[] colorArrays = new ColorArray[] { new ColorArray() };
			colorArrays[0].Colors = new Color[] { new Color(0.8f, 0.6f, 0f) };

			// The first argument is the current clock tick, so it differs on every call, while the
			// seed parameter is passed near the end.
			SimpleBody starBody = BodyGeneratorImmediate.GenerateStar(System.DateTime.Now.Ticks, true, "Star", SimpleBody.BodyType.Star, SimpleBody.BodySubType.YellowStar,
				false, 500000f, false, false, 1f, false, false, true, false, false, 1f, false, false, 0f, false, false, null, false,
				colorArrays, colorArrays[0], false, false, false, 1f, false, false, 1000000f, false, seed, false, false, false);

			starBody.AppearanceController.CalculateSize(1f);
			starBody.gameObject.SetLayerRecursively("Default");

			// Place it in the tutorial universe
			starBody.transform.SetParent(Bootstrap.GetInstance().Tutorial.Universe, false);
			starBody.OnLaunch();

			return starBody;
		}

		#endregion Public Methods

		#region Physics

		private void FixedUpdate()
		{
			if (largeBody != null)
			{
				PhysicsController physics = Bootstrap.GetInstance().Game.Physics;

				Vector3 totalGravity = Vector3.zero;

				// The temperature starts from a baseline of -500, and the star's heat
				// contribution, computed from a tenth of its temperature, is added to it.
				float heat = -500f;

				totalGravity += physics.CalculateGravitationalForce(largeBody.Mass, largeBody.Position, star.Mass, star.Position);
				heat += physics.CalculateHeat(largeBody, star.Temperature* 0.1f, star.Position);

				// Only the star pulls on the planet, and the force is divided by 50; nothing here
				// moves the star.
				largeBody.ApplyForce(totalGravity / 50f);

				// Heat is computed every step but written only when the timer exceeds 0.2 seconds.
				// With a 0.02-second step that is roughly every ten or eleven steps, and no write
				// happens before the first interval passes.
				if (timeSinceTemperatureUpdate > 0.2f)
				{
					largeBody.Temperature = heat;
					timeSinceTemperatureUpdate = 0;
				}

				timeSinceTemperatureUpdate += Time.fixedDeltaTime;
			}
		}

		#endregion Physics

		#region Private and Protected Fields

		private SimpleBody largeBody;
		private SimpleBody star;

		private List<SimpleBody> bodies;

		private float originalTimeScale;

		private float originalGoldilocks;

		private bool isComplete;

		/// <summary>
		/// Accumulates fixedDeltaTime between temperature writes and is reset after each write.
		/// </summary>
		private float timeSinceTemperatureUpdate;

		#endregion
		
	}

}

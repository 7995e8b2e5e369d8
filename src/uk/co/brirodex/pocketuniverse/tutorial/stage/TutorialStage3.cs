/*
 * Builds a tutorial scene with a swamp-coloured planet and ten meteors from the non-ice variant,
 * each aimed at the world origin. The camera follows the planet while a message about lowering the
 * sea level is shown. OnInitialize starts a build coroutine, which begins after 0.3 seconds of
 * real time, together with a 4-second completion timer that runs independently. Update keeps the
 * planet's temperature at its creation value and zeroes both heat-point influences each frame.
 * OnCleanUp fades to black before clearing the tutorial universe, or clears it immediately when
 * skipping.
 */
#region Using Directives

using System.Collections;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources;
using uk.co.lorririo.components;
using UnityEngine;
using DG.Tweening;

#endregion

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{

	/// <summary>
	///   Tutorial Stage 3
	/// </summary>
	public class TutorialStage3 : TutorialStage
	{

		#region Private and Protected Methods

		public override void OnInitialize()
		{
			isComplete = false;

			// The build and the completion timer run concurrently; IsComplete may become true
			// before or after the scene appears.
			StartCoroutine(InitializeSequence());
			StartCoroutine(CompletionCoroutine());
		}
		
		private IEnumerator CompletionCoroutine()
		{
			// Measured in real seconds, so Time.timeScale changes do not shorten or lengthen it.
			yield return new WaitForSecondsRealtime(4f);

			isComplete = true;
		}

		private IEnumerator InitializeSequence()
		{
			yield return new WaitForSecondsRealtime(0.3f);

			// Planet and meteors share this seed, giving an identical layout every time the stage
			// runs.
			int startingBodySeed = 12345;
			
			ResourcesContainer container = Bootstrap.GetInstance().Resources;
			ConstantsContainer constants = container.Constants;

			// Create the planet
			largeBody = TutorialStage1.CreateBody(10f, true, 0.9f, 0.8f, constants.DefaultSwampColors, startingBodySeed);
			startTemperature = largeBody.Temperature;

			// Create the meteors
			smallBodies = new SimpleBody[10];

			for (int i = 0; i < smallBodies.Length; i++)
			{
				SimpleBody body = TutorialStage1.CreateMeteor(false, startingBodySeed);

				// Each meteor reseeds the global generator with a distinct value, from 12345 for
				// the first to 12354 for the tenth, so its direction and distance are repeatable.
				Random.InitState(startingBodySeed + i);
				// A random direction is scaled by 2 to 5 times the planet's x scale; a scale of 2
				// places meteors 4 to 10 units from the origin.
				body.Position = Random.onUnitSphere * Random.Range(2f, 5f) * largeBody.transform.localScale.x;
				body.transform.position = body.Position;
				// The velocity is the unit vector back toward the world origin, times 5.
				body.Velocity = -body.Position.normalized * 5f;

				smallBodies[i] = body;
			}

			CameraController cameraController = Bootstrap.GetInstance().Tutorial.CameraController;

			// Set up the camera
			cameraController.ZoomToRadius(5f);
			cameraController.FollowObject(largeBody.gameObject);

			// Explain something
			ShowMessage("You can lower the sea level by hitting a planet with rock meteors.", "Lower Sea Level");
			
			// Fade in!
			Bootstrap bootstrap = Bootstrap.GetInstance();

			// Starting the fade from alpha 1 guarantees the screen is fully black before revealing
			// the scene.
			bootstrap.Panels.ScreenBlackOut.alpha = 1f;

			// SetUpdate(true) makes the fade use unscaled time, independent of the game's time
			// scale.
			Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.25f).SetUpdate(true);

			anim.OnComplete(delegate
			{
				// Deactivating the transparent panel keeps it from covering the scene until
				// cleanup brings it back.
				bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(false);
			});

			anim.Play();
		}

		public override void OnCleanUp()
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();

			DG.Tweening.TweenCallback destroyBodies = delegate
			{
				TutorialController controller = Bootstrap.GetInstance().Tutorial;

				// Destroys all children of the tutorial universe, including this stage's planet
				// and meteors.
				controller.Universe.DestroyAllChildren();
			};

			// If we're skipping the tutorial, then just cleanup quickly.
			if (bootstrap.Tutorial.IsSkippingTutorial)
			{
				destroyBodies();
			}
			else
			{
				// The panel must be reactivated and set transparent because the fade-in left it
				// disabled.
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

		#region MonoBehaviour Implementation

		private void Update()
		{
			// Null until InitializeSequence creates the planet 0.3 seconds after initialization.
			if (largeBody != null)
			{
				// Don't let temperature change.
				largeBody.Temperature = startTemperature;
				((PlanetAppearanceController)largeBody.AppearanceController).HeatPoint1Influence = 0;
				((PlanetAppearanceController)largeBody.AppearanceController).HeatPoint2Influence = 0;
			}
		}

		#endregion

		#region Private and Protected Fields

		private SimpleBody largeBody;
		private SimpleBody[] smallBodies;

		/// <summary>
		/// Set once when the planet is built and reapplied every frame by Update.
		/// </summary>
		private float startTemperature;

		private bool isComplete;

		#endregion Private and Protected Fields

	}

}

/*
 * Builds a small tutorial scene: one planet and ten meteors, each sent toward the world origin. It
 * then points the camera at the planet, shows a message and fades the black-out panel away.
 * OnInitialize starts two coroutines that run side by side. One builds the scene after 0.3 seconds
 * of real time. The other marks the stage complete after 4 seconds, whether or not the scene is
 * ready. Update holds the planet's temperature and heat-point influences fixed every frame.
 * OnCleanUp fades to black and then destroys everything under the tutorial universe, or destroys
 * it at once when the tutorial is being skipped.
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
	///   Tutorial Stage 2
	/// </summary>
	public class TutorialStage2 : TutorialStage
	{

		#region Private and Protected Methods

		public override void OnInitialize()
		{
			isComplete = false;

			// Both coroutines start in the same call, so the 4-second completion timer does not
			// wait for the scene to be built.
			StartCoroutine(InitializeSequence());
			StartCoroutine(CompletionCoroutine());
		}
		
		private IEnumerator CompletionCoroutine()
		{
			// Real-time waits ignore Time.timeScale, so this delay stays 4 seconds even if another
			// stage has sped up the game clock.
			yield return new WaitForSecondsRealtime(4f);

			isComplete = true;
		}

		private IEnumerator InitializeSequence()
		{
			yield return new WaitForSecondsRealtime(0.3f);

			// The same fixed seed feeds the planet and every meteor, so the scene looks the same
			// on each run.
			int startingBodySeed = 12345;
			
			ResourcesContainer container = Bootstrap.GetInstance().Resources;
			ConstantsContainer constants = container.Constants;

			// Create the planet
			largeBody = TutorialStage1.CreateBody(10f, true, 0.9f, 0.05f, constants.DefaultRockyColors, startingBodySeed);
			startTemperature = largeBody.Temperature;

			// Create the meteors
			smallBodies = new SimpleBody[10];

			for (int i = 0; i < smallBodies.Length; i++)
			{
				SimpleBody body = TutorialStage1.CreateMeteor(true, startingBodySeed);

				// Reseeding Unity's shared generator with seed + i gives each meteor its own
				// repeatable draw: meteor 0 uses 12345, meteor 9 uses 12354. Any later
				// UnityEngine.Random call continues from this state.
				Random.InitState(startingBodySeed + i);
				// The distance from the origin is 2 to 5 times the planet's x scale; with a scale
				// of 1.5 a meteor lands between 3 and 7.5 units out.
				body.Position = Random.onUnitSphere * Random.Range(2f, 5f) * largeBody.transform.localScale.x;
				body.transform.position = body.Position;
				// Negating the normalized position points the velocity back at the world origin,
				// always at speed 5.
				body.Velocity = -body.Position.normalized * 5f;

				smallBodies[i] = body;
			}

			CameraController cameraController = Bootstrap.GetInstance().Tutorial.CameraController;

			// Set up the camera
			cameraController.ZoomToRadius(5f);
			cameraController.FollowObject(largeBody.gameObject);

			// Explain something
			ShowMessage("You can raise the sea level by hitting a planet with ice meteors.", "Raise Sea Level");
			
			// Fade in!
			Bootstrap bootstrap = Bootstrap.GetInstance();

			// Alpha is forced to 1 first so the fade always starts from fully black.
			bootstrap.Panels.ScreenBlackOut.alpha = 1f;

			// SetUpdate(true) runs the tween on unscaled time, so a changed time scale cannot
			// stretch or freeze the fade.
			Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.25f).SetUpdate(true);

			anim.OnComplete(delegate
			{
				// The panel is switched off once it is transparent so it stops drawing over the
				// scene; OnCleanUp switches it back on.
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

				// Everything parented under the tutorial universe is removed, which includes the
				// planet and meteors created above.
				controller.Universe.DestroyAllChildren();
			};

			// If we're skipping the tutorial, then just cleanup quickly.
			if (bootstrap.Tutorial.IsSkippingTutorial)
			{
				destroyBodies();
			}
			else
			{
				// The panel was left inactive by the fade-in, so it must be reactivated and reset
				// to transparent before fading back to black.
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
			// largeBody is still null during the first 0.3 seconds, before InitializeSequence
			// assigns it.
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
		/// Captured right after the planet is created; Update writes it back every frame.
		/// </summary>
		private float startTemperature;

		private bool isComplete;

		#endregion Private and Protected Fields

	}

}

/*
 * Opening tutorial stage. It spawns a large planet and a smaller one sent toward it inside the
 * tutorial universe, points the tutorial camera at the large one and shows the intro message. A
 * realtime coroutine marks the stage complete after four seconds. Cleanup destroys everything
 * under the universe, either at once when the tutorial is being skipped or after a quarter-second
 * black-out fade. The static helpers build, parent and launch bodies in that universe.
 */
using System;
using System.Collections;
using DG.Tweening;
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage {
	public class TutorialStage1 : TutorialStage {

		private SimpleBody largeBody;
		private SimpleBody smallBody;

		/// <summary>
		/// Set only by CompletionCoroutine, and reset in OnInitialize so a re-run stage starts
		/// incomplete.
		/// </summary>
		private bool isComplete;
		
		//
		// Overridden Functions
		//
		public override void OnInitialize() {

			isComplete = false;
			
			Bootstrap bootstrap = Bootstrap.GetInstance();
			ConstantsContainer consts = bootstrap.Resources.Constants;

			// create two bodies
			largeBody = CreateBody(10, true, 0.6f, 0.2f, consts.DefaultDesertColors, 12345);
			// Only the large body is created position-locked. The small one gets its velocity and
			// start point below.
			smallBody = CreateBody(6, false, 1f, 0.8f, consts.DefaultTerraColors, 12324);
			
			// shoot them at eachother at a slight angle / offset pos
			smallBody.Velocity = Vector3.right * 5f;
			smallBody.Position = new Vector3(-10, 0, 0);
			// Position and transform are both set so the body's stored state and its drawn place
			// agree at (-10, 0, 0).
			smallBody.transform.position = smallBody.Position;
			
			// zoom in on the large body
			CameraController cameraController = Bootstrap.GetInstance().Tutorial.CameraController;
			cameraController.ZoomToRadius(5);
			cameraController.OrbitRotateToAnglesDegrees(15, -20);
			cameraController.FollowObject(largeBody.gameObject);
			
			// spawn a text box
			ShowMessage("To unlock new planets and other celestial bodies, crash the right ones together " +
			            "and keep conditions stable.", "Smash Stuff Together");

			StartCoroutine(CompletionCoroutine());
		}

		private IEnumerator CompletionCoroutine() {
			// This is a realtime wait, so the four seconds pass even if the game's time scale is
			// zero.
			yield return new WaitForSecondsRealtime(4);
			isComplete = true;
		}

		public override void OnCleanUp() {

			Bootstrap bootstrap = Bootstrap.GetInstance();

			// Shared by both branches, so the bodies are destroyed either immediately or only once
			// the screen is fully black.
			TweenCallback destroyBodies = delegate {
				TutorialController tutorial = Bootstrap.GetInstance().Tutorial;
				tutorial.Universe.DestroyAllChildren();
			};

			if (bootstrap.Tutorial.IsSkippingTutorial) {
				destroyBodies();
			} else {
				bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(true);
				bootstrap.Panels.ScreenBlackOut.alpha = 0;

				// Alpha was reset to 0 just above, so the fade always covers the full 0 to 1 range
				// in 0.25 s, on unscaled time.
				bootstrap.Panels.ScreenBlackOut.DOFade(1, 0.25f).SetUpdate(true).OnComplete(destroyBodies).Play();
			}
		}

		public override bool IsComplete() {
			return isComplete;
		}
		
		//
		// Public Functions
		//

		public static SimpleBody CreateBody(float mass, bool positionLocked, float atmosphere, float seaLevel,
		                                    ColorArray[] colors, int seed) {
			
			// generate a planet
			SimpleBody body = BodyGeneratorImmediate.GeneratePlanet(DateTime.Now.Ticks, true, "Planet", true,
				SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Terra, false, mass, false, 
				false, 1f, false, false, positionLocked, false, false, 1f, 
				false, false, 23.5f, false, false, null, false, colors, colors[0],
				false, false, seaLevel, atmosphere, new Color(1, 1, 1, 0), Bootstrap.GetInstance().Resources.Constants.DefaultLavaColor,
				Bootstrap.GetInstance().Resources.Constants.DefaultIceColor, 0f,
				5f, 1f, seed, false, false, false);
			// The generator is also given colors[0], so an empty colors array throws before this
			// point. SetParent with false keeps the local transform values, so they are read
			// relative to the tutorial universe.
			body.AppearanceController.CalculateSize(0);
			body.gameObject.SetLayerRecursively("Default");
			body.transform.SetParent(Bootstrap.GetInstance().Tutorial.Universe, false);
			body.OnLaunch();
			return body;
		}


		/// <summary>
		/// The ice flag chooses an ice meteor; otherwise a rock meteor. The mass is fixed at 0.01.
		/// </summary>
		public static SimpleBody CreateMeteor(bool ice, int seed) {
			// generate a meteor
			SimpleBody.BodySubType bodySubType = (ice) ? SimpleBody.BodySubType.IceMeteor : SimpleBody.BodySubType.RockMeteor;
			// Built the same way as CreateBody, except that CalculateSize receives 1 rather than
			// 0.
			SimpleBody meteor = BodyGeneratorImmediate.GenerateMeteor(DateTime.Now.Ticks, true, "Meteor",
				SimpleBody.BodyType.Meteor, bodySubType, false, 0.01f, false, false, 1, false, false,
				false, false, false, 1f, false, false, 0, false, false, null, false,
				seed, false, false, false);
			meteor.AppearanceController.CalculateSize(1);
			meteor.gameObject.SetLayerRecursively("Default");
			meteor.transform.SetParent(Bootstrap.GetInstance().Tutorial.Universe, false);
			meteor.OnLaunch();
			return meteor;
		}
	}
}

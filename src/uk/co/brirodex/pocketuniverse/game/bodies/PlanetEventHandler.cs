/*
 * Drives a planet's collisions and its slow changes over time. A collision merges the lighter body
 * into the heavier one, adds a crater, may end life and adjusts sea level. Each frame, Update
 * checks surface conditions, and once one holds through a 20-second countdown it changes the
 * planet's subtype or seeds life. A nebula set through StartAbsorbingNebula is absorbed about once
 * a second until the planet becomes a gas giant.
 */
using System;
using UnityEngine;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
	public class PlanetEventHandler : BodyEventHandler
	{
		/// <summary>
		/// A single countdown serves every branch in Update, so switching from one matching
		/// condition to another does not restart it. Only the final else resets it.
		/// </summary>
		private float timer = 0;
		private bool timerStarted = false;
		 
		private int nebulaCollisions;
		private Nebula nebula;
		private float timeSinceLastNebulaCollision;
		
		public PlanetEventHandler () {}

		protected override void OnCollide (SimpleBody body1, SimpleBody body2)
		{
			SimpleBody largeBody = body1, smallBody = body2;

			if (body2.Mass > body1.Mass) {
				largeBody = body2;
				smallBody = body1;
			}
			
			// The case follows body2's type even when body1 is the smaller body that gets merged
			// away.
			switch (body2.Type) {

			case SimpleBody.BodyType.Meteor:
			
				MeteorCollision (largeBody, smallBody);
				break;
			
			case SimpleBody.BodyType.Moon:
			
				MoonCollision (largeBody, smallBody);
				break;
			
			case SimpleBody.BodyType.Planet:
			
				CheckAchievements(largeBody, smallBody);
				PlanetCollision (largeBody, smallBody);
				break;
			}

			// Masses 10 and 3 give a small explosion (3 <= 3.333), while 10 and 4 give a large
			// one.
			if (smallBody.Mass <= largeBody.Mass * 0.3333f) {

				smallBody.PlayAudioClip (Bootstrap.GetInstance ().Audio.SmallExplosions.Random ());
			} 
			else {

				smallBody.PlayAudioClip (Bootstrap.GetInstance ().Audio.LargeExplosions.Random ());
			}
		}

		private void Update () {

			// Transformations wait until the body is launched and the game is outside the tutorial
			// state. The nebula update below runs either way.
			if (Body != null && Body.IsLaunched && !Body.IsDestroyed && (statemachine.GameState)Bootstrap.GetInstance().StateMachine.CurrentStateKey != statemachine.GameState.Tutorial) {

				// Branches are tested in order and the first match wins. Special subtypes are
				// excluded from every branch except life development.
				if (BodyConditions.MatchesIcePlanetConditions (Body) && Body.SubType != SimpleBody.BodySubType.Special) {

					if (RunTimer (20)) {

						BodyTransitions.TransformToIce (Body);
					}
				} else if (BodyConditions.MatchesLavaPlanetConditions (Body) && Body.SubType != SimpleBody.BodySubType.Special) {

					if (RunTimer (20)) {

						BodyTransitions.TransformToLava (Body);
					}
				} else if (BodyConditions.MatchesTerraPlanetConditions (Body) && Body.SubType != SimpleBody.BodySubType.Special) {
					if (RunTimer (20)) {

						BodyTransitions.TransformToTerra (Body);
					}
				}
				else if (BodyConditions.MatchesOceanPlanetConditions (Body) && Body.SubType != SimpleBody.BodySubType.Special) {
					if (RunTimer (20)) {

						BodyTransitions.TransformToOcean (Body);
					}
				}
				else if (BodyConditions.MatchesDesertPlanetConditions (Body) && Body.SubType != SimpleBody.BodySubType.Special) {
					if (RunTimer (20)) {

						BodyTransitions.TransformToDesert (Body);
					}
				}
				else if (BodyConditions.MatchesSwampPlanetConditions (Body) && Body.SubType != SimpleBody.BodySubType.Special) {
					if (RunTimer (20)) {

						BodyTransitions.TransformToSwamp (Body);
					}
				}
				else if (BodyConditions.MatchesTundraPlanetConditions (Body) && Body.SubType != SimpleBody.BodySubType.Special) {
					if (RunTimer (20)) {
						BodyTransitions.TransformToTundra (Body);
					}
				} else if (BodyConditions.MatchesRockyPlanetConditions (Body, CollisionCount) && Body.SubType != SimpleBody.BodySubType.Special) {

					if (RunTimer (20)) {

						BodyTransitions.TransformToRocky (Body);
					}
				}
				else if(BodyConditions.MatchesLifeDevelopmentConditions(Body)) {

					if(RunTimer (20)) {

						BodyTransitions.AddLife(Body);
					}
				}
				else {
					ResetTimer();
				}
			}

			if(nebula != null) {
				
				UpdateNebulaCollision();
			}
		}

		/// <summary>
		/// The first call only arms the timer and returns false. Later calls subtract the frame
		/// time, and the first call that finds it at or below zero returns true and disarms it, so
		/// the next call starts a full new duration.
		/// </summary>
		private bool RunTimer(float duration) {

			if(!timerStarted) {

				StartTimer(duration);
				return false;
			}
			else if(timer <= 0) {

				timerStarted = false;
				return true;
			}

			timer -= Time.deltaTime;
			return false;
		}

		private void StartTimer(float duration) {
			timerStarted = true;
			timer = duration;
		}

		private void ResetTimer() {
			// This 100 is always replaced by StartTimer before it is read, because RunTimer checks
			// timerStarted first.
			timer = 100;
			timerStarted = false;
		}

		private void MeteorCollision(SimpleBody body1, SimpleBody body2) {

			CalculateResultantProperties (body1, body2);

			AddCrater(body1, body2);

			// destroy possible planet life (randomly on impact size matters)
			PlanetLifeHandler lifeHandler = GetComponent<PlanetLifeHandler>();
			// Life ends only when the impactor is more than half the survivor's mass. For example,
			// 6 against 10 kills it, but 5 against 10 does not.
			if(lifeHandler != null && body2.Mass > body1.Mass * 0.5f && lifeHandler.Stage != LifeStage.Extinct) {

				lifeHandler.DestroyLife(ExtinctEvent.Collision);
			}

			// Ice meteors pass true and rock meteors pass false; any other meteor subtype leaves
			// sea level alone.
			if(body2.SubType == SimpleBody.BodySubType.IceMeteor) {

				BodyTransitions.CalculateSeaLevel(true, body1, body2);
			}
			else if(body2.SubType == SimpleBody.BodySubType.RockMeteor) {

				BodyTransitions.CalculateSeaLevel(false, body1, body2);
			}

			// remove meteor
			body2.DestructionHandler.TriggerDestruction(body1);
		}

		private void MoonCollision(SimpleBody body1, SimpleBody body2) {

			CalculateResultantProperties (body1, body2);

			AddCrater(body1, body2);

			// destroy possible planet life (randomly on impact size matters)
			PlanetLifeHandler lifeHandler = GetComponent<PlanetLifeHandler>();
			if(lifeHandler != null && body2.Mass > body1.Mass * 0.5f && lifeHandler.Stage != LifeStage.Extinct) {
				
				lifeHandler.DestroyLife(ExtinctEvent.Collision);
			}

			// Sea level is recalculated unless both bodies are Special.
			if(body1.SubType != SimpleBody.BodySubType.Special || body2.SubType != SimpleBody.BodySubType.Special) {

				BodyTransitions.CalculateSeaLevel(false, body1, body2);
			}

			// remove moon
			body2.DestructionHandler.TriggerDestruction(body1);
		}

		private void PlanetCollision(SimpleBody body1, SimpleBody body2) {

			CalculateResultantProperties (body1, body2);

			((PlanetAppearanceController)body1.AppearanceController).Blend((PlanetBody)body1, (PlanetBody)body2, body2.Mass / body1.Mass);

			AddCrater(body1, body2);

			// destroy possible planet life (collisions are always bad)
			PlanetLifeHandler lifeHandler = GetComponent<PlanetLifeHandler>();
			// A planet-on-planet merge ends existing life whatever the mass ratio.
			if(lifeHandler != null && lifeHandler.Stage != LifeStage.Extinct) {

				lifeHandler.DestroyLife(ExtinctEvent.Collision);
			}

			// remove planet
			body2.DestructionHandler.TriggerDestruction(body1);
		}

		/// <summary>
		/// Places the crater on the survivor's surface facing the impactor, at half its x scale
		/// along the direction to body2. The size is the ratio of scales, so scales 2 and 1 give
		/// 0.5.
		/// </summary>
		private void AddCrater(SimpleBody body1, SimpleBody body2) {

			// where is the crater going...
			Vector3 offset = body1.transform.position + (body2.transform.position - body1.transform.position).normalized * body1.transform.localScale.x * 0.5f;

			// how big is that crater supposed to be...
			float size = body2.transform.localScale.x / body1.transform.localScale.x;

			((PlanetAppearanceController)body1.AppearanceController).CreateCrater(offset, size, true);
		}

		/// <summary>
		/// Runs one absorption step once more than a second has passed. Each step has a 70% chance
		/// to remove a particle, thickens the atmosphere and multiplies mass by 1.05. From the 21st
		/// step on, the planet transforms to a gas giant.
		/// </summary>
		private void UpdateNebulaCollision() {

			if(timeSinceLastNebulaCollision > 1) {
				
				nebulaCollisions++;
				
				if(UnityEngine.Random.Range(0f, 1f) > 0.3f) {
					
					nebula.RemoveParticles(1);
				}
				
				PlanetAppearanceController appearance = (PlanetAppearanceController)Body.AppearanceController;
				// The clamp's lower bound is the current alpha, so alpha only rises. At step 11
				// the target is 0.5, and it is applied only if the atmosphere was thinner.
				appearance.AtmosphereColor = appearance.AtmosphereColor.SetA(Mathf.Clamp(((float)nebulaCollisions / 22), appearance.AtmosphereColor.a, 1));
				
				// This compounds, so 21 steps multiply the mass by about 2.79.
				Body.Mass *= 1.05f;
				
				if(nebulaCollisions > 20) {
					
					BodyTransitions.TransformToGasGiant(Body);
				}
				
				timeSinceLastNebulaCollision = 0;
			}
			
			timeSinceLastNebulaCollision += Time.deltaTime;
		}
		
		public void StartAbsorbingNebula(Nebula nebula) {
			
			this.nebula = nebula;
		}
		
		public void StopAbsorbingNebula() {
			
			nebula = null;
		}
		
		/// <summary>
		/// The lava-and-ice achievement fires whichever of the two is the larger body.
		/// </summary>
		public void CheckAchievements(SimpleBody largebody, SimpleBody smallbody) 
		{
			progress.AchievementsController ac = Bootstrap.GetInstance().Achievements;
			
			if( (largebody.SubType == SimpleBody.BodySubType.Lava && smallbody.SubType == SimpleBody.BodySubType.Ice)
			    || (largebody.SubType == SimpleBody.BodySubType.Ice && smallbody.SubType == SimpleBody.BodySubType.Lava)) 
			{
				ac.TriggerAchievement(progress.AchievementKeys.LavaAndIce, true);
			}
		}
	}
}

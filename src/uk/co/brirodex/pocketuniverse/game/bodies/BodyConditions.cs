/*
 * Pure predicates that decide whether a body should turn into another body type or planet subtype.
 * They read only the body's type, subtype, mass and temperature, and the sea level and atmosphere
 * of its planet appearance controller. Each subtype check rejects a body that already has that
 * subtype, so it reports only a pending change. Some ranges touch or overlap at their edges: -200
 * passes both the ice and tundra checks, and 0 passes both tundra and terra. The order in which a
 * caller tests them therefore decides the result.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies{
	public static class BodyConditions {
		#region  public static bool MatchesMoonConditions()
		/// <summary>
		/// True for a meteor heavier than 0.01 that has collided at least once; a mass of exactly
		/// 0.01 fails the strict comparison.
		/// </summary>
		public static bool MatchesMoonConditions(SimpleBody body, int collisionCount){
			return (body.Type == SimpleBody.BodyType.Meteor && body.Mass > 0.01f && collisionCount >= 1);
		}
		#endregion
		#region  public static bool MatchesRockyPlanetConditionbs()
		/// <summary>
		/// The same rule one step up: a moon with mass over 0.1 and at least one collision.
		/// </summary>
		public static bool MatchesRockyPlanetConditions(SimpleBody body, int collisionCount){
			return (body.Type == SimpleBody.BodyType.Moon && body.Mass > 0.1f && collisionCount >= 1);
		}
		#endregion
		#region  public static bool MatchesIcePlanetConditions()
		public static bool MatchesIcePlanetConditions(SimpleBody body){
			// Any temperature at or below -200 qualifies, whatever the sea level or atmosphere.
			return (body.SubType != SimpleBody.BodySubType.Ice && body.Temperature <= -200.0f);
		}
		#endregion
		#region  public static bool MatchesLavaPlanetConditions()
		public static bool MatchesLavaPlanetConditions(SimpleBody body){
			return (body.SubType != SimpleBody.BodySubType.Lava && body.Temperature > 1500.0f);
		}
		#endregion
		#region  public static bool MatchesTerraPlanetConditions()
		public static bool MatchesTerraPlanetConditions(SimpleBody body){
			// The hard cast throws InvalidCastException for a body whose AppearanceController is
			// not a PlanetAppearanceController, but only once the subtype and temperature tests
			// pass, since && short-circuits. Temperature 250 passes here but not the swamp check,
			// whose lower bound is strict.
			return (body.SubType != SimpleBody.BodySubType.Terra && body.Temperature >= 0.0f && body.Temperature <= 250.0f && ((PlanetAppearanceController)body.AppearanceController).SeaLevel >= 0.4f && ((PlanetAppearanceController)body.AppearanceController).SeaLevel <= 0.8f);
		}
		#endregion
		#region  public static bool MatchesOceanPlanetConditions()
		public static bool MatchesOceanPlanetConditions(SimpleBody body){
			// Needs a sea level from 0.9 to 1 and an atmosphere thickness other than exactly zero.
			return (body.SubType != SimpleBody.BodySubType.Ocean && 
			        body.Temperature >= 0.0f && 
			        body.Temperature <= 300.0f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel >= 0.9f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel <= 1.0f && 
			        ((PlanetAppearanceController)body.AppearanceController).AtmosphereThickness != 0.0f);
		}
		#endregion
		#region  public static bool MatchesDesertPlanetConditions()
		public static bool MatchesDesertPlanetConditions(SimpleBody body){
			// Accepts 301 to 600 degrees with sea level at most 0.1, so a mostly dry surface.
			return (body.SubType != SimpleBody.BodySubType.Desert && 
			        body.Temperature >= 301.0f && 
			        body.Temperature <= 600.0f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel <= 0.1f && 
			        ((PlanetAppearanceController)body.AppearanceController).AtmosphereThickness != 0.0f);
		}
		#endregion
		#region  public static bool MatchesSwampPlanetConditions()
		public static bool MatchesSwampPlanetConditions(SimpleBody body){
			return (body.SubType != SimpleBody.BodySubType.Swamp && 
			        body.Temperature > 250.0f && 
			        body.Temperature <= 400.0f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel >= 0.4f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel <= 0.8f && 
			        ((PlanetAppearanceController)body.AppearanceController).AtmosphereThickness != 0.0f);
		}
		#endregion

		#region  public static bool MatchesTundraPlanetConditions
		public static bool MatchesTundraPlanetConditions(SimpleBody body){
			// Its range of -201 to 0 reaches one step below the ice threshold and includes 0,
			// which terra also accepts.
			return (body.SubType != SimpleBody.BodySubType.Tundra && 
			        body.Temperature >= -201.0f && 
			        body.Temperature <= 0.0f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel >= 0.4f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel <= 0.8f && 
			        ((PlanetAppearanceController)body.AppearanceController).AtmosphereThickness != 0.0f);
		}
		#endregion

		#region  public static bool MatchesLifeDevelopmentConditions
		public static bool MatchesLifeDevelopmentConditions(SimpleBody body){
			// Only a Terra or Special planet with no PlanetLifeHandler component yet qualifies, so
			// once that component is attached this returns false. Unity's bool conversion on the
			// GetComponent result treats a missing component as false. The sea level ceiling of
			// 0.81 is slightly above the terra rule's 0.8.
			return ((body.SubType == SimpleBody.BodySubType.Terra || body.SubType == SimpleBody.BodySubType.Special) && 
			        body.Type == SimpleBody.BodyType.Planet && 
			        !body.GameObject.GetComponent<PlanetLifeHandler>() && 
			        body.Temperature >= 50.0f && 
			        body.Temperature <= 150.0f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel >= 0.4f && 
			        ((PlanetAppearanceController)body.AppearanceController).SeaLevel <= 0.81f && 
			        ((PlanetAppearanceController)body.AppearanceController).AtmosphereThickness != 0.0f);
		}
		#endregion
	}
}

/*
 * Simulates life on one planet, from single cells up to a space-faring stage. Initialize or
 * LoadLifeHandler must run first, since Update does nothing until Initialized is set and the other
 * methods rely on Body and the satellite list. Age advances only while the planet is Terra,
 * between 50 and 150 degrees and with an atmosphere, and each frame Update maps Age to a stage. A
 * temperature drift beyond tempTolerance, or a DestroyLife call from a collision, makes the life
 * extinct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
	
	public class PlanetLifeHandler : MonoBehaviour
	{
		public SimpleBody Body;
		public bool Initialized;
	
		public LifeStage Stage;
		public SentientLifeType Type;
	
		public ExtinctEvent ExtinctionType;
	
		public float StartTemperature;
		public long StartDate;
	
		private List<GameObject> satellites;
		private float timeSinceLastSatelliteLaunch;
	
		/// <summary>
		/// Age is not saved, so a loaded handler keeps its saved Stage until Age reaches 15 again,
		/// when Update starts setting stages from Age.
		/// </summary>
		private float Age;
	
		/// <summary>
		/// For example, life that began at 100 degrees dies of cold below 50 or of heat above 150.
		/// </summary>
		private int tempTolerance = 50;
	
		public void Initialize()
		{
			Initialized = true;
	
			Body = gameObject.GetComponent<SimpleBody>();
	
			Stage = LifeStage.SingleCell;
			StartDate = DateTime.Now.Ticks;
			StartTemperature = Body.Temperature;
	
			// Notifications
			Bootstrap bootstrap = Bootstrap.GetInstance();
			Notifications.Post("Life has Developed", Body.Name + " has developed single cell life if the conditions are right this could evolve further.", true, 4);
			bootstrap.Achievements.TriggerAchievement(progress.AchievementKeys.DevelopLife, true);
	
			satellites = new List<GameObject>();
	
			// LifeInstances goes up here and down in DestroyLife.
			bootstrap.Game.ActiveGameModel.LifeInstances++;
		}
	
		private void Update()
		{
			if(Initialized)
			{
				if(Body.SubType == SimpleBody.BodySubType.Terra && Body.Temperature >= 50 && Body.Temperature <= 150 && ((PlanetAppearanceController)Body.AppearanceController).AtmosphereThickness != 0) {
					
					Age += Time.deltaTime;
				}
	
				// Each frame re-runs the method for the current Age band. The notification is
				// posted only on the frame the stage changes, but population growth, satellite
				// launches and the EarlySentient Type roll repeat every frame.
				if(Stage != LifeStage.Extinct)
				{
					// The bands are 15, 30, 45, 60 and 75 seconds of qualifying Age, so Age 50
					// selects early sentient life.
					if(Age >= 75) {
	
						EvolveToLateSentientLife();
					}
					else if(Age >= 60) {
	
						EvolveToMidSentientLife();
					}
					else if(Age >= 45) {
	
						EvolveToEarlySentientLife();
					}
					else if(Age >= 30) {
	
						EvolveToAnimals();
					}
					else if(Age >= 15) {
	
						EvolveToMultiCell();
					}
				}
	
				// Both checks test Stage, so only one extinction can happen in a single frame.
				if(Stage != LifeStage.Extinct && Body.Temperature < StartTemperature - tempTolerance)
				{
					DestroyLife(ExtinctEvent.Cold);
				}
				if(Stage != LifeStage.Extinct && Body.Temperature > StartTemperature + tempTolerance)
				{
					DestroyLife(ExtinctEvent.Heat);
				}
			}
		}
	
		public void EvolveToMultiCell()
		{
			if(Stage != LifeStage.MultiCell)
			{
				Notifications.Post("Life has Evolved", Body.Name + " has started to evolve multi cellular life forms.", true, 4);
			}
	
			Stage = LifeStage.MultiCell;
		}
	
		public void EvolveToAnimals()
		{
			if(Stage != LifeStage.Animals)
			{
				Notifications.Post("Life has Evolved", "From basic microbes to furry and scaley beasts " + Body.Name + " has come a long way.", true, 4);
			}
	
			Stage = LifeStage.Animals;
		}
	
		public void EvolveToEarlySentientLife()
		{
			if(Stage != LifeStage.EarlySentientLife)
			{
				Notifications.Post("Life has Evolved", "The life on " + Body.Name + " has started to use tools and are forming tribes.", true, 4);
			}
	
			// The integer Range excludes its upper bound, which gives values 0 to 3.
			Type = (SentientLifeType) UnityEngine.Random.Range(0, 4);
			Stage = LifeStage.EarlySentientLife;
		}
	
		public void EvolveToMidSentientLife()
		{
			if(Stage != LifeStage.MidSentientLife)
			{
				Notifications.Post("Life has Evolved", "The life on " + Body.Name + " has entered the industrial era.", true, 4);
			}
			
			Stage = LifeStage.MidSentientLife;
			
			PlanetAppearanceController appearance = GetComponent<PlanetAppearanceController>();
			if(appearance != null) {
				
				// Population rises by 0.05 per second spent in this stage.
				appearance.Population += Time.deltaTime / 20;
			}
		}
	
		public void EvolveToLateSentientLife()
		{
			if(Stage != LifeStage.LateSentientLife)
			{
				Notifications.Post("Life has Evolved", "The life on " + Body.Name + " have come far and are venturing out into the cosmos thier first step a space station orbiting their home world.", true, 4);
			}
	
			Stage = LifeStage.LateSentientLife;
	
			LaunchSatellite();
			
			// unlock satellites
			Bootstrap bootstrap = Bootstrap.GetInstance();
			
			if(bootstrap.Progress.IsLocked(progress.UnlockableKey.Satellite1)){
				
				bootstrap.Progress.SetLocked(progress.UnlockableKey.Satellite1, false);
				
				Notifications.Post("Satellite Unlocked", "Well done! you have unlocked Satellites.", true, 4);
			}
		}
	
		/// <summary>
		/// Every call resets Age, sets Extinct and adjusts the game counters, but the notification
		/// and achievement appear only when life was not already extinct. War has no achievement.
		/// </summary>
		public void DestroyLife(ExtinctEvent extinctionType)
		{
			Age = 0;
	
			ExtinctionType = extinctionType;
	
			if(Stage != LifeStage.Extinct)
			{
				switch(extinctionType)
				{
				case ExtinctEvent.Collision:
					Notifications.Post("Life eradicated", "The life on " + Body.Name + " has met its end due to a collision with a large body.", true, 4);
					Bootstrap.GetInstance().Achievements.TriggerAchievement(progress.AchievementKeys.KillLifeViaMeteor, true);
					break;
				case ExtinctEvent.Heat:
					Notifications.Post("Life eradicated", "The life on " + Body.Name + " has been destroyed, as the planet flew too close to its star.", true, 4);
					Bootstrap.GetInstance().Achievements.TriggerAchievement(progress.AchievementKeys.KillLifeViaHeat, true);
					break;
				case ExtinctEvent.Cold:
					Notifications.Post("Life eradicated", "The life on " + Body.Name + " have experienced a big freeze and all life has met its end.", true, 4);
					Bootstrap.GetInstance().Achievements.TriggerAchievement(progress.AchievementKeys.KillLifeViaCold, true);
					break;
				case ExtinctEvent.War:
					Notifications.Post("Life eradicated", "The life on " + Body.Name + " had a planet wide war resulting in the detonation of nuclear bombs destroying everything.", true, 4);
					break;
				}
			}
	
			Stage = LifeStage.Extinct;
	
			Bootstrap bs = Bootstrap.GetInstance();
	
			if(satellites != null)
			{
				for(int i = 0; i < satellites.Count; i ++)
				{
					Destroy(satellites[i]);
				}
			}
	
			bs.Game.ActiveGameModel.LifeInstances--;
			bs.Game.ActiveGameModel.ExtinctionEvents++;
	
			PlanetAppearanceController ac = (PlanetAppearanceController)Body.AppearanceController;
			if(ac != null) {
	
				ac.Population = 0;
			}
		}
	
		public void LaunchSatellite() 
		{
			// This is called every frame. It adds up waiting time, so a launch happens at most
			// once every 5 seconds, and not after 10 containers exist.
			if(timeSinceLastSatelliteLaunch < 5 || satellites.Count >= 10) {
	
				timeSinceLastSatelliteLaunch += Time.deltaTime;
				return;
			}
	
			timeSinceLastSatelliteLaunch = 0;
			
			StartCoroutine(LaunchSatelliteSequence());
		}
		
		/// <summary>
		/// Puts a random satellite inside a container that is three times the scale and spins about
		/// a random axis at 1 to 5 rpm in either direction. The satellite then grows and moves
		/// outward over one second.
		/// </summary>
		IEnumerator LaunchSatelliteSequence() {
			
			// new object holder
			GameObject o = Instantiate(Bootstrap.GetInstance().Resources.Prefabs.BodyPrefabs.Satellites.Random());
			SatelliteHandler view = o.GetComponent<SatelliteHandler>();
			
			// held inside a container that mimics the planet
			view.Parent = this.transform;
			
			GameObject container = new GameObject();
			container.transform.SetParent(this.transform, false);
			container.transform.localScale = Vector3.one * 3;
			
			BodySpin spin = container.AddComponent<BodySpin>();
			spin.Axis = BriroDexExtensions.RandomVector3(0, 1).normalized;
			spin.RevolutionsPerMinute = UnityEngine.Random.Range(1f, 5f) * (UnityEngine.Random.Range(0f, 1f) > 0.5 ? 1 : -1);
			
			o.transform.SetParent(container.transform, false);
			
			this.satellites.Add(container);
			
			Vector3 position = BriroDexExtensions.RandomVector3(0f, 1f);
			// The cross product puts the offset perpendicular to the spin axis, at a distance of
			// 1/rpm, so 2 rpm gives 0.5. A negative rpm flips the side.
			position = Vector3.Cross(spin.Axis, position).normalized * (1 / spin.RevolutionsPerMinute);
			
			Vector3 scale = Vector3.one * 0.5f;
			
			// set transforms via lerp
			float normalizedTime = 0;
			float timePassed = 0;
			float duration = 1;
			
			// Clamp01 makes normalizedTime reach exactly 1, which ends the loop on a frame that
			// places the satellite at its final position and scale.
			do {
				normalizedTime = Mathf.Clamp01(timePassed / duration);
				timePassed += Time.deltaTime;

				o.transform.localPosition = Vector3.Lerp(Vector3.zero, position, normalizedTime);
				o.transform.localScale = Vector3.Lerp(Vector3.zero, scale, normalizedTime);

				yield return new WaitForEndOfFrame();
			} while(normalizedTime != 1);
		}

		#region persistence
		public JSONObject ToJSON() 
		{
			JSONObject jsonobj = new JSONObject();
			jsonobj.AddField("Stage", Stage.ToString());
			jsonobj.AddField("Type", Type.ToString());
			jsonobj.AddField("StartDate", StartDate.ToString());
			
			return jsonobj;
		}
		
		public void LoadLifeHandler(JSONObject obj) 
		{
			Initialized = true;
			
			Body = gameObject.GetComponent<SimpleBody>();
			satellites = new List<GameObject>();
			// The starting temperature is not saved, so the tolerance is measured from the
			// temperature at load time.
			StartTemperature = Body.Temperature;
			
			string stage = obj.GetField("Stage").str;
			Stage = (LifeStage)Enum.Parse (typeof(LifeStage), stage, true);
			
			string type = obj.GetField("Type").str;
			Type = (SentientLifeType)Enum.Parse (typeof(SentientLifeType), type, true);
			
			StartDate = obj.GetField("StartDate").i;
		}
		#endregion
	}
	
	
}

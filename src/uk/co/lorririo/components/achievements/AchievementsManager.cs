using System.Collections.Generic;

namespace uk.co.lorririo.components.achievements {
	/// <summary>
	/// Base class for a registry of achievements keyed by any object. The base constructor creates
	/// the dictionary and then calls RegisterAchievements, before the subclass constructor body
	/// runs.
	/// </summary>
	public abstract class AchievementsManager {

		protected Dictionary<object, Achievement> achievements;

		public abstract void RegisterAchievements();

		public AchievementsManager() {
			achievements = new Dictionary<object, Achievement>();
			RegisterAchievements();
		}

		public List<Achievement> List {
			get { return new List<Achievement>(achievements.Values); }
		}

		/// <summary>
		/// Unknown keys are ignored.
		/// </summary>
		public virtual void TriggerAchievement(object key, bool complete = true) {
			Achievement achievement;
			achievements.TryGetValue(key, out achievement);
			if (achievement != null) {
				achievement.Trigger(complete);
			}
		}

		protected void RegisterAchievement(Achievement achievement) {
			// Dictionary.Add throws if the key is already registered.
			achievements.Add(achievement.Key, achievement);
		}

		public void UnlockAll() {
			foreach(var achievement in achievements) {
				// Marks each achievement complete without calling its callbacks.
				achievement.Value.Trigger(true, false);
			}
		}
	}
}

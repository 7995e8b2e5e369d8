/*
 * Holds one achievement whose completed flag is stored in PlayerPrefs under "Achievements/" plus
 * its name. The flag is loaded in the constructor and saved on every change. Trigger ignores calls
 * that would not change the state. A change to complete calls onComplete unless listeners are
 * suppressed. Achievements with the same name share one stored flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.lorririo.components.achievements {
	public class Achievement {

		private object key;
		private string playerPrefsKey;
		private bool complete;
		private string name;
		private string description;
		private Sprite sprite;
		private UnityAction<Achievement> onComplete;

		public Achievement(object key, string name, string description, Sprite sprite, UnityAction<Achievement> onComplete = null) {
			this.key = key;
			playerPrefsKey = "Achievements/" + name;
			this.name = name;
			this.sprite = sprite;
			this.description = description;
			this.onComplete = onComplete;
			LoadProgress();
		}

		public bool IsComplete {
			get { return complete; }
		}

		public object Key {
			get { return key; }
		}

		public string PlayerPrefsKey {
			get { return playerPrefsKey; }
		}

		public string Name {
			get { return name; }
		}

		public string Description {
			get { return description; }
		}

		public Sprite Sprite {
			get { return sprite; }
		}

		public UnityAction<Achievement> OnComplete {
			get { return onComplete; }
		}

		/// <summary>
		/// Same as Trigger(complete, true), so the callback runs.
		/// </summary>
		public void Trigger(bool complete) {
			Trigger(complete, true);
		}

		public void Trigger(bool complete, bool invokeListeners) {
			if (complete == this.complete) return;

			this.complete = complete;
			SaveProgress();

			if (complete && onComplete != null) {
				if (invokeListeners) {
					onComplete.Invoke(this);
				}
			}
		}

		private void SaveProgress() {
			PlayerPrefs.SetInt(playerPrefsKey, complete ? 1 : 0);
		}

		private void LoadProgress() {
			// A missing key reads as 0, so a new achievement starts incomplete.
			complete = PlayerPrefs.GetInt(playerPrefsKey) == 1 ? true : false;
		}
	}
}

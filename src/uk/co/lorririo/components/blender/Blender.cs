/*
 * Interpolates a value from Original to Goal over time; Update is called once per frame and passes
 * each new Current to onUpdate. Progress comes from scaled Time.deltaTime, and subclasses supply
 * the interpolation in BlendFromTo. NormalizedTime 1 means idle. Initialize sets that state and
 * reports the value; Blend and BlendTo reset progress to start a new run.
 */
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.blender {
	public abstract class Blender<T> {

		T goal;
		T original;
		T current;
		UnityAction<T> onUpdate;

		float duration;
		float timePassed;
		float normalizedTime;

		bool isInitialized;

		public Blender(UnityAction<T> onUpdate) {
			this.onUpdate = onUpdate;
		}

		public T Goal {
			get {
				return goal;
			}
			set {
				goal = value;
			}
		}

		public T Original {
			get {
				return original;
			}
			set {
				original = value;
			}
		}

		public T Current {
			get {
				return current;
			}
		}

		public float NormalizedTime {
			get {
				return normalizedTime;
			}
		}

		public bool isBlending {
			get {
				return normalizedTime != 1;
			}
		}

		abstract protected T BlendFromTo(T from, T to, float time);

		public void Blend(T from, T to, float time) {
			isInitialized = true;
			original = from;
			goal = to;
			current = original;
			duration = time;
			timePassed = 0;
			normalizedTime = 0;
		}

		public void BlendTo(T goal, float time) {
			if (!isInitialized) {
				Initialize(goal);
			}

			// A new run starts from the value reached so far, so changing the goal mid-blend has
			// no jump; 0 to 10 at progress 0.4 restarts from 4.
			original = BlendFromTo(original, this.goal, normalizedTime);
			this.goal = goal;
			duration = time;
			timePassed = 0;
			normalizedTime = 0;
		}

		public void Initialize(T original) {
			isInitialized = true;

			this.original = original;
			goal = original;
			current = original;
			duration = 0;
			normalizedTime = 1;
			timePassed = 0;

			onUpdate.Invoke(original);
		}

		public void Stop() {
			original = current;
			goal = current;
			normalizedTime = 1;
			duration = 0;
			timePassed = 0;
		}

		public void Update() {
			if (normalizedTime == 1) return;

			// Progress is taken before time is added, so the first Update reports Original; a zero
			// duration finishes in one call.
			normalizedTime = duration != 0 ? 
				Mathf.Clamp(timePassed / duration, 0, 1) : 1;

			current = BlendFromTo(Original, Goal, normalizedTime);

			onUpdate.Invoke(current);

			timePassed += Time.deltaTime;
			if (timePassed > duration) {
				timePassed = duration;
			}
		}
	}
}

/*
 * Runs a splash sequence in a coroutine started from Awake. After a one-second pause, the splash
 * fades in while the logo bounces. Scene 1 then loads additively and is made active, and the
 * splash holds until 2.5 seconds have passed since loading began. Finally the splash and then the
 * background fade out, and the object destroys itself. DontDestroyOnLoad keeps it alive across the
 * scene load, and unscaled time keeps a zero time scale from stalling it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace uk.co.brirodex.pocketuniverse.splash {

	public class SplashScreen : MonoBehaviour {

		public CanvasGroup SplashScreenCanvasGroup;
		public CanvasGroup BackgroundCanvasGroup;
		public RectTransform LogoContainer;

		private AsyncOperation sceneLoadHandle;

		void Awake () {
			DontDestroyOnLoad (gameObject);
			StartCoroutine(EnterSequence());
		}

		IEnumerator EnterSequence () {
          yield return new WaitForSecondsRealtime(1f);

			float t, timePassed=t=0;
			float normalizedTime = t;
			do {
				// This is computed before timePassed advances, so the frame that reaches 1 still
				// draws the final pose, and Clamp01 returns exactly 1, so the != test ends the
				// loop.
				normalizedTime = Mathf.Clamp01(timePassed / 1.5f);
				timePassed += Time.unscaledDeltaTime;
				yield return new WaitForEndOfFrame();
				// Multiplying by 3 brings the fade to full opacity after 0.5 s of the 1.5 s phase.
				SplashScreenCanvasGroup.alpha = normalizedTime*3;

				float amp = 0.5f;
				float freq = 1.5f;
				float decay = 3.0f;
				// This is a damped sine. For example, at normalizedTime 1/6 the sine is 1 and
				// e^0.5 ≈ 1.65, so z ≈ 1.30.
				float z = 1.0f + Mathf.Abs( amp * Mathf.Sin( normalizedTime * freq * Mathf.PI*2 ) / (Mathf.Exp( normalizedTime * decay )) );
				LogoContainer.localScale = Vector3.one * z;
				// The logo rises 100 units per unit of extra scale, about 30 at z 1.30.
				LogoContainer.anchoredPosition = new Vector2( 0, (z - 1) * 100 );
			} while (normalizedTime != 1f);

			sceneLoadHandle = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
            sceneLoadHandle.allowSceneActivation = true;
			// Load time is counted here so the next wait pads the total to at least 2.5 s.
			timePassed = 0;
			while (!sceneLoadHandle.isDone) {
				yield return new WaitForEndOfFrame();
				timePassed += Time.unscaledDeltaTime;
			}
            SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(1));

			while (timePassed<2.5f) {
				yield return new WaitForEndOfFrame();
				timePassed += Time.unscaledDeltaTime;
			}

			timePassed = t = 0;	
			normalizedTime = t;
			do {
				normalizedTime = Mathf.Clamp01(timePassed / 0.5f);
				timePassed += Time.unscaledDeltaTime;
				yield return new WaitForEndOfFrame();
				SplashScreenCanvasGroup.alpha = 1-normalizedTime;
			} while (normalizedTime != 1f);

			timePassed = t = 0;	
			normalizedTime = t;
			do {
				normalizedTime = Mathf.Clamp01(timePassed / 0.5f);
				timePassed += Time.unscaledDeltaTime;
				yield return new WaitForEndOfFrame();
				BackgroundCanvasGroup.alpha = 1 - normalizedTime;
			} while (normalizedTime != 1f);

			Destroy(this.gameObject);
		}
	}
}

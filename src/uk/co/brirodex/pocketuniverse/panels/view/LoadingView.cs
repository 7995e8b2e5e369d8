/*
 * Drives a loading bar from counts of loaded and total assets. Either count setter recomputes the
 * fraction and asks a FloatBlender to move toward it, and Update advances the blender each frame,
 * which calls back into OnProgressSet to place the bar and set the percentage text.
 */
using UnityEngine;
using uk.co.lorririo.components.blender;
using UnityEngine.UI;


namespace uk.co.brirodex.pocketuniverse.panels.view {
	public class LoadingView : MonoBehaviour  {
		private int assetsLoaded;
		public RectTransform LoadingBar;
		public Text PercentageText;
		private int assetsToLoad;

		private FloatBlender progressBlender = null;
		private float progress;

		public int AssetsToLoad {
			get {
				return assetsToLoad;
			}

			set {
				assetsToLoad = value;
				SetLoadingBarProgress((float) AssetsLoaded / (float) AssetsToLoad);
			}
		}

		public int AssetsLoaded {
			get {
				return assetsLoaded;
			}

			set {
				assetsLoaded = value;
				// The fraction is loaded over total, for example 3 of 12 gives 0.25.
				SetLoadingBarProgress((float) AssetsLoaded / (float) AssetsToLoad);
			}
		}

		FloatBlender ProgressBlender {
			get {
				if(progressBlender == null) {
					progressBlender = new FloatBlender(OnProgressSet);
				}

				return progressBlender;
			}
		}

		public void SetLoadingBarProgress(float progress) {
			// Zero is applied with no blend, so the bar snaps back to empty and the text reads 0%
			// at once.
			if(progress == 0.0f) {
				ProgressBlender.Blend(0, 0, 0);
				PercentageText.text = "0%";
				return;
			}

			// Blends from the last value OnProgressSet applied to the new target, passing 0.20f to
			// the blender.
			ProgressBlender.Blend(this.progress, progress, 0.20f);
		}

		void OnProgressSet(float progress) {
			// The anchors keep a full-width bar and slide it: at 0.25 they span -0.75 to 0.25, so
			// only the right quarter of the bar sits inside the parent.
			LoadingBar.anchorMax= new Vector2(progress,1);
			LoadingBar.anchorMin = new Vector2(progress-1,0);
			// The shown number is progress times 110, clamped to 0–100 and truncated: 0.5 shows
			// 55%, and from about 0.91 up it shows 100%.
			PercentageText.text = ((int)Mathf.Clamp(progress*110, 0,100))+"%";
			this.progress = progress;
		}
		

		void Update() {
			ProgressBlender.Update();
		}
	}
}

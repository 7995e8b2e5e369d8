/*
 * Drives the particle effects of a heat ray: a line emitter that streams from the source toward
 * the target, and a burst placed where the ray hits. Particle lifetime is set to distance divided
 * by start speed, so particles die on reaching the ray's end.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game {
	public class HeatRayVisualizer : MonoBehaviour {

		public ParticleSystem HitParticles;
		public ParticleSystem LineParticles;

		private void Awake() {
			ParticleSystem.MainModule mainModule = this.LineParticles.main;
			// Before any target is known, the line reaches as far as the camera controller's
			// radius.
			mainModule.startLifetime = Bootstrap.GetInstance().Game.CameraController.Radius / mainModule.startSpeed.constant;
		}

		public void SetVisible(bool visible) {
			if (visible) {
				this.HitParticles.gameObject.SetActive(true);
				this.HitParticles.Play();

				this.LineParticles.Play();
				this.LineParticles.Resimulate();
			} else {
				this.HitParticles.gameObject.SetActive(false);
				this.HitParticles.Stop();

				this.LineParticles.Stop();
			}
		}

		public void UpdateLaser(Vector3 fromPosition, Vector3 toPosition, Vector3 hitPosition) {
			this.HitParticles.transform.position = hitPosition;

			this.LineParticles.transform.position = fromPosition;
			this.LineParticles.transform.LookAt(toPosition);

			ParticleSystem.MainModule mainModule = this.LineParticles.main;
			// Each update recomputes lifetime from the new length; for a 10-unit ray at speed 5,
			// particles live 2 seconds.
			mainModule.startLifetime = (fromPosition - toPosition).magnitude / mainModule.startSpeed.constant;
		}

	}

}

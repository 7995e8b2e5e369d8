/*
 * Shows a laser as two particle systems: a line emitter placed at the origin and aimed at the
 * target, and a hit effect at the impact point. The line's particle lifetime is set to distance
 * divided by start speed, so particles expire as they reach the far end.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class LaserVisualizer : MonoBehaviour
    {
        public ParticleSystem HitParticles;
        public ParticleSystem LineParticles;

        void Awake()
        {
            // Until the first UpdateLaser call, the line's length is taken from the camera
            // controller's Radius.
            ParticleSystem.MainModule mainModule = LineParticles.main;
            // Only the constant part of startSpeed is used. For example, a radius of 50 and a
            // speed of 25 give a lifetime of 2 s.
            mainModule.startLifetime =
                Bootstrap.GetInstance().Game.CameraController.Radius / mainModule.startSpeed.constant;
        }

        public void SetColor(Color color)
        {
            ParticleSystem.MainModule mainModule = HitParticles.main;
            mainModule.startColor = color;

            mainModule = LineParticles.main;
            mainModule.startColor = color;
        }

        public void SetVisible(bool visible)
        {
            if (visible)
            {
                HitParticles.gameObject.SetActive(true);
                HitParticles.Play();

                LineParticles.Play();
                LineParticles.Resimulate();
            }
            else
            {
                // Hiding deactivates the hit effect's object and stops emission on both systems.
                HitParticles.gameObject.SetActive(false);
                HitParticles.Stop();

                LineParticles.Stop();
            }
        }

        public void UpdateLaser(Vector3 fromPosition, Vector3 toPosition, Vector3 hitPosition)
        {
            // The hit point is placed on its own, so it may differ from toPosition, which only
            // sets the line's direction and length.
            HitParticles.transform.position = hitPosition;

            LineParticles.transform.position = fromPosition;
            LineParticles.transform.LookAt(toPosition);

            ParticleSystem.MainModule mainModule = LineParticles.main;
            // Lifetime is distance divided by speed: endpoints 20 units apart at speed 40 give 0.5
            // s, so particles die at the target.
            mainModule.startLifetime = (fromPosition - toPosition).magnitude / mainModule.startSpeed.constant;
        }
    }
}

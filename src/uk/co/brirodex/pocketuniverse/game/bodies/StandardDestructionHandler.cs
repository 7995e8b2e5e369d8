/*
 * Runs a body's destruction once it is triggered. The camera stops following the body and its
 * Roche particles are cleared. Then one of two coroutines runs. With a target, the body is pulled
 * in, shrunk and finally swallowed. Without one, it explodes in place. Both paths disable the
 * collider and remove the body from the game's body list. Both activate and scale the destruction
 * particles and swap the body's renderers for the particles' renderers. They then wait until no
 * particles remain before destroying the object. Reset puts the particle objects back into an
 * inactive, pre-destruction state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class StandardDestructionHandler.
    /// </summary>
    public class StandardDestructionHandler : BodyDestructionHandler
    {
        /// <summary>
        /// The particle manipulator
        /// </summary>
        protected DestructionParticleManipulator particleManipulator;
        /// <summary>
        /// The original scale
        /// </summary>
        private float originalScale;
        /// <summary>
        /// The is invisible
        /// </summary>
        private bool isInvisible;
        /// <summary>
        /// The duration
        /// </summary>
        private float duration;
        /// <summary>
        /// The time passed
        /// </summary>
        private float timePassed;
        /// <summary>
        /// The normalized time
        /// </summary>
        private float normalizedTime;

        #region Public Methods

        /// <summary>
        /// Initializes the body's destruction handler.
        /// </summary>
        /// <param name="body">The body.</param>
        /// <param name="destructionParticles">The destruction particles.</param>
        /// <param name="rocheHandler">The roche limit handler.</param>
        public override void Initialize(SimpleBody body, ParticleSystem destructionParticles, RocheLimitHandler rocheHandler)
        {
            base.Initialize(body, destructionParticles, rocheHandler);
            // The manipulator is read from the particle object itself. The sequences look up every
            // manipulator in its children separately.
            particleManipulator = destructionParticles.GetComponent<DestructionParticleManipulator>();
        }

        /// <summary>
        /// Resets the destruction handler.
        /// </summary>
        public void Reset()
        {
            // The particles are hidden until a destruction sequence activates them again.
            DestructionParticles.gameObject.SetActive(false);
            isInvisible = false;
            IsDestroyed = false;
            // Both manipulator and masker components are reset, so reused particles start fresh.
            var manipulators = DestructionParticles.GetComponentsInChildren<DestructionParticleManipulator>();
            foreach (var m in manipulators)
            {
                m.Reset();
            }
            var maskers = DestructionParticles.GetComponentsInChildren<DestructionParticles>();
            foreach (var m in maskers)
            {
                m.Reset();
            }
        }

        /// <summary>
        /// Triggers a destruction sequence with an optional input target.
        /// </summary>
        /// <param name="target">The target.</param>
        public override void TriggerDestruction(SimpleBody target = null)
        {
            base.TriggerDestruction(target);
            IsDestroyed = true;
            // The camera is released here because the followed object will be destroyed.
            var cameraController = Bootstrap.GetInstance().Game.CameraController;
            if (cameraController.FollowedObject == Body.gameObject)
            {
                cameraController.UnfollowObject();
            }
            RocheHandler.ClearParticles();
            if (Target != null)
            {
                // The target's handler is pointed back at this body, so both sides of the merge
                // know their partner.
                Target.DestructionHandler.Target = Body;
                StartCoroutine(DestructionSequenceWithTarget());
            }
            else
            {
                StartCoroutine(DestructionSequence());
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Destructions the sequence with target.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator DestructionSequenceWithTarget()
        {
            var collider = GetComponent<Collider>();
            // The collider is switched off first, so the dying body raises no further collisions
            // while it animates.
            collider.enabled = false;
            collider.isTrigger = false;
            var velocity = Body.Velocity;
            originalScale = Body.transform.localScale.x;
            Bootstrap.GetInstance().Game.Bodies.Remove(Body);
            timePassed = 0f;
            normalizedTime = 0f;
            var relativeVelocity = velocity - Target.Velocity;
            if (relativeVelocity.magnitude > 1.0f)
            {
                // The approach time scales with distance over closing speed. At distance 6 and
                // relative speed 3, the duration is 10 × 6 / 3 = 20 seconds. At relative speeds of
                // 1 or less, a fixed 2 seconds is used, which also avoids dividing by a tiny
                // speed.
                duration = 10f * (Body.transform.position - Target.transform.position).magnitude / (relativeVelocity.magnitude);
            }
            else
            {
                duration = 2;
            }
            DestructionParticles.gameObject.SetActive(true);
            var particleSystems = DestructionParticles.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in particleSystems)
            {
                // The particle systems are sized to twice the body's width. A body of scale 1.5
                // gets particles at scale 3.
                p.transform.localScale = Vector3.one * originalScale * 2;
            }
            var manipulators = DestructionParticles.GetComponentsInChildren<DestructionParticleManipulator>();
            foreach (var m in manipulators)
            {
                m.Initialize(Body, Target);
            }
            var maskers = DestructionParticles.GetComponentsInChildren<DestructionParticles>();
            foreach (var m in maskers)
            {
                m.Initialize(Body, Target);
            }
            var displacement = Body.transform.position - Target.transform.position;
            // This records the nearest approach so far and keeps the body from drifting back out.
            var closestDistance = displacement.magnitude;
            do
            {
                // The fraction of the duration elapsed, clamped to 0–1, drives both the pull and
                // the shrink.
                normalizedTime = Mathf.Clamp01(timePassed / duration);
                // Nothing moves while time is paused (delta of 0) or once the target is gone.
                if (Time.deltaTime > 0 && Target != null)
                {
                    // Gravity changes the velocity's direction. The body then steps one unit per
                    // second along that direction, so the step length does not follow the speed.
                    velocity += Time.deltaTime * Bootstrap.GetInstance().Game.Physics.CalculateGravitationalForce(Body.Mass, Body.transform.position, Target.Mass, Target.transform.position);
                    Body.transform.position += velocity.normalized * Time.deltaTime;
                    try
                    {
                        // Each frame the body is lerped toward the target by the elapsed fraction,
                        // so the pull strengthens over time. At a fraction of 1 the body lands on
                        // the target.
                        Body.transform.position = Vector3.Lerp(Body.transform.position, Target.transform.position, normalizedTime);
                        if (Target.Type != SimpleBody.BodyType.BlackHole)
                        {
                            Body.transform.localScale = Vector3.Lerp(Vector3.one * originalScale, Vector3.one * originalScale * 0.5f, normalizedTime);
                        }
                        else
                        {
                            // Vector3.Lerp clamps t. Against a black hole the body reaches 1% of
                            // its size after 5% of the duration, for example 1 second of a
                            // 20-second approach.
                            Body.transform.localScale = Vector3.Lerp(Vector3.one * originalScale, Vector3.one * originalScale * 0.01f, normalizedTime * 20);
                        }
                    }
                    catch
                    {
                    }
                    displacement = Body.transform.position - Target.transform.position;
                    var distance = displacement.magnitude;
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                    }
                    else
                    {
                        // If the distance did not shrink, the body is put at 90% of its closest
                        // distance along the current direction. A closest distance of 4 becomes
                        // 3.6.
                        Body.transform.position = Target.transform.position + displacement.normalized * closestDistance * 0.9f;
                    }
                    if (!isInvisible)
                    {
                        // The swallow radius is the larger of half the size difference and a
                        // quarter of the target's scale. A target of 4 and a body of 1 give
                        // max(1.5, 1) = 1.5.
                        if (distance < Mathf.Max((Target.transform.localScale.x - Body.transform.localScale.x) * 0.5f, Target.transform.localScale.x * 0.25f))
                        {
                            // At the moment of swallowing, the body is hidden and only the
                            // destruction particles stay visible.
                            var renderers = GetComponentsInChildren<Renderer>();
                            foreach (var r in renderers)
                            {
                                r.enabled = false;
                            }
                            renderers = DestructionParticles.GetComponentsInChildren<Renderer>();
                            foreach (var r in renderers)
                            {
                                r.enabled = true;
                            }
                            isInvisible = true;
                        }
                    }
                }

                yield return new WaitForEndOfFrame();
                // Time is added after the frame wait, so the first iteration always runs at a
                // fraction of 0.
                timePassed += Time.deltaTime;
            }
            while (normalizedTime != 1 && Target != null && !isInvisible);
            // Emission stops for the whole hierarchy, then the coroutine waits for live particles
            // to die out. The count checked is that of the root system only.
            DestructionParticles.Stop(true);
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (DestructionParticles.particleCount > 0);
            Destroy(gameObject);
        }

        /// <summary>
        /// Destructions the sequence.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator DestructionSequence()
        {
            // Picks a large or a small explosion sound with roughly even odds.
            Body.PlayAudioClip((UnityEngine.Random.Range(0f, 1f) > 0.5f) ? Bootstrap.GetInstance().Audio.LargeExplosions.Random() : Bootstrap.GetInstance().Audio.SmallExplosions.Random());
            var collider = GetComponent<Collider>();
            collider.enabled = false;
            collider.isTrigger = false;
            var velocity = Body.Velocity;
            originalScale = Body.transform.localScale.x;
            Bootstrap.GetInstance().Game.Bodies.Remove(Body);
            timePassed = 0f;
            normalizedTime = 0f;
            DestructionParticles.gameObject.SetActive(true);
            var particleSystems = DestructionParticles.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in particleSystems)
            {
                p.transform.localScale = Vector3.one * originalScale * 2;
            }
            var manipulators = DestructionParticles.GetComponentsInChildren<DestructionParticleManipulator>();
            foreach (var m in manipulators)
            {
                // Passing the body as its own target centres the explosion on the body.
                m.Initialize(Body, Body);
            }
            // With no approach phase, the body is hidden at once and the particles take its place.
            var renderers = GetComponentsInChildren<Renderer>();
            foreach (var r in renderers)
            {
                r.enabled = false;
            }
            renderers = DestructionParticles.GetComponentsInChildren<Renderer>();
            foreach (var r in renderers)
            {
                r.enabled = true;
            }
            isInvisible = true;
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (DestructionParticles.particleCount > 0);
            Destroy(gameObject);
        }

        #endregion Private Methods
    }
}

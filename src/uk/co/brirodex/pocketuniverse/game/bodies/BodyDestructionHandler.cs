/*
 * Base component for destroying a body. Initialize wires in the body, its particles and an
 * optional roche limit handler. TriggerDestruction records what destroyed the body, flags it and
 * removes it from the game's body list. When the component is destroyed, OnDestroy also destroys
 * the roche handler's separate object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public abstract class BodyDestructionHandler : MonoBehaviour
    {
        public SimpleBody Body;

        public SimpleBody Target;

        public bool IsDestroyed = false;

        public ParticleSystem DestructionParticles;

        public RocheLimitHandler RocheHandler;

        public virtual void Initialize(SimpleBody body, ParticleSystem destructionParticles, RocheLimitHandler rocheHandler)
        {
            Body = body;
            DestructionParticles = destructionParticles;
            RocheHandler = rocheHandler;

            if (rocheHandler != null)
                rocheHandler.Initialize(Body, destructionParticles);
        }

        public virtual void TriggerDestruction(SimpleBody target = null)
        {
            Target = target;

            // Collision handling reads this flag to ignore any further contact with a body that is
            // already on its way out.
            IsDestroyed = true;

            Bootstrap.GetInstance().Game.Bodies.Remove(Body);
        }

        void OnDestroy()
        {
            if (RocheHandler != null)
            {
                GameObject.Destroy(RocheHandler.gameObject);
            }
        }
    }
}

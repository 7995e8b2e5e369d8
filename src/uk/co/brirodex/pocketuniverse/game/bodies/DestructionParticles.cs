/*
 * Keeps a particle emitter at the point on a target's surface that faces the other body, following
 * the target as it moves. Initialize stores that point as an offset from the target and emits a
 * full burst. Update re-applies the offset every frame, and Reset stops the following.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public class DestructionParticles : MonoBehaviour
    {
        private ParticleSystem particleSystem;

        private SimpleBody target;

        private Vector3 poi;

        private Vector3 previousPosition;

        void Awake()
        {
            particleSystem = this.GetComponent<ParticleSystem>();
        }

        public void Initialize(SimpleBody body, SimpleBody target)
        {
            this.target = target;

            // Passing the same body as both arguments means a self-destruction. The offset is then
            // zero, so Update places the emitter on the body itself.
            if (body == target)
            {
                poi = Vector3.zero;
            }
            else
            {
                Vector3 posDir = (body.transform.position - target.transform.position);

                // Half the x scale is used as the radius. A target at the origin with scale 4 and
                // a body at (10,0,0) give a point and an offset of (2,0,0).
                Vector3 expPoi = (target.transform.position + target.transform.localScale.x * 0.5f * posDir.normalized);

                poi = expPoi - target.transform.position;
            }

            particleSystem.Emit(particleSystem.maxParticles);
        }

        public void Reset()
        {
            target = null;

            poi = Vector3.zero;
        }

        void Update()
        {
            if (target == null)
                return;
             
             // Holds the emitter's world rotation fixed regardless of any parent's rotation.
             transform.rotation = Quaternion.identity;

            transform.position = target.transform.position + poi;
        }
    }
}

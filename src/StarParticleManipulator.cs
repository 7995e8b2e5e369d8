/*
 * On each particle update, adds an outward push to every particle along its offset from the star,
 * using a factor that is flat within 0.5 units of the star's y-plane, falls off beyond that band,
 * and is scaled by the sine of the angle from the y axis. Any particle farther than 2 units is
 * moved back onto that radius.
 */
using LibNoise;
using UnityEngine;

public class StarParticleManipulator : ParticleManipulator {
	private ModuleBase Noise;

	private void Start() {
		Enabled = true;
		CreateVectorField();
	}

	protected override void UpdateParticles(ParticleSystem.Particle[] particles, int particleCount) {
		float forceAmp = 1f;
		float fieldRadius = 0.5f;

		for( int i = 0; i < particleCount; i++ ) {
			Vector3 position = particles[i].position - transform.position;

			// Beyond the band the force falls with the cube of distance: |y| 1.5 gives df 1 and
			// force 0.25/3.375, about 0.074, compared with 2 inside the band.
			float df = Mathf.Max( Mathf.Abs( position.y ) - fieldRadius, 0f );

			// Inside the band df is 0, so the force holds its peak value there.
			float force = forceAmp*2*Mathf.Pow( fieldRadius, 3 )/ Mathf.Pow( fieldRadius+df, 3 );

			float lat = Vector3.Angle( Vector3.up, position );
			Vector3 appliedForce = force * position * Mathf.Sin( lat * Mathf.Deg2Rad );
			particles[i].velocity += appliedForce;

			if( position.magnitude > 2 ) {
				particles[i].position = transform.position + position.normalized * 2;
			}
		}
	}

	private void CreateVectorField() {
	}

}

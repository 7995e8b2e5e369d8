/*
 * Simulates tidal stripping. Each body's handler follows that body with a trigger collider. When a
 * launched body enters the trigger of a body with mass of at least 150, the entering body's own
 * handler is aimed at that body. While in range and the target is more than ten times heavier, the
 * handler emits debris, moves mass to the target and pulls the particles in with gravity in
 * FixedUpdate.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
	public class RocheLimitHandler : MonoBehaviour
	{
		/// <summary>
		/// A value of 2 allows one emission every half second.
		/// </summary>
		public int EmissionPerSec = 2;
	
		private SimpleBody body;
		private SimpleBody target;
	
		private float timeSinceLastEmission;
		private bool withinRange;
	
		private ParticleSystem[] particleSystems;
		/// <summary>
		/// The setter allocates one buffer per system, sized to its maxParticles, for GetParticles
		/// and SetParticles.
		/// </summary>
		private ParticleSystem[] ParticleSystems {
			get { return particleSystems; }
			set 
			{
				particleSystems = value;
				particlesArray = new ParticleSystem.Particle[particleSystems.Length][];
				for(int i = 0; i < particlesArray.Length; i++) {
					
					particlesArray[i] = new ParticleSystem.Particle[particleSystems[i].maxParticles];
				}
			}
		}
		private ParticleSystem.Particle[][] particlesArray;
	
		public void Initialize(SimpleBody body, ParticleSystem destructionParticles)
		{
			this.body = body;
			if(body.Type == SimpleBody.BodyType.BlackHole) {
	
				GetComponent<SphereCollider>().radius = 5;
			}
	
			ParticleSystems = destructionParticles.GetComponentsInChildren<ParticleSystem>();
	
			this.transform.SetParent(Bootstrap.GetInstance().Game.BodyPool, false);
		}
	
		private void OnTriggerEnter(Collider collider)
		{
			SimpleBody b = collider.GetComponent<SimpleBody>();
	
			// Stars and black holes capture only other stars or black holes, and bodies under mass
			// 150 capture nothing.
			if(b == null || 
				!body.IsLaunched || !b.IsLaunched ||
				b == body || 
				b.IsDestroyed || body.IsDestroyed ||
				((body.Type == SimpleBody.BodyType.Star || body.Type == SimpleBody.BodyType.BlackHole) && (b.Type != SimpleBody.BodyType.Star && b.Type != SimpleBody.BodyType.BlackHole )) ||
				body.Mass < 150 ||
				b.DestructionHandler == null || b.DestructionHandler.RocheHandler == null) {
	
				return;
			}
	
			// The state is written to the entering body's handler, not to this one.
			b.DestructionHandler.RocheHandler.target = body;
			b.DestructionHandler.RocheHandler.withinRange = true;
	
			foreach(ParticleSystem ps in b.DestructionHandler.RocheHandler.particleSystems) {
	
				ps.transform.localScale = b.transform.localScale;
			}
		}
	
		private void OnTriggerExit(Collider collider)
		{
			SimpleBody b = collider.GetComponent<SimpleBody>();
	
			if(b == null || 
				!body.IsLaunched || !b.IsLaunched ||
				b == body || 
				b.IsDestroyed || body.IsDestroyed) {
	
				return;
			}
	
			if(b.DestructionHandler != null && b.DestructionHandler.RocheHandler != null) {
	
				// stop particle input
				b.DestructionHandler.RocheHandler.withinRange = false;
			}
		}
	
		private void Update()
		{
			if(body == null || !body.IsLaunched || body.IsDestroyed) {
	
				return;
			}
	
			transform.position = body.transform.position;
			transform.localScale = body.transform.localScale;
	
			// if destroyed empty the pool
			if(body.IsDestroyed && ParticleSystems != null && ParticleSystems.Length > 0 && ParticleSystems[0].IsAlive(true)) {
			
				for(int i = 0; i < particleSystems.Length; i++) {
	
					int total = particleSystems[i].GetParticles(particlesArray[i]);
	
					for(int j = 0; j < total; j++) {
	
						particlesArray[i][j].remainingLifetime = 1;
					}
	
					particleSystems[i].SetParticles(particlesArray[i], total);
				}
			}
	
			if(target == null || !target.IsLaunched || target.IsDestroyed) {
	
				return;
			}
	
			// For example, a body of mass 10 is stripped only by a target heavier than 100.
			if(target.Mass > body.Mass * 10 &&
				target.Mass > 0.5f &&
				withinRange)
			{
				if(timeSinceLastEmission > 1f / EmissionPerSec) {
	
					EmitParticles(1);
					timeSinceLastEmission = 0;
				}
	
				timeSinceLastEmission += Time.deltaTime;
			}
		}
	
		private void FixedUpdate()
		{
			if(body == null || !body.IsLaunched || body.IsDestroyed || target == null || !target.IsLaunched || target.IsDestroyed) {
	
				return;
			}
	
			if(ParticleSystems != null && ParticleSystems.Length > 0 && ParticleSystems[0].IsAlive(true)) {
	
				for(int i = 0; i < particleSystems.Length; i++) {
	
					if(particleSystems[i].simulationSpace == ParticleSystemSimulationSpace.Local) {
	
						continue;
					}
	
					int total = particleSystems[i].GetParticles(particlesArray[i]);
	
					UpdateParticles(particlesArray[i], total);
	
					particleSystems[i].SetParticles(particlesArray[i], total);
				}
			}
		}
	
		private void EmitParticles(int count)
		{
			if(body.DestructionHandler.IsDestroyed) {
				return;
			}
	
			ParticleSystem.EmitParams param = new ParticleSystem.EmitParams();
			param.velocity = body.Velocity;
			param.startLifetime = 60;
			param.position = body.transform.position +  Random.onUnitSphere * body.transform.localScale.x * 0.5f;
	
			foreach(ParticleSystem ps in ParticleSystems) {
	
				if(ps.simulationSpace == ParticleSystemSimulationSpace.Local) {
	
					continue;
				}
	
				ps.Emit(param, count);
			}
	
			// Each emission takes 1% of the current mass, so the mass decays as 0.99^n. Going from
			// MinMass to a tenth of it takes about 230 emissions, roughly 115 seconds at 2 per
			// second.
			float massTransfer = body.Mass * 0.01f;
			body.Mass -= massTransfer;
			target.Mass += massTransfer;
	
			body.AppearanceController.CalculateSize(1f);
			target.AppearanceController.CalculateSize(1f);
	
			if(Bootstrap.GetInstance().Settings.TemperatureEnabled) {
	
				// Lerp clamps its ratio to 0 to 1. With a body of mass 10 and a target of 200,
				// kelvin is 50, so the body gains 950 and the target gains 50.
				float kelvin = Mathf.Lerp(0, 1000, (body.Mass / target.Mass));
	
				body.Temperature += 1000 - kelvin;
				target.Temperature += kelvin;
			}
	
			if(body.Mass < body.MinMass * 0.1f) {
	
				body.DestructionHandler.TriggerDestruction(target);
			}
		}
	
		private void UpdateParticles(ParticleSystem.Particle[] particles, int count)
		{
			PhysicsController physics = Bootstrap.GetInstance().Game.Physics;
			for(int i = 0; i < count; i++) {
	
				// The particle is given unit mass, and the force is applied as a velocity change
				// over the fixed step.
				particles[i].velocity += Time.fixedDeltaTime * physics.CalculateGravitationalForce(1, particles[i].position, target.Mass, target.transform.position);
	
				float distance = (particles[i].position - target.transform.position).magnitude;
	
				// Particles that fall inside the target's radius are killed.
				if(distance < target.transform.localScale.x * 0.5f) {
	
					particles[i].remainingLifetime = 0;
				}
			}
		}

		public void ClearParticles() 
		{
			foreach(ParticleSystem ps in particleSystems) {
				ps.Clear();
			}
		}
	}
}

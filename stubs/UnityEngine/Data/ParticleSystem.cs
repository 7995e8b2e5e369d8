// Stand-in for UnityEngine.ParticleSystem and its nested Particle, EmitParams, MainModule, MinMaxCurve and
// MinMaxGradient (Unity engine): the particles are a real list the code reads and writes; play state is recorded;
// nothing is drawn and nothing is emitted on its own (only Emit adds particles).
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public uint randomSeed { get; set; }
        }

        public struct EmitParams
        {
            private Vector3 m_position, m_velocity;
            private float m_startLifetime;
            internal bool hasPosition, hasVelocity, hasStartLifetime;

            public Vector3 position { get { return m_position; } set { m_position = value; hasPosition = true; } }
            public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; hasVelocity = true; } }
            public float startLifetime { get { return m_startLifetime; } set { m_startLifetime = value; hasStartLifetime = true; } }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        // Reads and writes through to its particle system, as in the engine.
        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve startLifetime { get { return system.m_startLifetime; } set { system.m_startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return system.m_startSpeed; } set { system.m_startSpeed = value; } }
            public MinMaxCurve startSize { get { return system.m_startSize; } set { system.m_startSize = value; } }
            public MinMaxGradient startColor { get { return system.m_startColor; } set { system.m_startColor = value; } }
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return system.simulationSpace; } set { system.simulationSpace = value; } }
        }

        private MinMaxCurve m_startLifetime = 5f;
        private MinMaxCurve m_startSpeed = 5f;
        private MinMaxCurve m_startSize = 1f;
        private MinMaxGradient m_startColor = Color.white;
        // Replaced, never changed in place, so a copied reference is never altered behind its owner.
        private Particle[] particles = new Particle[0];

        public MainModule main { get { return new MainModule(this); } }
        public int maxParticles { get; set; } = 1000;
        public ParticleSystemSimulationSpace simulationSpace { get; set; } = ParticleSystemSimulationSpace.Local;
        public uint randomSeed { get; set; }
        public Color startColor { get { return m_startColor.color; } set { m_startColor = value; } }

        public int particleCount { get { return particles.Length; } }

        // Play on awake is the engine's default, so a new system counts as playing.
        public bool isPlaying { get; private set; } = true;
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }

        // Copies the live particles into the array; returns how many were copied.
        public int GetParticles(Particle[] p)
        {
            int n = System.Math.Min(p.Length, particles.Length);
            System.Array.Copy(particles, p, n);
            return n;
        }

        // The first size particles of the array become the live particles (at most maxParticles).
        public void SetParticles(Particle[] p, int size)
        {
            int n = System.Math.Max(0, System.Math.Min(System.Math.Min(size, p.Length), maxParticles));
            Particle[] copy = new Particle[n];
            System.Array.Copy(p, copy, n);
            particles = copy;
        }

        public void Emit(int count) { Emit(new EmitParams(), count); }

        // Adds particles (up to maxParticles) with the start values, overridden by those set in the parameters.
        public void Emit(EmitParams p, int count)
        {
            int n = System.Math.Max(0, System.Math.Min(count, maxParticles - particles.Length));
            if (n == 0) return;
            Particle[] more = new Particle[particles.Length + n];
            System.Array.Copy(particles, more, particles.Length);
            Vector3 origin = Vector3.zero;
            if (simulationSpace == ParticleSystemSimulationSpace.World && !ReferenceEquals(transform, null)) origin = transform.position;
            for (int i = particles.Length; i < more.Length; i++)
            {
                float life = p.hasStartLifetime ? p.startLifetime : m_startLifetime.constant;
                more[i] = new Particle
                {
                    position = p.hasPosition ? p.position : origin,
                    velocity = p.hasVelocity ? p.velocity : Vector3.forward * m_startSpeed.constant,
                    startLifetime = life,
                    remainingLifetime = life,
                    startSize = m_startSize.constant,
                    startColor = m_startColor.color,
                    randomSeed = (uint)i
                };
            }
            particles = more;
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem s in Systems(withChildren)) { s.isPlaying = true; s.isPaused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem s in Systems(withChildren)) { s.isPlaying = false; s.isPaused = true; } }
        // Stops emitting; the particles already out stay until they age away.
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem s in Systems(withChildren)) { s.isPlaying = false; s.isPaused = false; } }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem s in Systems(withChildren)) s.particles = new Particle[0]; }

        // Alive while playing or while particles remain.
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem s in Systems(withChildren))
                if (s.isPlaying || s.particles.Length > 0) return true;
            return false;
        }

        // Advances the particles by t seconds (restarting first if asked), then leaves the system paused, as the engine does.
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                if (restart) s.particles = new Particle[0];
                s.AdvanceParticles(t);
                s.isPlaying = false;
                s.isPaused = true;
            }
        }

        // Stand-in helper, not engine API: moves each particle by its velocity for dt seconds, ages it,
        // and drops those whose lifetime ran out. Simulate uses it; a player loop may call it each frame.
        public void AdvanceParticles(float dt)
        {
            int alive = 0;
            Particle[] next = new Particle[particles.Length];
            foreach (Particle p in particles)
            {
                Particle q = p;
                q.remainingLifetime = p.remainingLifetime - dt;
                if (q.remainingLifetime <= 0f) continue;
                q.position = p.position + p.velocity * dt;
                next[alive++] = q;
            }
            System.Array.Resize(ref next, alive);
            particles = next;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            if (withChildren && !ReferenceEquals(gameObject, null))
            {
                ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>();
                if (all != null && all.Length > 0) return all;
            }
            return new ParticleSystem[] { this };
        }
    }
}

// Stand-in for Unity's UnityEngine.ParticleSystem: emission and start settings and the particle buffer kept as state; simulates and draws nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private Particle[] m_Particles = new Particle[0];
        private int m_ParticleCount;
        private float m_RateOverTime = 10f;
        private bool m_EmissionEnabled = true;

        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public int maxParticles { get; set; } = 1000;

        // The older ParticleSystem properties and the module structs read and write the same settings.
        public float emissionRate
        {
            get { return m_RateOverTime; }
            set { m_RateOverTime = value; }
        }

        public bool enableEmission
        {
            get { return m_EmissionEnabled; }
            set { m_EmissionEnabled = value; }
        }

        public EmissionModule emission => new EmissionModule(this);

        public MainModule main => new MainModule(this);

        // Nothing is simulated: playing and emitting create no particles.
        public void Play()
        {
        }

        public void Emit(int count)
        {
        }

        // Copies the live particles (those last given to SetParticles) into the buffer; returns how many were copied.
        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(m_ParticleCount, particles.Length);
            System.Array.Copy(m_Particles, particles, n);
            return n;
        }

        // Replaces the live particles with the first size entries (at most maxParticles, as in Unity).
        public void SetParticles(Particle[] particles, int size)
        {
            m_ParticleCount = System.Math.Min(System.Math.Min(size, particles.Length), maxParticles);
            m_Particles = new Particle[m_ParticleCount];
            System.Array.Copy(particles, m_Particles, m_ParticleCount);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public float rotation { get; set; }
            public float size { get; set; }
            public Color32 color { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get { return m_System.m_EmissionEnabled; }
                set { m_System.m_EmissionEnabled = value; }
            }

            // A constant rate: Unity's curve and its multiplier coincide for constant rates.
            public float rateOverTime
            {
                get { return m_System.m_RateOverTime; }
                set { m_System.m_RateOverTime = value; }
            }

            public float rateOverTimeMultiplier
            {
                get { return m_System.m_RateOverTime; }
                set { m_System.m_RateOverTime = value; }
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            // Without 3D start sizes, the x size is the start size.
            public float startSizeX
            {
                get { return m_System.startSize; }
                set { m_System.startSize = value; }
            }
        }
    }
}

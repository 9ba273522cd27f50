// Stand-in for Unity's ParticleSystem: no particles are simulated here; its modules only keep the values
// that are set on them, and a copied system gets modules of its own.
namespace UnityEngine
{
    public enum ParticleSystemShapeType { Sphere, Hemisphere }
    public enum ParticleSystemSimulationSpace { Local, World }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Unity exposes each module as a read-only property that returns a struct writing through
        /// to the system, whereas here each is a field holding a class instance that only stores
        /// values.
        /// </summary>
        public MainModule main = new MainModule();
        public EmissionModule emission = new EmissionModule();
        public ShapeModule shape = new ShapeModule();
        public NoiseModule noise = new NoiseModule();
        public ColorOverLifetimeModule colorOverLifetime = new ColorOverLifetimeModule();
        public VelocityOverLifetimeModule velocityOverLifetime = new VelocityOverLifetimeModule();

        internal override Component Copy()
        {
            ParticleSystem ps = (ParticleSystem)base.Copy();
            ps.main = (MainModule)main.Copy();
            ps.emission = (EmissionModule)emission.Copy();
            ps.emission.m_bursts = (Burst[])emission.m_bursts.Clone();
            ps.shape = (ShapeModule)shape.Copy();
            ps.noise = (NoiseModule)noise.Copy();
            ps.colorOverLifetime = (ColorOverLifetimeModule)colorOverLifetime.Copy();
            ps.velocityOverLifetime = (VelocityOverLifetimeModule)velocityOverLifetime.Copy();
            return ps;
        }

        public class Module
        {
            internal object Copy() => MemberwiseClone();
        }

        public class MainModule : Module
        {
            public MinMaxCurve startLifetime;
            public MinMaxCurve startSpeed;
            public MinMaxCurve startSize;
            public MinMaxCurve gravityModifier;
            public MinMaxGradient startColor;
            public float duration;
            public bool loop;
            public ParticleSystemSimulationSpace simulationSpace;
        }

        public class EmissionModule : Module
        {
            public MinMaxCurve rateOverTime;
            internal Burst[] m_bursts = new Burst[0];

            public int burstCount
            {
                get => m_bursts.Length;
                set => System.Array.Resize(ref m_bursts, value);
            }

            public Burst GetBurst(int index) => m_bursts[index];

            public void SetBurst(int index, Burst burst) => m_bursts[index] = burst;
        }

        public class ShapeModule : Module
        {
            public ParticleSystemShapeType shapeType;
            public float radius;
            public float radiusThickness;
            public Vector3 rotation;
            public Vector3 scale;
        }

        public class NoiseModule : Module
        {
            public MinMaxCurve strength;
            public MinMaxCurve positionAmount;
        }

        public class ColorOverLifetimeModule : Module
        {
            public MinMaxGradient color;
        }

        public class VelocityOverLifetimeModule : Module
        {
            public MinMaxCurve y;
        }

        public struct Burst
        {
            public MinMaxCurve count;
        }

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant, constant);
        }

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public Gradient gradient;

            public MinMaxGradient(Color min, Color max)
            {
                colorMin = min;
                colorMax = max;
                gradient = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                colorMin = colorMax = Color.white;
                this.gradient = gradient;
            }
        }
    }

    public class Gradient
    {
    }
}

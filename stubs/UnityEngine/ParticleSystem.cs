// Stand-in for Unity's ParticleSystem: keeps the module settings scripts change; emitting draws nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;
        MinMaxGradient startColor = Color.white;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>
        /// Nothing is emitted here; Unity spawns count particles immediately.
        /// </summary>
        public void Emit(int count) { }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
        }
    }
}

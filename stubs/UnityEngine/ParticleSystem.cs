// Stand-in for Unity's ParticleSystem: counts emitted particles and keeps the module settings scripts change.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        bool playOnAwake = true;
        bool emissionEnabled = true;
        MinMaxGradient startColor = Color.white;

        public int particleCount { get; private set; }
        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public void Emit(int count) => particleCount += Mathf.Max(0, count);
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Clear() => particleCount = 0;

        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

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
            public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
        }
    }
}

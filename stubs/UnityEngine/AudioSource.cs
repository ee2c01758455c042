// Stand-in for Unity's audio components (AudioSource, AudioClip, AudioListener, filters): plays clips as time advances.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public class AudioHighPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
    }

    public class AudioSource : Behaviour
    {
        float vol = 1, pit = 1;
        bool playing, paused;
        float oneShotLeft;

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        public float spatialBlend;
        public float dopplerLevel = 1;
        public float maxDistance = 500;
        public float spread;
        public AudioRolloffMode rolloffMode;

        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        public float pitch { get { return pit; } set { pit = Mathf.Clamp(value, -3, 3); } }
        public bool isPlaying => (playing || oneShotLeft > 0) && !paused;

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            paused = false;
            time = 0;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotLeft = 0;
            time = 0;
        }

        public void Pause()
        {
            if (playing || oneShotLeft > 0)
                paused = true;
        }

        public void UnPause() => paused = false;

        /// <summary>
        /// volumeScale is ignored; Unity scales the one-shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            if (oneShot == null)
                return;
            lastOneShot = oneShot;
            oneShotCount++;
            oneShotLeft = Mathf.Max(oneShotLeft, oneShot.length);
        }

        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        void OnDisable()
        {
            Stop();
        }

        /// <summary>
        /// Playback is only simulated: time moves by unscaled frame time and no sound is produced.
        /// </summary>
        void Update()
        {
            if (paused || AudioListener.pause)
                return;
            // Negative pitch still advances time here, whereas Unity plays the clip backwards.
            float dt = Time.unscaledDeltaTime * Mathf.Abs(pit);
            oneShotLeft = Mathf.Max(0, oneShotLeft - dt);
            if (!playing)
                return;
            if (clip == null)
            {
                Stop();
                return;
            }
            time += dt;
            if (time < clip.length)
                return;
            if (loop)
                time = clip.length > 0 ? time % clip.length : 0;
            else
                Stop();
        }
    }
}

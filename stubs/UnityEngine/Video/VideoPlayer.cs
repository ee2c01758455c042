// Stand-in for Unity's VideoPlayer and VideoClip: frames advance while playing and raise started and loopPointReached.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        /// <summary>
        /// These are settable fields here. On Unity's VideoClip, frameCount and frameRate are
        /// read-only and come from the imported file.
        /// </summary>
        public ulong frameCount;
        public double frameRate = 30;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        bool playing, startPending;
        double playTime;

        public VideoClip clip;
        public bool playOnAwake = true;
        public long frame { get; private set; }
        public bool isPlaying => playing;

        public event EventHandler started;
        public event EventHandler loopPointReached;

        public void Play()
        {
            if (playing || clip == null || clip.frameCount == 0)
                return;
            playing = true;
            startPending = true;
        }

        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        void OnDisable()
        {
            playing = false;
            startPending = false;
            playTime = 0;
            frame = 0;
        }

        void Update()
        {
            if (!playing)
                return;
            if (startPending)
            {
                startPending = false;
                started?.Invoke(this);
                return;
            }
            playTime += Time.unscaledDeltaTime;
            long last = (long)clip.frameCount - 1;
            frame = (long)(playTime * clip.frameRate);
            if (frame < last)
                return;
            frame = last;
            playing = false;
            loopPointReached?.Invoke(this);
        }
    }
}

// Stand-in for Unity's VideoPlayer and VideoClip: frames advance while playing and raise started and loopPointReached.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public ulong frameCount;
        public double frameRate = 30;
        public double length => frameRate > 0 ? frameCount / frameRate : 0;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        ulong ownFrameCount;
        float ownFrameRate = 30;
        bool playing, startPending;
        double playTime;

        public VideoClip clip;
        public bool playOnAwake = true;
        public bool isLooping;
        public long frame { get; private set; }
        public double time => playTime;
        public bool isPlaying => playing;

        public event EventHandler started;
        public event EventHandler loopPointReached;

        public ulong frameCount { get { return clip != null ? clip.frameCount : ownFrameCount; } set { ownFrameCount = value; } }
        public float frameRate { get { return clip != null ? (float)clip.frameRate : ownFrameRate; } set { ownFrameRate = value; } }

        public void Play()
        {
            if (playing || frameCount == 0)
                return;
            playing = true;
            startPending = true;
        }

        public void Pause() => playing = false;

        public void Stop()
        {
            playing = false;
            startPending = false;
            playTime = 0;
            frame = 0;
        }

        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        void OnDisable() => Stop();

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
            long last = (long)frameCount - 1;
            frame = (long)(playTime * frameRate);
            if (frame < last)
                return;
            frame = last;
            if (isLooping)
            {
                playTime = 0;
                frame = 0;
            }
            else
                playing = false;
            loopPointReached?.Invoke(this);
        }
    }
}

// Stands in for part of the Unity engine: UnityEngine.Video.VideoPlayer. Nothing is shown:
// Prepare raises prepareCompleted in the next frame, and Play raises loopPointReached after one
// second of player time, as a short clip would.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        internal const float ClipLength = 1f;
        int runs;
        bool playing;

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;

        public RenderTexture targetTexture { get; set; } = new RenderTexture();

        public void Prepare()
        {
            Invokes.Schedule(this, 0, () => { if (prepareCompleted != null) prepareCompleted(this); });
        }

        public void Play()
        {
            int run = ++runs;
            playing = true;
            Invokes.Schedule(this, ClipLength, () =>
            {
                if (!playing || runs != run) return;
                playing = false;
                if (loopPointReached != null) loopPointReached(this);
            });
        }

        public void Stop()
        {
            playing = false;
        }
    }
}

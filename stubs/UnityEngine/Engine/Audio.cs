// Stand-in for UnityEngine.AudioSource: playback state follows simulated time; no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float startTime, pausedAt;
        bool playing, paused;

        public AudioClip clip;
        public bool loop;
        public bool mute;

        float Elapsed => paused ? pausedAt : Time.unscaledTime - startTime;

        public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < clip.length);

        public float time
        {
            get => !playing || clip == null ? 0f : loop && clip.length > 0 ? Elapsed % clip.length : Mathf.Min(Elapsed, clip.length);
            set { startTime = Time.unscaledTime - value; pausedAt = value; }
        }

        public void Play()
        {
            playing = clip != null;
            paused = false;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = paused = false;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            pausedAt = Elapsed;
            paused = true;
        }
    }
}

// Stand-in for the game engine's audio components, written from the calls in src/: nothing is
// heard; a source counts as playing from Play until its clip's length has passed in scaled time.
namespace UnityEngine
{
    public class AudioSource : Behaviour, IEngineHook
    {
        bool playing;
        float startTime;
        float position;
        float oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        float Length { get { return clip == null ? 0f : clip.length; } }

        public bool isPlaying
        {
            get
            {
                if (Time.time < oneShotEnd) return true;
                if (!playing) return false;
                if (!loop && Time.time - startTime >= Length - position) playing = false;
                return playing;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying) return position;
                float t = position + Time.time - startTime;
                return loop && Length > 0f ? t % Length : t;
            }
            set { position = value; startTime = Time.time; }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            position = 0f;
            startTime = Time.time;
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotEnd = System.Math.Max(oneShotEnd, Time.time + clip.length);
        }
        public void Stop()
        {
            playing = false;
            position = 0f;
            oneShotEnd = float.NegativeInfinity;
        }
        public void Pause()
        {
            if (!isPlaying) return;
            position = time;
            playing = false;
        }

        // As in the engine: a source with playOnAwake plays its clip when enabled and stops when disabled.
        void IEngineHook.OnEngineEnable(bool enabled)
        {
            if (enabled && playOnAwake) Play();
            else if (!enabled) Stop();
        }
    }

    public class AudioListener : Behaviour { }
}

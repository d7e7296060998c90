// Stand-in for the game engine's video player (UnityEngine.Video), written from the calls in src/:
// no picture; a player counts as playing from Play until its clip's length passes (unless it
// loops), or until Pause or Stop.
using System;

namespace UnityEngine.Video
{
    // A placeholder clip lasts one second.
    public class VideoClip : Object
    {
        public double length { get; set; } = 1.0;
    }

    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2 }

    public class VideoPlayer : Behaviour
    {
        bool playing;
        double startTime;
        double position;
        AudioSource[] targets = new AudioSource[1];

        public VideoClip clip { get; set; }
        public string url { get; set; }
        public bool isLooping { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;

        double Length { get { return clip == null ? 0.0 : clip.length; } }

        public bool isPlaying
        {
            get
            {
                if (playing && !isLooping && Time.time - startTime >= Length - position)
                {
                    playing = false;
                    position = 0.0;
                }
                return playing;
            }
        }

        public double time
        {
            get
            {
                if (!isPlaying) return position;
                double t = position + Time.time - startTime;
                return isLooping && Length > 0.0 ? t % Length : t;
            }
            set { position = value; startTime = Time.time; }
        }
        // Frames are counted at the placeholder clip's 30 frames a second.
        public long frame { get { return (long)(time * 30.0); } set { time = value / 30.0; } }

        public void Play()
        {
            if (clip == null && string.IsNullOrEmpty(url)) return;
            if (!playing) { playing = true; startTime = Time.time; }
        }
        public void Pause()
        {
            if (!isPlaying) return;
            position = time;
            playing = false;
        }
        public void Stop()
        {
            playing = false;
            position = 0.0;
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            if (trackIndex >= targets.Length) Array.Resize(ref targets, trackIndex + 1);
            targets[trackIndex] = source;
        }
    }
}

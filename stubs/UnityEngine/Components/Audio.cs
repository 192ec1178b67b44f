// Stand-in for UnityEngine.AudioSource and AudioListener: nothing is heard; a source records its clip,
// volume and loop, and plays for the clip's length (blank clips are 0 s long) unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startTime, pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>The clips given to PlayOneShot, in order (stand-in record).</summary>
        public List<AudioClip> OneShots { get; } = new List<AudioClip>();

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play() { playing = clip != null; paused = false; startTime = Time.time; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.time - startTime; } }
        public void UnPause() { if (paused) { paused = false; startTime = Time.time - pausedAt; } }
        public void PlayOneShot(AudioClip clip) { OneShots.Add(clip); }
    }

    public class AudioListener : Behaviour
    {
    }
}

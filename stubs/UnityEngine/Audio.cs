// Stand-in for Unity's audio: no sound device; AudioSource records what it is asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { played.Add(clip); isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }
}

// Stand-in for the Unity engine: AudioSource and AudioClip; the audio device prints each clip it starts.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Each clip lasts a fixed 1 s here; Unity takes the length from the audio data.
        /// </summary>
        public float length { get; internal set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        private float _start;
        private bool _playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => _playing && clip != null && (loop || Time.time < _start + clip.length);

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            Engine.Print("sound: " + clip.name);
            _playing = true;
            _start = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}

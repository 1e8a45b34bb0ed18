// Stand-in for the Unity engine: audio clips and sources. Nothing is heard: a source prints what it
// plays, and its time advances with the frames while it plays.
using System;

namespace UnityEngine
{
    /// <summary>A clip's name, length in samples and samples a second; no sound data.</summary>
    public class AudioClip : Object
    {
        public int samples;

        public int frequency;
    }

    public class AudioSource : Behaviour
    {
        private double position;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public int timeSamples
        {
            get => (int)position;
            set => position = Math.Clamp(value, 0, clip == null ? 0 : clip.samples);
        }

        public void Play()
        {
            position = 0;
            isPlaying = clip != null;
            Print("Play", clip);
        }

        public void Stop()
        {
            isPlaying = false;
            position = 0;
        }

        public void PlayOneShot(AudioClip clip) => Print("Play one shot", clip);

        internal void Advance(float deltaTime)
        {
            if (isPlaying)
            {
                position += deltaTime * clip.frequency;

                if (position >= clip.samples)
                    Stop();
            }
        }

        private void Print(string what, AudioClip played)
        {
            Console.WriteLine($"[Audio] {what} {(played == null ? "nothing" : played.name)} at volume {volume}{(mute ? ", muted" : string.Empty)}");
        }
    }
}

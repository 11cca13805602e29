// Stand-in for Unity's AudioSource and AudioClip: no sound is made; clips have no length, so only a
// looping source with a clip is still playing after Play.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float panLevel = 1f;
        public float spread;
        private bool _playing;

        public bool isPlaying
        {
            get { return _playing && loop && clip != null; }
        }

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}

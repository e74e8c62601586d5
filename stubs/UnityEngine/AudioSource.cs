// Stand-in for Unity's AudioSource: settings kept, no sound output.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}

// Stand-in for the UnityEngine.SceneManagement namespace, named only in a `using` line.
namespace UnityEngine.SceneManagement { class UsingOnly { } }

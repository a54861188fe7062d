// Stand-in for the Unity engine's audio (UnityEngine): AudioSource, AudioClip and AudioListener. No
// sound is made; a played clip counts as playing until its length has passed (frames times the frame
// time, which timeScale does not slow, as Unity's audio), or until stopped when it loops.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; } = 1f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        int startFrame;

        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public bool loop;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || (Time.frameCount - startFrame) * EngineHost.FrameTime < clip.length); }
        }

        public void Play()
        {
            playing = clip != null;
            startFrame = Time.frameCount;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }
}

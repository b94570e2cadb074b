// Stand-in for Unity's audio: one microphone device, whose loudness the host sets, and audio
// sources that play its recording back.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal int frequency;
        internal float started;
    }

    public static class Microphone
    {
        /// <summary>The mean amplitude of what the device hears, set by the host.</summary>
        public static float heard;
        internal static AudioClip recording;

        public static string[] devices => new[] { "Microphone" };

        internal static void Reset()
        {
            heard = 0;
            recording = null;
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = new AudioClip { name = "Microphone", frequency = frequency, started = Time.time };
            return recording;
        }

        public static int GetPosition(string deviceName) => recording == null ? 0 : (int)((Time.time - recording.started) * recording.frequency) + 1;

        public static bool IsRecording(string deviceName) => recording != null;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing;

        public void Play() => playing = true;

        public void PlayOneShot(AudioClip clip) { }

        /// <summary>The newest samples of the microphone's recording, zeros for anything else.</summary>
        public void GetOutputData(float[] samples, int channel)
        {
            bool live = playing && clip != null && clip == Microphone.recording;
            for (int i = 0; i < samples.Length; i++)
                samples[i] = live ? (i % 2 == 0 ? Microphone.heard : -Microphone.heard) : 0;
        }
    }
}

// Stand-in for Unity's UnityEngine.AudioClip and UnityEngine.AudioSource (engine stand-in, not the real engine: the speaker).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sound: a name only.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Plays clips; what it plays goes to PlayLog.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Stand-in only: "&lt;gameObject.name&gt;: &lt;clip name&gt;" for each clip played.</summary>
        public static readonly List<string> PlayLog = new List<string>();

        public AudioClip clip { get; set; }

        public void Play()
        {
            Record(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Record(clip);
        }

        /// <summary>As Unity: nothing plays without a clip, or from a disabled or inactive source.</summary>
        private void Record(AudioClip played)
        {
            if (played != null && enabled && gameObject.activeInHierarchy)
            {
                PlayLog.Add(gameObject.name + ": " + played.name);
            }
        }
    }
}

// Stand-in for Unity's UnityEngine engine API: audio (clips and sources that play for the clip's length of unscaled frame time; nothing is heard).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        AudioClip m_Playing;
        double m_PlayStart;
        readonly List<double> m_OneShotEnds = new List<double>();

        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1;
        [field: SerializeField] public float pitch { get; set; } = 1;

        public AudioClip clip
        {
            get => m_Clip;
            set
            {
                if (!ReferenceEquals(value, m_Clip)) m_Playing = null;
                m_Clip = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                double now = Host.s_Unscaled;
                // The play length here ignores pitch, unlike Unity, where a higher pitch plays
                // faster. With pitch 2, a 4-second clip still counts as playing for 4 seconds
                // here, not 2.
                if (m_Playing != null && (loop || now < m_PlayStart + m_Playing.length)) return true;
                return m_OneShotEnds.Exists(end => now < end);
            }
        }

        public void Play()
        {
            m_Playing = m_Clip;
            m_PlayStart = Host.s_Unscaled;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            m_OneShotEnds.RemoveAll(end => end <= Host.s_Unscaled);
            m_OneShotEnds.Add(Host.s_Unscaled + clip.length);
        }

        public void Stop()
        {
            m_Playing = null;
            m_OneShotEnds.Clear();
        }
    }
}

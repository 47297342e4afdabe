// Stand-in for the engine's audio (UnityEngine AudioClip, AudioSource): plain, nothing is heard; a source plays for its clip's length in engine time.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);

        public float length { get; private set; }

        /// <summary>A clip from a RIFF/WAVE file; its length comes from the fmt and data chunks.</summary>
        internal static AudioClip FromWav(string name, byte[] bytes)
        {
            if (bytes.Length < 12 || BitConverter.ToInt32(bytes, 0) != 0x46464952 || BitConverter.ToInt32(bytes, 8) != 0x45564157)
            {
                return null;
            }
            int byteRate = 0;
            long dataSize = -1;
            for (int pos = 12; pos + 8 <= bytes.Length;)
            {
                int id = BitConverter.ToInt32(bytes, pos);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                if (id == 0x20746d66 && pos + 20 <= bytes.Length)
                {
                    byteRate = BitConverter.ToInt32(bytes, pos + 16);
                }
                else if (id == 0x61746164)
                {
                    dataSize = Math.Min(size, bytes.Length - pos - 8);
                }
                pos += 8 + size + (size & 1);
            }
            if (byteRate <= 0 || dataSize < 0)
            {
                return null;
            }
            return new AudioClip { name = name, length = (float)dataSize / byteRate };
        }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartTime;
        private float m_PausedAt;
        private float m_StartAt;

        public AudioClip clip { get; set; }
        /// <summary>
        /// Stored as given, without the clamp to the range 0 to 1 that the engine applies to a
        /// source's volume.
        /// </summary>
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        /// <summary>Playing from Play until the clip's length has passed (never ends when looping), not while paused.</summary>
        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && clip != null && (loop || Elapsed() < clip.length); }
        }

        /// <summary>The playback position in seconds; set before Play, where Play starts.</summary>
        public float time
        {
            get
            {
                if (!m_Playing || clip == null)
                {
                    return m_StartAt;
                }
                float t = m_Paused ? m_PausedAt : Elapsed();
                if (clip.length <= 0f)
                {
                    return 0f;
                }
                return loop ? t % clip.length : Math.Min(t, clip.length);
            }
            set
            {
                if (!m_Playing)
                {
                    m_StartAt = value;
                }
                m_PausedAt = value;
                m_StartTime = Time.time - value;
            }
        }

        private float Elapsed()
        {
            return Time.time - m_StartTime;
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time - m_StartAt;
            m_StartAt = 0f;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_StartAt = 0f;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_PausedAt = Elapsed();
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                time = m_PausedAt;
            }
        }
    }
}

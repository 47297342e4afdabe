// Stand-in for the engine's Animation component (UnityEngine): plain, a played clip runs for a fixed short time in engine time and moves nothing.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        /// <summary>How long every played clip lasts here, in seconds.</summary>
        public const float ClipLength = 0.5f;

        private float m_EndTime = float.MinValue;

        /// <summary>The name of the clip last played (kept after it ends).</summary>
        public string playingClip { get; private set; }

        public bool isPlaying
        {
            get { return playingClip != null && Time.time < m_EndTime; }
        }

        public bool Play(string animation)
        {
            playingClip = animation;
            m_EndTime = Time.time + ClipLength;
            return true;
        }

        public void Stop()
        {
            playingClip = null;
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Background music (one clip or a playlist) cross-faded between two sources, and sound effects
    /// on a pool of sources; clips come from Resources/Audio.
    /// </summary>
    public class SoundManager : Manager
    {
        public static bool GameSoundEffectOn = true;
        public static bool GameMusicOn = true;

        const float FadeTime = 0.5f;
        const string ClipFolder = "Audio/";

        AudioSource[] m_BgSources;
        int m_BgIndex;
        float m_BgVolume = 1f;
        bool m_BgPaused;
        bool m_BgWaitEnd;   // the current background clip plays once and its end is awaited
        Callback m_BgCallback;
        string[] m_PlayList;
        int[] m_RestartPoints;
        int m_PlayIndex = -1;
        List<AudioSource> m_Effects = new List<AudioSource>();
        Dictionary<string, AudioClip> m_Clips = new Dictionary<string, AudioClip>();
        Dictionary<AudioSource, int> m_FadeIds = new Dictionary<AudioSource, int>();   // the newest fade of each source

        public override void LaunchInitialize()
        {
            if (m_BgSources != null)
            {
                return;
            }
            m_BgSources = new AudioSource[2];
            for (int i = 0; i < m_BgSources.Length; i++)
            {
                m_BgSources[i] = gameObject.AddComponent<AudioSource>();
            }
        }

        AudioSource BgSource { get { LaunchInitialize(); return m_BgSources[m_BgIndex]; } }

        AudioClip LoadClip(string name)
        {
            AudioClip clip;
            if (!m_Clips.TryGetValue(name, out clip) || clip == null)
            {
                clip = Resources.Load<AudioClip>(ClipFolder + name);
                if (clip == null)
                {
                    Debug.LogWarning("SoundManager: no clip " + name);
                    return null;
                }
                m_Clips[name] = clip;
            }
            return clip;
        }

        /// <summary>
        /// Plays one background clip from beginIndex seconds; with a callback it plays once and the
        /// callback runs at its end, without one it loops.
        /// </summary>
        public void PlayBgWithSoundName(string soundName, Callback callback, float beginIndex)
        {
            m_PlayList = null;
            m_RestartPoints = null;
            m_PlayIndex = -1;
            PlayBg(soundName, callback, beginIndex, callback == null);
        }

        /// <summary>
        /// Plays a playlist starting with track (int)beginIndex; after track i ends, track
        /// restartPoints[i] follows (the next track, wrapping to the first, when there is no entry).
        /// </summary>
        public void PlayBgWithSoundNames(string[] soundNames, int[] restartPoints, float beginIndex)
        {
            if (soundNames == null || soundNames.Length == 0)
            {
                StopBackGroundSound();
                return;
            }
            m_PlayList = soundNames;
            m_RestartPoints = restartPoints ?? new int[0];
            m_PlayIndex = Mathf.Clamp((int)beginIndex, 0, soundNames.Length - 1);
            PlayBg(m_PlayList[m_PlayIndex], null, 0f, false);
        }

        void PlayBg(string soundName, Callback callback, float startTime, bool loop)
        {
            m_BgCallback = callback;
            m_BgPaused = false;
            m_BgWaitEnd = false;
            AudioClip clip = LoadClip(soundName);
            if (clip == null)
            {
                if (m_PlayList == null)
                {
                    FinishBg();
                }
                return;
            }
            AudioSource old = BgSource;
            if (old.clip != null && old.isPlaying)
            {
                AudioCrossFadeOut(old, 0f, FadeTime, true);
                m_BgIndex = 1 - m_BgIndex;
            }
            AudioSource source = BgSource;
            source.loop = loop;
            source.mute = !GameMusicOn;
            AudioCrossFadeIn(source, clip, m_BgVolume, FadeTime);
            source.time = Mathf.Clamp(startTime, 0f, clip.length);
            m_BgWaitEnd = !loop;
        }

        void FinishBg()
        {
            m_BgWaitEnd = false;
            if (m_PlayList != null)
            {
                int next = m_PlayIndex < m_RestartPoints.Length ? m_RestartPoints[m_PlayIndex] : m_PlayIndex + 1;
                m_PlayIndex = next >= 0 && next < m_PlayList.Length ? next : 0;
                PlayBg(m_PlayList[m_PlayIndex], null, 0f, false);
                return;
            }
            Callback callback = m_BgCallback;
            m_BgCallback = null;
            if (callback != null)
            {
                callback();
            }
        }

        void Update()
        {
            if (m_BgWaitEnd && !m_BgPaused && !BgSource.isPlaying)
            {
                FinishBg();
            }
        }

        public void StopBackGroundSound()
        {
            m_PlayList = null;
            m_BgCallback = null;
            m_BgWaitEnd = false;
            m_BgPaused = false;
            if (m_BgSources == null)
            {
                return;
            }
            StopAllCoroutines();
            foreach (AudioSource source in m_BgSources)
            {
                source.Stop();
                source.clip = null;
            }
        }

        /// <summary>
        /// Plays an effect at the given volume on a free pooled source, looping when asked.
        /// </summary>
        public void PlayEffect(string soundName, float volume, bool loop)
        {
            if (!GameSoundEffectOn)
            {
                return;
            }
            AudioClip clip = LoadClip(soundName);
            if (clip == null)
            {
                return;
            }
            AudioSource source = m_Effects.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                m_Effects.Add(source);
            }
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }

        public void StopEffect()
        {
            foreach (AudioSource source in m_Effects)
            {
                source.Stop();
            }
        }

        /// <summary>
        /// Applies the two static switches to what is playing now.
        /// </summary>
        public void Check()
        {
            if (m_BgSources != null)
            {
                foreach (AudioSource source in m_BgSources)
                {
                    source.mute = !GameMusicOn;
                }
            }
            if (!GameSoundEffectOn)
            {
                StopEffect();
            }
        }

        /// <summary>
        /// Starts the clip on the source at volume 0 and raises it to volume over time seconds.
        /// </summary>
        public void AudioCrossFadeIn(AudioSource audioSource, AudioClip clip, float volume, float time)
        {
            audioSource.clip = clip;
            audioSource.volume = 0f;
            audioSource.Play();
            StartCoroutine(Fade(audioSource, volume, time, false));
        }

        /// <summary>
        /// Brings the source's volume to volume over time seconds; finalRelease stops it and drops
        /// its clip at the end.
        /// </summary>
        public void AudioCrossFadeOut(AudioSource audioSource, float volume, float time, bool finalRelease)
        {
            StartCoroutine(Fade(audioSource, volume, time, finalRelease));
        }

        IEnumerator Fade(AudioSource source, float to, float time, bool release)
        {
            int id;
            m_FadeIds.TryGetValue(source, out id);
            m_FadeIds[source] = ++id;
            float from = source.volume;
            for (float t = 0f; t < time; t += Time.deltaTime)
            {
                source.volume = Mathf.Lerp(from, to, t / time);
                yield return null;
                if (m_FadeIds[source] != id)
                {
                    yield break;
                }
            }
            source.volume = to;
            if (release)
            {
                source.Stop();
                source.clip = null;
            }
        }

        public void pauseBackgroundMusic()
        {
            if (m_BgSources == null || m_BgPaused)
            {
                return;
            }
            m_BgPaused = true;
            BgSource.Pause();
        }

        public void resumeBackgroundMusic()
        {
            if (!m_BgPaused)
            {
                return;
            }
            m_BgPaused = false;
            BgSource.UnPause();
        }

        public void backgroundMusicVolume(float volume)
        {
            m_BgVolume = volume;
            if (m_BgSources != null)
            {
                int id;
                m_FadeIds.TryGetValue(BgSource, out id);
                m_FadeIds[BgSource] = id + 1;   // ends a fade still running on it
                BgSource.volume = volume;
            }
        }
    }
}

/*
 * Plays audio clips from Resources through a pool of child AudioSource objects that grows on
 * demand. PlayAudio reuses a source whose GameObject is inactive or adds a new one, then plays the
 * loaded clip. A WaitTime coroutine deactivates that source after the clip's length and then runs
 * the callback. An inactive GameObject is what marks a source as free, and the pool never shrinks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CSharpProject
{
    public class AudioManager : MonoSingleBase<AudioManager>
    {
        private List<AudioSource> _audios = new List<AudioSource>();

        public AudioManager()
        {
        }

        public void Awake()
        {
            gameObject.name = "[ AudioManager ]";
            DontDestroyOnLoad(this);
        }

        public void PlayAudio(string audioName, Action callBack)
        {
            AudioSource temp = _audios.Find((audio) => { return audio.gameObject.activeInHierarchy == false; });

            if (temp == null){
                // New sources are named Audio_0, Audio_1 and so on from the pool size, and are
                // parented under this manager.
                temp = new GameObject("Audio_" + _audios.Count).AddComponent<AudioSource>();
                temp.transform.SetParent(transform);
                _audios.Add(temp);
            }

            float time = 0.0f;
            temp.clip = LoadAudioClip(audioName,out time);

            // A zero length means no clip was found, so nothing plays and the callback runs at
            // once.
            if (time != 0.0f)
            {
                temp.gameObject.SetActive(true);
                temp.Play();
                StartCoroutine(WaitTime(time, () => {
                    temp.gameObject.SetActive(false);
                    if (callBack != null)
                    {
                        callBack();
                    }
                }));
            }
            else
            {
                if(callBack != null)
                {
                    callBack();
                }
            }
        }

        IEnumerator WaitTime(float time,Action callBack)
        {
            yield return new WaitForSeconds(time);
            if (callBack != null)
            {
                callBack();
            }
        }

        private AudioClip LoadAudioClip(string audioName,out float time)
        {
            AudioClip clip = Resources.Load<AudioClip>("Audio/" + audioName);
            float temp = 0.0f;
            if (clip != null)
            {
                temp = clip.length;
            }
            time = temp;
            return clip;
        }
    }
}

/*
 * Plays a named clip from audioClipList on effectAudioSource, one effect at a time; GameRoot sets
 * Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 音效: 按名字在 audioClipList 中找到音频, 在 effectAudioSource 上播放
    /// </summary>
    public class AudioFrameComponent : MonoBehaviour
    {
        public static AudioFrameComponent Instance;

        public List<AudioClip> audioClipList = new List<AudioClip>();

        public AudioSource effectAudioSource;

        public void PlayEffectAudio(string audioName)
        {
            // List.Find takes the first clip with exactly that name, or null if there is none.
            effectAudioSource.clip = audioClipList.Find(audioClip => audioClip.name == audioName);
            effectAudioSource.Play();
        }
    }
}

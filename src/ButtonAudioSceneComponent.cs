/*
 * Plays the press and release clips as one-shots on this GameObject's AudioSource, and can be
 * reached through the listener registry as ButtonAudioSceneComponent.PlayButtonPressAudio() and
 * PlayButtonUnpressAudio().
 */
using VallezaFramework;
using UnityEngine;

/// <summary>
/// 按钮音效：在自身的AudioSource上播放按下/抬起音效
/// </summary>
public class ButtonAudioSceneComponent : SceneComponent
{
    public AudioClip buttonPressAudioClip;
    public AudioClip buttonUnpressAudioClip;

    public override void StartComponent()
    {
    }

    public override void EndComponent()
    {
    }

    [AddListenerEvent]
    private void PlayButtonPressAudio()
    {
        // PlayOneShot lets overlapping clips play together.
        GetComponent<AudioSource>().PlayOneShot(buttonPressAudioClip);
    }

    [AddListenerEvent]
    private void PlayButtonUnpressAudio()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonUnpressAudioClip);
    }
}

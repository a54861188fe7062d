/*
 * Wraps the AudioSource on the same GameObject. On Awake it copies the source's volume,
 * playOnAwake and loop into AudioSourceData, and when autoRegister is set it adds itself to the
 * AudioSystem singleton's list. Mute sets the volume to zero, and UnMute puts back the volume
 * copied in Awake, so IsMuted is only a zero-volume check.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioSourceData
{
    public float volume;

    public bool playOnAwake;

    public bool loop;

    /// <summary>
    /// Values are copied once here, so later changes to the AudioSource do not show up in this
    /// data.
    /// </summary>
    public AudioSourceData(AudioSource audioSource)
    {
        volume = audioSource.volume;
        playOnAwake = audioSource.playOnAwake;
        loop = audioSource.loop;
    }
}

[RequireComponent(typeof(AudioSource))]
public class AudioSourceController : MonoBehaviour
{
    #region Member Variables

    AudioSource audioSource;

    AudioSourceData initialAudioSourceData;

    public bool autoRegister = true;

    #endregion

    #region Methods

    public bool IsPlaying { get { return audioSource != null && audioSource.isPlaying; } }

    public AudioClip Clip { get { return audioSource.clip; } }

    /// <summary>
    /// A source whose starting volume was already zero still reads as muted after UnMute.
    /// </summary>
    public bool IsMuted { get { return audioSource.volume == 0; } }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        initialAudioSourceData = new AudioSourceData(audioSource);

        if (autoRegister) AudioSystem.Instance.Register(this);
    }

    void OnDestroy()
    {
        // Leaves the list when destroyed, for example with its scene; a system already gone is not
        // made again.
        if (autoRegister && FindObjectOfType<AudioSystem>() != null) AudioSystem.Instance.UnRegister(this);
    }

    public void Play()
    {
        if (audioSource != null) audioSource.Play();
    }

    public void Stop()
    {
        if (audioSource != null) audioSource.Stop();
    }

    public void UnMute()
    {
        // Restores the volume captured in Awake, not the volume just before Mute, so any volume
        // set after Awake is lost on UnMute.
        audioSource.volume = initialAudioSourceData.volume;
    }

    public void Mute()
    {
        audioSource.volume = 0;
    }

    public void SetClip(AudioClip audioClip)
    {
        if (audioSource != null && audioClip != null) audioSource.clip = audioClip;
    }

    #endregion
}

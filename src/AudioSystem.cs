/*
 * Singleton that owns one music source and a list of SFX sources, plays clips by name or by
 * reference on a chosen AudioLayer, and mutes or unmutes groups of sources. Init applies the saved
 * music and SFX modes. Controllers that register themselves go into a separate list that MuteSFXs
 * and UnMuteSFXs also walk, so registered sources follow the SFX setting. The Music layer picks
 * the music source directly, and any other layer maps to an index in sfxAudioSourceControllers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioSystem : Singleton<AudioSystem>
{
    #region Inspector Variables
    
    public AudioSourceController musicAudioSourceController;

    public List<AudioSourceController> sfxAudioSourceControllers;

    public List<AudioClip> audioClips;

    #endregion

    #region Member Variables

    List<AudioSourceController> registeredAudioSourceControllers = new List<AudioSourceController>();

    #endregion

    #region Methods

    public void Init(SettingsData settingsData)
    {
        // Any mode other than Off or On leaves that volume as it is.
        if (settingsData.musicMode == AudioMode.Off) AudioSystem.Instance.MuteMusic();

        if (settingsData.musicMode == AudioMode.On) AudioSystem.Instance.UnMuteMusic();

        if (settingsData.sfxsMode == AudioMode.Off) AudioSystem.Instance.MuteSFXs();

        if (settingsData.sfxsMode == AudioMode.On) AudioSystem.Instance.UnMuteSFXs();
    }

    public AudioSourceController PlayAudioClip(string audioClipName, AudioLayer audioLayer, bool stopCurrentAudioClip = false)
    {
        // Matches on clip name and takes the first hit. An unknown name gives null, which
        // DoPlayAudioClip treats as nothing to play while still returning the controller.
        var audioClip = audioClips.FirstOrDefault(clip => clip.name == audioClipName);

        return DoPlayAudioClip(audioClip, audioLayer, stopCurrentAudioClip);
    }

    public AudioSourceController PlayAudioClip(AudioClip audioClip, AudioLayer audioLayer, bool stopCurrentAudioClip = false)
    {
        return DoPlayAudioClip(audioClip, audioLayer, stopCurrentAudioClip);
    }
    
    public void UnMuteMusic()
    {
        musicAudioSourceController.UnMute();      
    }

    public void MuteMusic()
    {
        musicAudioSourceController.Mute();
    }

    public void MuteSFXs()
    {
        // Mutes the fixed SFX sources first, then every registered controller, which can be any
        // controller with autoRegister set, not only SFX ones.
        sfxAudioSourceControllers.ForEach(sourceController => sourceController.Mute());

        registeredAudioSourceControllers.ForEach(sourceController => sourceController.Mute());
    }

    public void UnMuteSFXs()
    {
        sfxAudioSourceControllers.ForEach(sourceController => sourceController.UnMute());

        registeredAudioSourceControllers.ForEach(sourceController => sourceController.UnMute());
    }

    public void UnMuteAll()
    {
        UnMuteMusic();
        UnMuteSFXs();
    }

    public void MuteAll()
    {
        MuteMusic();
        MuteSFXs();
    }

    public void Register(AudioSourceController audioSourceController)
    {
        if (!registeredAudioSourceControllers.Contains(audioSourceController) || !sfxAudioSourceControllers.Contains(audioSourceController))
        {
            registeredAudioSourceControllers.Add(audioSourceController);
        }
    }

    public void UnRegister(AudioSourceController audioSourceController)
    {
        // List.Remove deletes only the first matching entry.
        if (registeredAudioSourceControllers.Contains(audioSourceController)) registeredAudioSourceControllers.Remove(audioSourceController);
    }

    #region Helper Methods

    AudioSourceController DoPlayAudioClip(AudioClip audioClip, AudioLayer audioLayer, bool stopCurrentAudioClip)
    {
        var audioSourceController = GetAudioSourceController(audioLayer);

        // Stopping first matters for the music check below: a stopped source no longer reports
        // IsPlaying, so the same music clip is restarted instead of skipped.
        if (stopCurrentAudioClip && audioSourceController.IsPlaying) audioSourceController.Stop();

        // Asking for the music clip that is already playing leaves it running and returns null, so
        // callers must handle a null result.
        if (audioLayer == AudioLayer.Music && audioSourceController.IsPlaying && audioClip == audioSourceController.Clip) return null;
        
        // A null clip, for example from an unknown name, leaves the current clip in place and
        // plays nothing, but the controller is still returned.
        if (audioClip != null)
        {
            audioSourceController.SetClip(audioClip);
            audioSourceController.Play();
        }

        return audioSourceController;
    }

    AudioSourceController GetAudioSourceController(AudioLayer audioLayer)
    {
        // Any other layer is cast to int and reduced by one, so a layer with value 1 uses
        // sfxAudioSourceControllers[0] and value 2 uses [1]. The list needs an entry for every
        // such layer.
        return audioLayer == AudioLayer.Music ? musicAudioSourceController : sfxAudioSourceControllers[(int) audioLayer - 1];
    }

    #endregion

    #endregion
}

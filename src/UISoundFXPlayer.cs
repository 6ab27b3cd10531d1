// The game's player of short interface sounds.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays an interface sound at the sound volume, on one AudioSource kept across scenes.
/// </summary>
public static class UISoundFXPlayer
{
    /// <summary>
    /// Paths are relative to a Resources folder and have no file extension; a clip value missing
    /// from this table would make clipPaths[clip] throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<TypeUI_FX_AudioClip, string> clipPaths = new Dictionary<TypeUI_FX_AudioClip, string>
    {
        {TypeUI_FX_AudioClip.click, "Sounds/UI/click"},
        {TypeUI_FX_AudioClip.podClick, "Sounds/UI/podClick"},
        {TypeUI_FX_AudioClip.sellTower, "Sounds/UI/sellTower"},
    };

    private static AudioSource source;

    public static void Play(TypeUI_FX_AudioClip clip)
    {
        if (!AudioData.enableSound)
            return;
        // The clip is loaded on every call and before the source exists, so a missing clip only
        // logs an error and never creates the player object.
        AudioClip audioClip = Resources.Load<AudioClip>(clipPaths[clip]);
        if (audioClip == null)
        {
            Debug.LogError("UISoundFXPlayer: cant load clip " + clipPaths[clip]);
            return;
        }
        if (source == null)
        {
            GameObject player = new GameObject("UISoundFXPlayer");
            Object.DontDestroyOnLoad(player);
            source = player.AddComponent<AudioSource>();
        }
        // Every sound shares this one source, so setting a new clip and calling Play cuts off any
        // sound still playing.
        source.clip = audioClip;
        source.volume = AudioData.volumeSound;
        source.Play();
    }
}

// The game's audio settings (sound and music volume and mute), kept in PlayerPrefs.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Audio settings shared by the whole game, on the "StaticData/AudioData" prefab. The settings are
/// loaded when the instance wakes, broadcast with CallEventChangeSetting and saved with
/// SaveAudioOptions.
/// </summary>
public class AudioData : MonoBehaviour
{
    private const string keyVolumeSound = "volumeSound";
    private const string keyVolumeMusic = "volumeMusic";
    private const string keyEnableSound = "enableSound";
    private const string keyEnableMusic = "enableMusic";

    public static AudioData i;

    /// <summary>
    /// Volumes 0..1, as the sliders show them.
    /// </summary>
    public static float volumeSound = 1f;
    public static float volumeMusic = 1f;

    /// <summary>
    /// False while muted.
    /// </summary>
    public static bool enableSound = true;
    public static bool enableMusic = true;

    /// <summary>
    /// Raised when the settings change.
    /// </summary>
    public static event Action E_ChangeSetting;

    /// <summary>
    /// The volume a sound effect plays at: 0 while sound is off.
    /// </summary>
    public static float SoundVolume
    {
        get { return enableSound ? volumeSound : 0f; }
    }

    /// <summary>
    /// The volume music plays at: 0 while music is off.
    /// </summary>
    public static float MusicVolume
    {
        get { return enableMusic ? volumeMusic : 0f; }
    }

    private void Awake()
    {
        i = this;
        LoadAudioOptions();
    }

    public static void CallEventChangeSetting()
    {
        if (E_ChangeSetting != null)
            E_ChangeSetting();
    }

    public static void SaveAudioOptions()
    {
        PlayerPrefs.SetFloat(keyVolumeSound, volumeSound);
        PlayerPrefs.SetFloat(keyVolumeMusic, volumeMusic);
        PlayerPrefs.SetInt(keyEnableSound, enableSound ? 1 : 0);
        PlayerPrefs.SetInt(keyEnableMusic, enableMusic ? 1 : 0);
    }

    /// <summary>
    /// Back to full volume with sound and music on; saved and broadcast.
    /// </summary>
    public static void ResetAudioOptions()
    {
        volumeSound = 1f;
        volumeMusic = 1f;
        enableSound = true;
        enableMusic = true;
        SaveAudioOptions();
        CallEventChangeSetting();
    }

    /// <summary>
    /// Plays clip on source (a new source when there is none) at the sound volume, or at the music
    /// volume when isSound is false.
    /// </summary>
    public static void PlayAudio(ref AudioSource source, AudioClip clip, bool isSound)
    {
        if (clip == null)
            return;
        if (source == null)
            source = new GameObject("Audio " + clip.name).AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = isSound ? SoundVolume : MusicVolume;
        source.Play();
    }

    /// <summary>
    /// Plays clip once at a point in the world at the sound volume; the player object is removed
    /// when the clip ends.
    /// </summary>
    public static void PlayAudio(AudioClip clip, Vector3 position)
    {
        if (clip == null || !enableSound)
            return;
        GameObject player = new GameObject("One shot audio " + clip.name);
        player.transform.position = position;
        AudioSource source = player.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volumeSound;
        source.Play();
        if (i != null)
            i.StartCoroutine(DestroyAfter(player, clip.length));
    }

    private static IEnumerator DestroyAfter(GameObject target, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Destroy(target);
    }

    private static void LoadAudioOptions()
    {
        volumeSound = PlayerPrefs.GetFloat(keyVolumeSound, 1f);
        volumeMusic = PlayerPrefs.GetFloat(keyVolumeMusic, 1f);
        enableSound = PlayerPrefs.GetInt(keyEnableSound, 1) != 0;
        enableMusic = PlayerPrefs.GetInt(keyEnableMusic, 1) != 0;
    }
}

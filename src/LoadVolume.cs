// The game's component that applies the audio settings to the AudioSources on its object.
using UnityEngine;

/// <summary>
/// Keeps the volume of every AudioSource on this object at the settings of AudioData, now and on
/// each change: the music volume on the music player, the sound volume anywhere else. Only the
/// volume is set; mute stays with the owner (DefenderObject uses it to time its sound).
/// </summary>
public class LoadVolume : MonoBehaviour
{
    private void OnEnable()
    {
        AudioData.E_ChangeSetting += Apply;
        Apply();
    }

    private void OnDisable()
    {
        AudioData.E_ChangeSetting -= Apply;
    }

    private void Apply()
    {
        float volume = GetComponent<MusicPlayer>() != null ? AudioData.MusicVolume : AudioData.SoundVolume;
        foreach (AudioSource source in GetComponents<AudioSource>())
            source.volume = volume;
    }
}

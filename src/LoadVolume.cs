// The game's component that applies the audio settings to the AudioSources on its object.
using UnityEngine;

/// <summary>
/// Keeps the volume of every AudioSource on this object at the settings of AudioData, now and on
/// each change: on the music player the music volume, muted while music is off; anywhere else the
/// sound volume, while mute stays with the owner (DefenderObject uses it to time its sound).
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
        bool music = GetComponent<MusicPlayer>() != null;
        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            source.volume = music ? AudioData.volumeMusic : AudioData.SoundVolume;
            if (music) source.mute = !AudioData.enableMusic;
        }
    }
}

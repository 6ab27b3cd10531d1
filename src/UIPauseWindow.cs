/*
 * Pause dialog with the same slider and mute toggle sync to AudioData as the options screen, plus
 * exit and restart buttons. Every way out saves the audio options first. Exit and restart set
 * Time.timeScale back to 1 before hiding and loading, because the time scale carries over to the
 * loaded level.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// окно паузы
/// </summary>
public class UIPauseWindow : WindowDialog
{
    /// <summary>
    /// Ползунки громкости
    /// </summary>
    [Header("Options")]
    public Slider volumeSlider;
    public Slider musicSlider;
    /// <summary>
    /// Чек-бокс отключения звука
    /// </summary>
    public Toggle volumeToggle;
    public Toggle musicToggle;

    void OnEnable()
    {
        InitOptions();
    }

    protected void Update()
    {
        UpdateOptions();
    }

    public void ExitButtonClick()
    {
        AudioData.SaveAudioOptions();
        Time.timeScale = 1;
        IsShow = false;
        // Infinite mode returns to the infinite map; every other mode goes to the standard map.
        if (ApplicationManager.SelectedGameMode == LvlState.infinite)
            ApplicationManager.LoadInfiniteLvlMap();
        else
            ApplicationManager.LoadStandartLvlMap();
    }

    public void RepeatButtonClick()
    {
        AudioData.SaveAudioOptions();
        Time.timeScale = 1;
        IsShow = false;
        // Restart reloads the level being played instead of going back to a map.
        ApplicationManager.ReLoadCurrentLevel();
    }

    public override void CloseButtonClick()
    {
        AudioData.SaveAudioOptions();
        base.CloseButtonClick();
    }

    //Обновление состояния настроек
    private void InitOptions()
    {
        volumeSlider.value = AudioData.volumeSound;
        musicSlider.value = AudioData.volumeMusic;

        // Toggles show muted state, the inverse of AudioData's enabled flags.
        volumeToggle.isOn = !AudioData.enableSound;
        musicToggle.isOn = !AudioData.enableMusic;
    }

    //Обновление состояния настроек
    private void UpdateOptions()
    {
        // Polled each frame: a moved slider is stored only when not muted; when muted the first
        // move unticks the toggle and a later frame stores the value.
        if (volumeSlider.value != AudioData.volumeSound)
        {
            if (!volumeToggle.isOn)
            {
                AudioData.volumeSound = volumeSlider.value;
                AudioData.CallEventChangeSetting();
            }
            else
                volumeToggle.isOn = false;
        }

        // Same rule as above for the music slider and toggle.
        if (musicSlider.value != AudioData.volumeMusic)
        {
            if (!musicToggle.isOn)
            {
                AudioData.volumeMusic = musicSlider.value;
                AudioData.CallEventChangeSetting();
            }
            else
                musicToggle.isOn = false;
        }
    }

    //Событие переключения чек-бокса звука
    public void VolumeToggleChanged()
    {
        // The volume is stored with the new enabled flag so listeners get both in one change
        // event.
        AudioData.volumeSound = volumeSlider.value;
        AudioData.enableSound = !volumeToggle.isOn;
        AudioData.CallEventChangeSetting();
    }

    //Событие переключения чек-бокса музыки
    public void MusicToggleChanged()
    {
        // Music counterpart of the handler above.
        AudioData.volumeMusic = musicSlider.value;
        AudioData.enableMusic = !musicToggle.isOn;
        AudioData.CallEventChangeSetting();
    }
}

/*
 * Sound settings screen binding two volume sliders and two mute toggles to AudioData. OnEnable
 * copies stored values into the controls; Update polls every frame and pushes a changed slider
 * into AudioData only while its mute toggle is off. Toggle handlers store both the volume and the
 * enabled flag, and closing saves the options.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenuOptions : WindowDialog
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

    //Обновление состояния ползунков
    private void InitOptions()
    {
        volumeSlider.value = AudioData.volumeSound;
        musicSlider.value = AudioData.volumeMusic;

        // A ticked toggle means muted, so it shows the inverse of the enabled flag.
        volumeToggle.isOn = !AudioData.enableSound;
        musicToggle.isOn = !AudioData.enableMusic;
    }

    //Обновление состояния настроек
    private void UpdateOptions()
    {
        //Устанавливаем состояния ползунков в глобальные настройки, если в чек-боксах не стоит галочка
        if (volumeSlider.value != AudioData.volumeSound)
        {
            // While muted, a slider move only unticks the toggle; the slider still differs from
            // AudioData, so a later frame with the toggle off stores the value.
            if (!volumeToggle.isOn)
            {
                AudioData.volumeSound = volumeSlider.value;
                AudioData.CallEventChangeSetting();
            }
            else
                volumeToggle.isOn = false;
        }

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

    //Событие закрытия окна
    public override void CloseButtonClick()
    {
        // Saves before the base close so changes made in this window persist.
        AudioData.SaveAudioOptions();
        base.CloseButtonClick();
    }

    //Событие переключения чек-бокса звука
    public void VolumeToggleChanged()
    {
        // Writes the slider volume with the flag so one change event carries both.
        AudioData.volumeSound = volumeSlider.value;
        AudioData.enableSound = !volumeToggle.isOn;
        AudioData.CallEventChangeSetting();
    }

    //Событие переключения чек-бокса музыки
    public void MusicToggleChanged()
    {
        AudioData.volumeMusic = musicSlider.value;
        AudioData.enableMusic = !musicToggle.isOn;
        AudioData.CallEventChangeSetting();
    }
}

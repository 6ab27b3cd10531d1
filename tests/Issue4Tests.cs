/*
 * Runs the main menu and its windows in two ways: in this process through Game.Start, and in a
 * child process through Game.Run, often on one prefs directory so that what one run saves, the
 * next one reads. Values set from the test, such as a level's progress, are written with
 * PlayerPrefs.Save before a child process starts, since the child sees only the prefs directory.
 * The language comes from the LANG variable that Game.Run passes in. In-process checks read the
 * game's statics directly, such as AudioData, PauseManager and UITranslate.
 */
using UnityEngine;
using Xunit;

// Main menu, windows, options and sound, language (issue 4).
public class Issue4Tests
{
    [Fact]
    public void MainMenuButtonsOpenTheSiteAndTheMaps()
    {
        var prefs = Game.NewPrefs();
        var player = Game.Start(prefs);
        Assert.Contains("Infinity [button, off]", player.Do("screen"));
        player.Do("click Site");
        // Only the scheme prefix is checked, so any http or https address passes.
        Assert.Contains("Application.OpenURL: http", Game.Log.ToString());
        player.Do("click Play");
        player.Do("wait 1");
        // Scene 15 is the normal level map, the same index that the map tests in Issue5Tests look
        // for.
        Assert.Equal(15, Application.loadedLevel);

        // An infinite result on level index 4 alone must unlock Infinity; Save puts it on disk for
        // the child process that follows.
        LevelSaver.Set(4, LvlState.infinite);
        PlayerPrefs.Save();
        var shown = Game.Run(prefs, "wait 2\nscreen\nclick Infinity\nwait 1\nscreen\n");
        Assert.Contains("Infinity [button]", shown);
        // Scene 2 is the infinite level map that Infinity opens.
        Assert.Contains("scene 2 \"InfiniteLevelMap\"", shown);
    }

    [Fact]
    public void InfinityWantsAnInfiniteResultNotJustAPassedLevel()
    {
        var prefs = Game.NewPrefs();
        Game.Start(prefs);
        // Indexes 0 to 11 cover all twelve levels: every one is passed at hard, but none has an
        // infinite result.
        for (byte i = 0; i < 12; i++) LevelSaver.Set(i, LvlState.hard);
        PlayerPrefs.Save();
        Assert.Contains("Infinity [button, off]", Game.Start(prefs).Do("screen"));
    }

    [Fact]
    public void OptionsComeBackAfterARestartAndSetTheMusic()
    {
        var prefs = Game.NewPrefs();
        // The options are changed here and read back by a second process on the same prefs; "Play
        // [button]" on the final screen shows that the window closed back to the menu.
        var shown = Game.Run(prefs, "wait 2\nclick Settings\nwait 1\nset Music 0.4\nset Sound 0.7\nclick MusicOff\nclick Close\nwait 1\nscreen\nquit\n");
        Assert.DoesNotContain("error", shown);
        Assert.Contains("Play [button]", shown);
        shown = Game.Run(prefs, "wait 2\nclick Settings\nwait 1\nscreen\n");
        Assert.Contains("Music [slider 0.4]", shown);
        Assert.Contains("Sound [slider 0.7]", shown);
        Assert.Contains("MusicOff [toggle on]", shown);
        // SoundOff was never clicked, so its toggle stays off while MusicOff comes back on.
        Assert.Contains("SoundOff [toggle off]", shown);

        // The flag is static and keeps its value across tests in this process, so it is set before
        // the start it must affect.
        MusicPlayer.gameContainsPrefab = false;
        var player = Game.Start(prefs);
        var music = Object.FindObjectOfType<MusicPlayer>().GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // The music plays but is muted, because MusicOff was saved on by the runs above.
        Assert.True(music.mute);
        player.Do("click Settings");
        player.Do("set MusicOff off");
        Assert.False(music.mute);
        // Unmuting brings back the saved slider value of 0.4, compared to three decimals.
        Assert.Equal(0.4f, music.volume, 3);
        player.Do("set Music 0.9");
        Assert.Equal(0.9f, music.volume, 3);
    }

    [Fact]
    public void MovingAMutedSliderUnmutesAndResetRestoresFullVolume()
    {
        var prefs = Game.NewPrefs();
        var player = Game.Start(prefs);
        player.Do("click Settings");
        player.Do("set SoundOff on");
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.click);
        // With sound off, playing a click creates no UISoundFXPlayer object.
        Assert.Null(GameObject.Find("UISoundFXPlayer"));
        player.Do("set Sound 0.5");
        // Moving the sound slider while muted turns SoundOff off and enables sound again.
        Assert.Contains("SoundOff [toggle off]", player.Do("screen"));
        Assert.True(AudioData.enableSound);
        UISoundFXPlayer.Play(TypeUI_FX_AudioClip.click);
        // The click's object now plays at the slider's 0.5.
        Assert.Equal(0.5f, GameObject.Find("UISoundFXPlayer").GetComponent<AudioSource>().volume, 3);

        // The reset writes full volume to both the prefs key and the static.
        AudioData.ResetAudioOptions();
        Assert.Equal(1f, PlayerPrefs.GetFloat("volumeSound"));
        Assert.Equal(1f, AudioData.volumeSound);
    }

    [Fact]
    public void MenuAndOptionsReadInTheSystemLanguageOrEnglish()
    {
        var prefs = Game.NewPrefs();
        // Game.Run removes LC_ALL, so the LANG given here decides the system language, and Russian
        // texts are expected.
        var russian = Game.Run(prefs, "wait 2\nscreen\nclick Settings\nwait 1\nscreen\n", "ru_RU.UTF-8");
        Assert.Contains("Text \"Играть\"", russian);
        Assert.Contains("Text \"Музыка\"", russian);
        Assert.Contains("Text \"Закрыть\"", russian);
        // These are the same prefs as the Russian run, yet a Swedish locale shows English: the
        // earlier run's language was not kept, and a locale without its own texts falls back to
        // English.
        var other = Game.Run(prefs, "wait 2\nclick Settings\nwait 1\nscreen\n", "sv_SE.UTF-8");
        Assert.Contains("Text \"Music\"", other);
    }

    [Fact]
    public void NextLanguageRetranslatesWhatIsOnScreen()
    {
        var player = Game.Start();
        player.Do("click Settings");
        player.Do("wait 1");
        UITranslate.SetNextLanguage();
        Assert.Equal(Language.German, UITranslate.Language);
        // The change applies to the open window at once; the screen is read without a wait.
        var shown = player.Do("screen");
        Assert.Contains("Title \"Einstellungen\"", shown);
        Assert.Contains("Text \"Musik\"", shown);
    }

    [Fact]
    public void AWindowOpenedInABattlePausesItUntilClosed()
    {
        var player = Game.Start();
        ApplicationManager.TryLoadBattleLvl(0, LvlState.easy);
        player.Do("wait 2");
        ApplicationManager.Instance.UIManager.ShowDialog<UIMenuOptions>();
        // A short wait lets the opened window pause the battle.
        player.Do("wait 0.1");
        Assert.True(PauseManager.IsPaused);
        player.Do("click Close");
        // Closing resumes at once, since no wait comes between the click and the check.
        Assert.False(PauseManager.IsPaused);
    }
}

/*
 * Checks two editor tools from a running in-process game. The translation tool is filled through
 * field commands and run through its Add menu, after which every language's tower list must be one
 * longer, while a bad type or a Remove must answer with an error. LevelSaver's clear menu is
 * checked by starting the game again on the same prefs directory and reading the progress it
 * reloads.
 */
using UnityEngine;
using Xunit;

// The editor's tools through the player's inspector commands (issue 11).
public class Issue11Tests
{
    [Fact]
    public void TheTranslationToolAddsATextToAGroupOfEveryLanguage()
    {
        var player = Game.Start();
        var before = UITranslate.i.dataLanguage[0].towers.Length;
        // The type is set first: the tower list is the one that the length checks below expect Add
        // to extend.
        player.Do("field UITranslate AddNewElementTranslateTool translateType Towers");
        player.Do("field UITranslate AddNewElementTranslateTool English New tower");
        Assert.Contains("set UITranslate AddNewElementTranslateTool.Russian", player.Do("field UITranslate AddNewElementTranslateTool Russian Новая башня"));
        Assert.Contains("ran AddNewElementTranslateTool \"Add\"", player.Do("menu UITranslate Add"));
        // `before` was read from the first language only, so this also checks that every language
        // had the same count and that all of them grew together.
        foreach (var data in UITranslate.i.dataLanguage)
            Assert.Equal(before + 1, data.towers.Length);
        Assert.Equal("Новая башня", UITranslate.i[Language.Russian].towers[before]);
        Assert.Equal("New tower", UITranslate.i[Language.English].towers[before]);
        // German was never filled in, so its new entry is an empty string.
        Assert.Equal("", UITranslate.i[Language.German].towers[before]);
        Assert.Contains("error", player.Do("field UITranslate AddNewElementTranslateTool translateType Nothing"));
        Assert.Contains("error", player.Do("menu UITranslate Remove"));
    }

    [Fact]
    public void LevelSaverClearResetsTheSavedProgress()
    {
        var prefs = Game.NewPrefs();
        var player = Game.Start(prefs);
        // Both levels are moved off their new-profile values, so the clear has to reset each of
        // them.
        LevelSaver.Set(0, LvlState.infinite);
        LevelSaver.Set(5, LvlState.hard);
        player.Do("menu LevelSaver clear");
        // A second start on the same prefs rereads what was saved, and the cleared state is
        // expected there: level 0 back at easy and level 5 locked.
        Game.Start(prefs);
        Assert.Equal(LvlState.easy, LevelSaver.Get(0).progress);
        Assert.Equal(LvlState.locked, LevelSaver.Get(5).progress);
    }
}

/*
 * Drives the game end to end through a Player from Game.Start. Each test sends text commands such
 * as click, wait and screen, matches the screen text they return, and reads static game state
 * (Profile.donateMoney, OpenLockManeger, PauseManager, Money.i) directly. MapShop and Battle build
 * the two usual starting points. Both set the currency before any navigation, and Battle marks
 * level 1 as played past easy so its tutorial is skipped. Some tests load a battle again on the
 * same player, so purchases and unlocks made earlier in the test carry into that battle.
 */
using System.Linq;
using AppStore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shop, restore purchases, wiki, new content, hints and the tutorial.
public class Issue9Tests
{
    // The shop opened from the normal map with this much currency.
    static Player MapShop(int money)
    {
        var player = Game.Start();
        // Set before any screen opens, so the shop's first display already shows this amount, as
        // the first shop test checks.
        Profile.donateMoney = money;
        player.Do("click Play");
        // Gives the level map time to load before its Shop button is clicked.
        player.Do("wait 3");
        player.Do("click Shop");
        player.Do("wait 1");
        return player;
    }

    // Level 1 in easy mode, replayed so that no tutorial comes first.
    static Player Battle(int money = 0)
    {
        var player = Game.Start();
        Profile.donateMoney = money;
        // A level saved past easy does not show the tutorial on an easy play, as the last test
        // checks with level index 2, so index 0 here is level 1 without its pictures.
        LevelSaver.Set(0, LvlState.medium);
        ApplicationManager.TryLoadBattleLvl(0, LvlState.easy);
        player.Do("wait 1");
        return player;
    }

    [Fact]
    public void ShopBuysALockedTowerForCurrencyAndItStaysUnlockedInTheBattle()
    {
        // 30 minus the flamethrower's price of 10 leaves the 20 checked after buying.
        var player = MapShop(30);
        Assert.Contains("Immunits \"30\"", player.Do("screen"));
        // Tower items come in upgrade chains: laser's three, then the flamethrower.
        player.Do("click Towers/WikiItem#4");
        var item = player.Do("screen");
        Assert.Contains("Title \"Flamethrower\"", item);
        Assert.Contains("Price \"10\"", item);
        // Its preview model stands in the scene's hint stage while it is chosen.
        Assert.NotNull(GameObject.Find("demoTower 1(Clone)"));

        // The click's own output and the following screen are joined so one Contains can search
        // both.
        var bought = player.Do("click Buy") + player.Do("screen");
        Assert.Equal(20, Profile.donateMoney);
        Assert.True(OpenLockManeger.TestLockTower(1));
        Assert.Contains("Immunits \"20\"", bought);
        // Once a tower is owned its Buy button is shown switched off.
        Assert.Contains("Buy [button, off]", bought);

        player.Do("click Close");
        player.Do("wait 1");
        Assert.Contains("UILvlMapNormal(Clone)", player.Do("screen"));
        // Closing the shop leaves the hint stage's preview child inactive.
        Assert.False(GameObject.Find("HintDemo").transform.GetChild(0).gameObject.activeSelf);

        // Loads the battle on the same player without a new Game.Start, so the purchase has to
        // survive the scene change.
        LevelSaver.Set(0, LvlState.medium);
        ApplicationManager.TryLoadBattleLvl(0, LvlState.easy);
        player.Do("wait 1");
        Assert.True(OpenLockManeger.i.TestOnLockTowers(1));
    }

    [Fact]
    public void ShopRefusesWhatCostsMoreThanTheCurrency()
    {
        // 12 is below the oculus's price of 15, so the purchase must fail and leave currency and
        // lock state unchanged.
        var player = MapShop(12);
        // The oculus costs 15.
        player.Do("click Towers/WikiItem#7");
        var refused = player.Do("click Buy") + player.Do("screen");
        Assert.Contains("Message \"Not enough immunity\"", refused);
        Assert.Equal(12, Profile.donateMoney);
        Assert.False(OpenLockManeger.TestLockTower(2));
        // A tower whose chain's previous tower is not bought cannot be chosen.
        Assert.Contains("not interactable", player.Do("click Towers/WikiItem#5"));

        // A defence level is refused the same way.
        player.Do("click Ok");
        // Ok dismisses the message before the defence tab is opened.
        Assert.DoesNotContain("Not enough immunity", player.Do("screen"));
        player.Do("click Tab2");
        var defence = player.Do("screen");
        Assert.Contains("Title \"Drone\"", defence);
        Assert.Contains("Price \"30\"", defence);
        // The drone costs 30 against 12; the refusal is closed with Cancel rather than Ok.
        player.Do("click Buy");
        player.Do("click Cancel");
        Assert.DoesNotContain("Not enough immunity", player.Do("screen"));
        Assert.Equal(12, Profile.donateMoney);
        // A null upgrade state means the drone was never recorded as bought.
        Assert.Null(OpenLockManeger.GetTowerDefendSystemUpgradeState(DefenderObject.DefendSystem.drone));

    }

    [Fact]
    public void ShopInABattleConvertsCurrencyToEnergyAndGivesTheBattleBack()
    {
        var player = Battle(20);
        // Energy is read before the shop opens so the gain can be checked exactly.
        int energy = Money.i.Value;
        player.Do("click Shop");
        player.Do("wait 1");
        // Opening the shop in a battle pauses it.
        Assert.True(PauseManager.IsPaused);
        // Three Adds and one Remove leave two steps, which show as 1000 energy for 10 immunits, so
        // one step is 500 energy for 5.
        player.Do("click Convert");
        player.Do("click Add");
        player.Do("click Add");
        player.Do("click Add");
        player.Do("click Remove");
        var convert = player.Do("screen");
        Assert.Contains("Energy \"1000\"", convert);
        Assert.Contains("Immunits \"10\"", convert);
        Assert.Contains("Text \"Convert to energy\"", convert);

        player.Do("click Buy");
        Assert.Equal(energy + 1000, Money.i.Value);
        // 20 minus the 10 spent leaves 10.
        Assert.Equal(10, Profile.donateMoney);

        player.Do("click Close");
        player.Do("wait 1");
        Assert.False(PauseManager.IsPaused);
        // Closing resumes the battle and leaves no UIShop object in the scene.
        Assert.Null(Object.FindObjectOfType<UIShop>());
        Assert.Contains("UIBattleInterface(Clone)", player.Do("screen"));
    }

    [Fact]
    public void RestorePurchasesEndsWithTheStoresAnswer()
    {
        // Clears the store's recorded purchases so the first restore finds none.
        Store.Reset();
        var player = MapShop(0);
        var shop = Object.FindObjectOfType<UIShop>();
        // The private field holds the restore in progress; a null value after a click means the
        // request has ended.
        var task = typeof(UIShop).GetField("shopPurchaseTask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        player.Do("click Restore");
        Assert.Null(task.GetValue(shop));

        // A product the store reports ends the task too, and the shop can ask again.
        Store.RecordPurchase("immunity_pack");
        player.Do("click Restore");
        Assert.Null(task.GetValue(shop));
        // A third request started before the store is cleared still ends with the field null.
        player.Do("click Restore");
        Store.Reset();
        Assert.Null(task.GetValue(shop));
        // The shop keeps working after the restores, and the log holds no exception.
        Assert.Contains("Title \"Drone\"", player.Do("click Tab2") + player.Do("screen"));
        Assert.DoesNotContain("Exception", Game.Log.ToString());
    }

    [Fact]
    public void TopUpDialogOpensTheShopOnItsFirstTabAndCloses()
    {
        var player = Battle();
        // The dialog is opened directly through the UIManager instead of through a button.
        ApplicationManager.Instance.UIManager.ShowDialog<UIAddImunitsWindow>();
        player.Do("wait 1");
        player.Do("click AddImmunitsWindow/Buy");
        player.Do("wait 1");
        var shop = player.Do("screen");
        Assert.DoesNotContain("Exception", Game.Log.ToString());
        // Buy closes the dialog and opens the shop paused on its first tab, whose first item is
        // Laser.
        Assert.Null(Object.FindObjectOfType<UIAddImunitsWindow>());
        Assert.Contains("UIShop(Clone)", shop);
        Assert.Contains("Title \"Laser\"", shop);
        Assert.True(PauseManager.IsPaused);
    }

    [Fact]
    public void WikiShowsAMonstersEntryAndClosesBackToTheBattle()
    {
        var player = Battle();
        // The wiki opens on monsters, whose first entry is Amoeba with its health stat.
        player.Do("click Wiki");
        player.Do("wait 1");
        var wiki = player.Do("screen");
        Assert.Contains("Title \"Amoeba\"", wiki);
        Assert.Contains("Description \"A simple germ, slow and weak.\"", wiki);
        Assert.Contains("Name \"Health 60\"", wiki);

        player.Do("click Monsters/WikiItem#2");
        Assert.Contains("Title \"Shark\"", player.Do("screen"));
        // Tab1 lists spells, and its entries replace the monster entries on screen.
        player.Do("click Tab1");
        var spell = player.Do("screen");
        Assert.Contains("Title \"Defibrillator\"", spell);
        Assert.DoesNotContain("Amoeba", spell);
        // A group filled again with a type of fewer entries keeps only that many items.
        var monsters = Object.FindObjectOfType<UiWiki>().monstersGroup;
        // Filling the monster group with spells must trim it to the four spell items.
        monsters.InitSource(ContentType.Spell);
        // Gives the group a moment to rebuild its items.
        player.Do("wait 0.1");
        // Passing true counts inactive children as well, so surplus items must be removed, not
        // just hidden.
        Assert.Equal(4, monsters.GetComponentsInChildren<WikiShowed>(true).Length);

        player.Do("click UIWiki/Close");
        player.Do("wait 1");
        Assert.Null(Object.FindObjectOfType<UiWiki>());
        // Closing the wiki unpauses the battle and returns to the battle interface.
        Assert.False(PauseManager.IsPaused);
        Assert.Contains("UIBattleInterface(Clone)", player.Do("screen"));
    }

    [Fact]
    public void NewContentIsAnnouncedOnceAndOpensTheWikiOnIt()
    {
        var player = Battle();
        // A new profile has seen nothing: the towers open on level 1 (laser, laser II, generator) are
        // new, announced one at a time; the button goes after 10 s and the next item comes after it.
        Assert.Contains("NewContent [button]", player.Do("screen"));
        // The first announced tower, index 0, is marked as seen at once; index 4 only after its
        // turn comes.
        Assert.True(Profile.TestOpenContentTowers(0));
        Assert.False(Profile.TestOpenContentTowers(4));
        // 11 s outlasts the 10 s button, so the next tower, index 4, has been marked and its
        // button now opens Laser II.
        player.Do("wait 11");
        Assert.True(Profile.TestOpenContentTowers(4));
        player.Do("click NewContent");
        player.Do("wait 1");
        var wiki = player.Do("screen");
        Assert.Contains("Title \"Laser II\"", wiki);

        var detector = ApplicationManager.Instance.NewContentDetector;
        // Each call takes the next queued item, so the queue drains and a call on an empty queue
        // returns null.
        var next = detector.GetContentForDemonstrate();
        Assert.Equal((ContentType.Tower, 12), (next.ContentType, next.IndexInStaticBaseInformation));
        // An unlock raised again while its item is queued, or a rescan (a new battle) while it
        // waits, queues nothing twice.
        OpenLockManeger.UnlockSpell(0);
        // The second unlock of spell 0 while it is still queued adds nothing.
        OpenLockManeger.UnlockSpell(0);
        var spell = detector.GetContentForDemonstrate();
        Assert.Equal((ContentType.Spell, 0), (spell.ContentType, spell.IndexInStaticBaseInformation));
        Assert.Null(detector.GetContentForDemonstrate());
        OpenLockManeger.UnlockSpell(1);
        // The rescan neither requeues the already taken spell 0 nor queues spell 1 a second time.
        detector.Reinit();
        Assert.Equal(1, detector.GetContentForDemonstrate().IndexInStaticBaseInformation);
        Assert.Null(detector.GetContentForDemonstrate());
        // Back in the battle with nothing new, there is no button.
        player.Do("click Close");
        player.Do("wait 1");
        // With the queue drained, the battle shows no NewContent button.
        Assert.DoesNotContain("NewContent", player.Do("screen"));
    }

    [Fact]
    public void TutorialShowsItsPicturesOnTheFirstEasyPlayThenTheBattleGoesOn()
    {
        // A fresh profile reaches level 1 easy through the menus, which is its first easy play.
        var player = Game.Start();
        player.Do("click Play");
        player.Do("wait 3");
        player.Do("click Level1/LevelButton");
        player.Do("click Easy/Start");
        player.Do("wait 2");
        var teaching = Object.FindObjectOfType<UITeaching>();
        Assert.NotNull(teaching);
        var image = teaching.transform.Find("Image").GetComponent<Image>();
        Assert.True(PauseManager.IsPaused);

        var seen = new[] { image.sprite.name }.ToList();
        // Three clicks step through the pictures 1_IS to 4_IS, and the fourth click at the end
        // closes the tutorial.
        for (int q = 0; q < 3; q++)
        {
            player.Do("click Image");
            seen.Add(image.sprite.name);
        }
        Assert.Equal(new[] { "1_IS", "2_IS", "3_IS", "4_IS" }, seen);
        player.Do("click Image");
        player.Do("wait 1");
        Assert.Null(Object.FindObjectOfType<UITeaching>());
        Assert.False(PauseManager.IsPaused);
        // Once the tutorial closes, the battle's Start button is shown and the game is no longer
        // paused.
        Assert.Contains("Start [button]", player.Do("screen"));
    }

    [Fact]
    public void TutorialComesOnlyOnFirstEasyPlaysOfItsLevelsAndItsExitClosesIt()
    {
        var player = Game.Start();
        // Level index 1 on its first easy play shows the tutorial.
        ApplicationManager.TryLoadBattleLvl(1, LvlState.easy);
        player.Do("wait 1");
        Assert.NotNull(Object.FindObjectOfType<UITeaching>());
        // Exit closes the tutorial and lifts the pause.
        player.Do("click Exit");
        player.Do("wait 1");
        Assert.Null(Object.FindObjectOfType<UITeaching>());
        Assert.False(PauseManager.IsPaused);

        // The same level in medium mode shows no tutorial.
        ApplicationManager.TryLoadBattleLvl(1, LvlState.medium);
        player.Do("wait 1");
        Assert.Null(Object.FindObjectOfType<UITeaching>());
        // Level index 3 shows none even on easy.
        ApplicationManager.TryLoadBattleLvl(3, LvlState.easy);
        player.Do("wait 1");
        Assert.Null(Object.FindObjectOfType<UITeaching>());
        // Level index 2 saved past easy shows no tutorial, yet the battle interface still loads.
        LevelSaver.Set(2, LvlState.medium);
        ApplicationManager.TryLoadBattleLvl(2, LvlState.easy);
        player.Do("wait 1");
        Assert.Null(Object.FindObjectOfType<UITeaching>());
        Assert.NotNull(Object.FindObjectOfType<UIBattleInterface>());
    }
}

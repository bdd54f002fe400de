/*
 * Drives the menu through a scripted GameRun and checks the weapon selection panel, buying and
 * upgrading weapons, and the mission selection list. Every test starts from WeaponPanel, so each
 * sees the starting save with the weapon panel open. Steps are text commands passed to Do. Results
 * are read back from the save, from the Refs holder, from named texts and from the Screen dump of
 * the visible hierarchy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The 0.1-second wait lets loading finish before the first click. StartTests shows the loading
    /// panel is still up until that wait has passed. The close click dismisses the pop-up shown at
    /// start-up, and Play then opens the weapon panel.
    /// </summary>
    static GameRun WeaponPanel()
    {
        return GameRun.Start().Do("wait 0.1", "click Button_Close", "click Button_Play");
    }

    [Fact]
    public void WeaponPanelShowsEquippedWeaponAndGoHandsItOn()
    {
        var run = WeaponPanel();
        var screen = run.Screen();
        // Three weapon items are listed. The first, the Mac-10, starts equipped and selected at
        // upgrade level 1, with its next upgrade costing 100.
        Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("WeaponItem(Clone)")));
        Assert.Contains("Selected: sprite=selected", screen);
        Assert.Contains("Preview: sprite=Mac-10 preview", screen);
        Assert.Equal("Mac-10", GameRun.TextOf("WeaponName"));
        Assert.Equal("20-30", GameRun.TextOf("WeaponDamage"));
        Assert.Equal("1", GameRun.TextOf("UpgradeLevel"));
        Assert.Equal("100", GameRun.TextOf("UpgradeCost"));

        // Choosing a weapon that is not owned and closing its buy dialog leaves no Go button, so
        // Go appears only for an owned weapon.
        run.Do("click WeaponItem(Clone) 2", "click Button_Close");
        Assert.False(GameRun.Find("Button_Go"));
        // Go copies the chosen weapon into CTR_Game and stores its index, 0, as Weapon_Equipped.
        // It then swaps the weapon panel for mission selection.
        run.Do("click WeaponItem(Clone) 1", "click Button_Go");
        Assert.Equal("Mac-10", run.Refs.CTR_Game.SelectedWeapon.WeaponName);
        Assert.Equal(0, run.Save.Weapon_Equipped);
        Assert.True(run.Refs.Panel_MissionSelection.activeSelf);
        Assert.False(run.Refs.Panel_WeaponSelect.activeSelf);
    }

    [Fact]
    public void BuyWeaponWithEnoughCoinsOrOfferTheShop()
    {
        // Item 2 is the Ak-47. Accepting it with the 500 starting coins leaves 200, so its price
        // is 300. The purchase unlocks it, updates the coin label and is written at once to the
        // game_save PlayerPrefs string.
        var run = WeaponPanel().Do("click WeaponItem(Clone) 2");
        Assert.True(run.PopUpShows(run.Dialog("BuyWeapon") + " Ak-47 ? "));
        run.Do("click Button_Accept");
        Assert.True(run.Save.Weapons[1].IsUnlocked);
        Assert.Equal(200, run.Save.PlayerCoins);
        Assert.Equal("200", GameRun.TextOf("Coins"));
        Assert.True(GameRun.Find("Button_Go"));
        Assert.Contains("<Coins>200</Coins>", PlayerPrefs.GetString("game_save"));

        // Item 3 costs more than the 200 left, so accepting gives the NoCoins dialog, and
        // accepting that opens the shop. Nothing is bought and the equipped index stays 0.
        run.Do("click WeaponItem(Clone) 3", "click Button_Accept");
        Assert.True(run.PopUpShows(run.Dialog("NoCoins")));
        run.Do("click Button_Accept");
        Assert.True(run.Refs.Panel_Shop.activeSelf);
        Assert.False(run.Save.Weapons[2].IsUnlocked);
        Assert.Equal(0, run.Save.Weapon_Equipped);
    }

    [Fact]
    public void UpgradeToMaxLevelOrNotEnoughCoins()
    {
        var run = WeaponPanel();
        // With 1050 coins, four upgrades take level 1 to the maximum of 5 and leave 50, so the
        // four cost 1000 together. Damage rises from 20-30 to 40-50, the bar shows five segments
        // and the cost text becomes MaX.
        run.Save.PlayerCoins = 1050;
        run.Do("click Button_Upgrade", "click Button_Upgrade", "click Button_Upgrade", "click Button_Upgrade");
        Assert.Equal(5, run.Save.Weapons[0].WeaponUpgradeLevel);
        Assert.Equal(50, run.Save.PlayerCoins);
        Assert.Equal("MaX", GameRun.TextOf("UpgradeCost"));
        Assert.Equal("40-50", GameRun.TextOf("WeaponDamage"));
        Assert.Equal(5, run.Screen().Split('\n').Count(l => l.Contains("Segment:")));
        Assert.Contains("<WeaponUpgradeLevel>5</WeaponUpgradeLevel>", PlayerPrefs.GetString("game_save"));
        // A further click at the maximum shows the WeaponMaxLevel message instead of spending
        // coins.
        run.Do("click Button_Upgrade");
        Assert.True(run.PopUpShows(run.Message("WeaponMaxLevel")));

        // A fresh run with 50 coins cannot pay the 100 for level 2, so NoCoins shows and the level
        // stays 1.
        var poor = WeaponPanel();
        poor.Save.PlayerCoins = 50;
        poor.Do("click Button_Upgrade");
        Assert.True(poor.PopUpShows(poor.Dialog("NoCoins")));
        Assert.Equal(1, poor.Save.Weapons[0].WeaponUpgradeLevel);
    }

    [Fact]
    public void MissionsShowOpenedPreOpenedAndLockedLevels()
    {
        // With the starting save, Outpost is open and the next level is labelled as needing
        // Outpost complete. The others read Locked, and each level lists its objectives with
        // target amounts.
        var run = WeaponPanel().Do("click Button_Go");
        var screen = run.Screen();
        Assert.Contains("LevelName: \"Outpost\"", screen);
        Assert.Contains("LockLabel: \"Complete - Outpost\"", screen);
        Assert.Contains("LockLabel: \"Locked\"", screen);
        Assert.Contains("ObjectiveLabel: \"Kill enemies: 3\"", screen);
        Assert.Contains("ObjectiveLabel: \"Find the flag: 1\"", screen);
        Assert.True(GameRun.Find("Button_Next"));

        // Selecting the third, locked level still shows its objective but hides Next, so only open
        // levels can be started.
        run.Do("click LevelItem(Clone) 3");
        Assert.Contains("ObjectiveLabel: \"Capture the point\"", run.Screen());
        Assert.False(GameRun.Find("Button_Next"));

        // Starting the first level, index 0, needs a short wait before its level object and the
        // in-game panel are active and the menu is hidden.
        run.Do("click LevelItem(Clone) 1", "click Button_Next", "wait 0.1");
        Assert.Equal(0, run.Refs.CTR_Level.CurrentLevel.LevelIndex);
        Assert.True(run.Refs.CTR_Level.Levels[0].gameObject.activeSelf);
        Assert.True(run.Refs.Panel_InGame.activeSelf);
        Assert.False(run.Refs.Panel_Menu.activeSelf);
    }
}

/*
 * Covers start-up: the loading panel, texts chosen from the UI culture, the local save and its
 * recovery, sign-in prompts across launches, and a newer dialog replacing an older one's action.
 * Restart begins a new run that still reads PlayerPrefs, so only what was written there carries
 * over. The culture test restores CurrentUICulture in finally so later tests keep English texts.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpShowsLoadingThenMenu()
    {
        // Refs is the ReferenceController singleton. Loading shows until the first 0.1-second
        // wait, after which the menu is up and the in-game panel is not.
        var run = GameRun.Start();
        Assert.Same(run.Refs, ReferenceController.Instance);
        Assert.True(run.Refs.Panel_Loading.activeSelf);
        Assert.False(run.Refs.Panel_MainMenu.activeSelf);
        run.Do("wait 0.1");
        Assert.False(run.Refs.Panel_Loading.activeSelf);
        Assert.True(run.Refs.Panel_Menu.activeSelf);
        Assert.True(run.Refs.Panel_MainMenu.activeInHierarchy);
        Assert.False(run.Refs.Panel_InGame.activeSelf);
    }

    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        var english = GameRun.Start().Do("wait 0.1");
        Assert.Contains("Text_Play: \"Play\"", english.Screen());
        Assert.Contains("logo English", english.Screen());

        var culture = CultureInfo.CurrentUICulture;
        // A ru-RU UI culture switches the menu text, the logo sprite, the start-up pop-up and
        // mission labels to Russian.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            var russian = GameRun.Start().Do("wait 0.1");
            var screen = russian.Screen();
            Assert.Contains("Text_Play: \"Играть\"", screen);
            Assert.Contains("logo Russian", screen);
            Assert.True(russian.PopUpShows("Не удалось войти в Play Игры. Прогресс сохраняется на этом устройстве."));
            russian.Do("click Button_Close", "click Button_Play", "click Button_Go");
            Assert.Equal("Убить врагов: 3", GameRun.TextOf("ObjectiveLabel"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void LocalSaveIsWrittenAndRestored()
    {
        // The save key is written on the first launch. Buying the Ak-47 leaves 200, and upgrading
        // it from level 1 to 2 costs 150, so 50 coins remain after the restart.
        var run = GameRun.Start().Do("wait 0.1");
        Assert.True(PlayerPrefs.HasKey("game_save"));
        run.Do("click Button_Close", "click Button_Play", "click WeaponItem(Clone) 2", "click Button_Accept");
        run.Save.LevelOpened(1);
        run.Do("click Button_Upgrade");

        var next = run.Restart().Do("wait 0.1");
        Assert.Equal(50, next.Save.PlayerCoins);
        Assert.Equal(1, next.Save.Level_Opened);
        Assert.True(next.Save.Weapons[1].IsUnlocked);
        Assert.Equal(2, next.Save.Weapons[1].WeaponUpgradeLevel);
        Assert.False(next.Save.Weapons[2].IsUnlocked);
        next.Do("click Button_Close", "click Button_Play");
        Assert.Equal("Ak-47", GameRun.TextOf("WeaponName"));

        // A save that is not XML still lets loading finish.
        PlayerPrefs.SetString("game_save", "not a save");
        var corrupt = next.Restart().Do("wait 0.1");
        Assert.False(corrupt.Refs.Panel_Loading.activeSelf);

        // A nil save, and one that lists only the first weapon, both still allow buying the second
        // weapon and keep it unlocked across a restart.
        foreach (var save in new[] {
            "<SaveData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:nil=\"true\" />",
            "<SaveData><Coins>900</Coins><WeaponData><WeaponSaveData><IsUnlocked>true</IsUnlocked><WeaponUpgradeLevel>1</WeaponUpgradeLevel></WeaponSaveData></WeaponData></SaveData>" })
        {
            PlayerPrefs.SetString("game_save", save);
            var bought = corrupt.Restart().Do("wait 0.1", "click Button_Close", "click Button_Play", "click WeaponItem(Clone) 2", "click Button_Accept");
            Assert.True(bought.Restart().Do("wait 0.1").Save.Weapons[1].IsUnlocked);
        }
    }

    [Fact]
    public void RefusedSignInAlertsThenOffersLocalSaves()
    {
        // The first launch shows the sign-in failure message with no accept button. The second
        // launch offers the CloudSave dialog, and accepting it stores GPGSState 2. The third
        // launch shows no pop-up.
        var first = GameRun.Start().Do("wait 0.1");
        Assert.True(first.PopUpShows(first.Message("GPGSLoginFailed")));
        Assert.False(GameRun.Find("Button_Accept"));

        var second = first.Restart().Do("wait 0.1");
        Assert.True(second.PopUpShows(second.Dialog("CloudSave")));
        second.Do("click Button_Accept");
        Assert.Equal(2, PlayerPrefs.GetInt("GPGSState"));

        var third = second.Restart().Do("wait 0.1");
        Assert.False(third.Refs.Panel_PopUp.gameObject.activeSelf);
        Assert.False(third.Refs.Panel_Loading.activeSelf);
    }

    [Fact]
    public void OnlyTheLatestDialogsActionRuns()
    {
        var run = GameRun.Start().Do("wait 0.1", "click Button_Close", "click Button_Play");
        // Opening a second buy dialog replaces the first, so its text names the Fal and Accept
        // acts only on it. The Fal costs more than 500, giving NoCoins, while the Ak-47 stays
        // locked and the coins stay at 500.
        run.Do("click WeaponItem(Clone) 2", "click WeaponItem(Clone) 3");
        Assert.Equal(run.Dialog("BuyWeapon") + " Fal ? ", GameRun.TextOf("Message"));
        Assert.Equal(run.Dialog("Close"), GameRun.TextOf("CloseLabel"));
        run.Do("click Button_Accept");
        Assert.True(run.PopUpShows(run.Dialog("NoCoins")));
        Assert.False(run.Save.Weapons[1].IsUnlocked);
        Assert.Equal(500, run.Save.PlayerCoins);
        run.Do("click Button_Close");
        Assert.False(run.Refs.Panel_PopUp.gameObject.activeSelf);
    }
}

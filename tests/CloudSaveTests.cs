/*
 * Checks that a signed-in player's progress is written to a per-user saved-game file, reloaded
 * behind the loading panel on restart without using PlayerPrefs, and kept apart for a different
 * user.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CloudSaveTests
{
    [Fact]
    public void SignedInProgressGoesToTheSavedGameAndComesBack()
    {
        var run = GameRun.Start("alice").Do("wait 0.1");
        Assert.True(Social.localUser.authenticated);
        Assert.False(run.Refs.Panel_Loading.activeSelf);
        Assert.False(run.Refs.Panel_PopUp.gameObject.activeSelf);
        Assert.Equal(500, run.Save.PlayerCoins);

        // The purchase leaves 200 of the starting 500 coins, and the saved-game file must already
        // hold that amount.
        run.Do("click Button_Play", "click WeaponItem(Clone) 2", "click Button_Accept", "wait 0.1");
        var file = Path.Combine(run.DataPath, "PlayGames", "alice", "game_save.bin");
        Assert.Contains("<Coins>200</Coins>", File.ReadAllText(file));

        var next = run.Restart();
        Assert.True(next.Refs.Panel_Loading.activeSelf);
        next.Do("wait 0.1");
        Assert.False(next.Refs.Panel_Loading.activeSelf);
        Assert.False(PlayerPrefs.HasKey("game_save"));
        Assert.Equal(200, next.Save.PlayerCoins);
        Assert.True(next.Save.Weapons[1].IsUnlocked);
        Assert.Equal(1, next.Save.Weapon_Equipped);

        // Another user begins from the default 500 coins, so one user's save never reaches
        // another.
        var other = next.Restart("bob").Do("wait 0.1");
        Assert.Equal(500, other.Save.PlayerCoins);
    }
}

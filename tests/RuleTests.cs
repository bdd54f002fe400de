/*
 * Checks single rules behind the scenario tests: keeping the furthest opened level, which missions
 * accept progress, reloading after an ammo pickup, and how damage splits between armor and health.
 * Some tests pass a callback to GameRun.Level that edits the save before the level starts.
 * Controllers are then called directly rather than through the UI.
 */
using UnityEngine;
using Xunit;

/// <summary>Rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void ReplayingAnEarlierLevelKeepsTheFurthestOpenedLevel()
    {
        // Level_Opened is set to 2 before index 0 is played. Winning keeps it at 2, and coins rise
        // from the starting 500 to 630.
        var run = GameRun.Level(0, r => r.Save.Level_Opened = 2).TurnAway();
        run.Refs.CTR_Missions.UpdateMissionStatus(MissionType.FindFlag, 1);
        foreach (var name in new[] { "Camper", "Crazy", "Patrol" }) run.Enemy(name).GetDamage(1000);
        Assert.True(GameRun.Find("Win"));
        Assert.Equal(2, run.Save.Level_Opened);
        Assert.Equal(630, run.Save.PlayerCoins);
    }

    [Fact]
    public void OnlyTheLevelsOwnMissionsAdvanceAndExtraProgressIsDropped()
    {
        var run = GameRun.Level(0).TurnAway();
        var missions = run.Refs.CTR_Missions.LevelMissions;
        // Level 0 has no capture mission, so that update changes nothing. A flag update of 3 is
        // stored as 3, completes the mission and earns 50. A later update to the completed mission
        // adds no coins.
        run.Refs.CTR_Missions.UpdateMissionStatus(MissionType.PointCapture, 1);
        run.Refs.CTR_Missions.UpdateMissionStatus(MissionType.FindFlag, 3);
        Assert.Equal(0, missions[0].CurrentAmount);
        Assert.Equal(3, missions[1].CurrentAmount);
        Assert.True(missions[1].IsCompleted);
        Assert.Equal(50, run.Refs.CTR_Missions.EarnedCoins);
        run.Refs.CTR_Missions.UpdateMissionStatus(MissionType.FindFlag, 1);
        Assert.Equal(50, run.Refs.CTR_Missions.EarnedCoins);
    }

    [Fact]
    public void AmmoPickedUpIntoAnEmptyClipStartsTheReload()
    {
        // Ten bullets are already used from the clip and there is no reserve, so the label reads 0
        // / 0 and Reload does nothing. Stepping onto Ammo starts the reload by itself, and 1.6
        // seconds later the clip is full at 10.
        var run = GameRun.Level(0, r => { r.Save.Weapons[0].InitialUsedBulletsAtClip = 10; r.Save.Weapons[0].InitialBulletsAmount = 0; }).TurnAway();
        Assert.Equal("0 / 0", GameRun.TextOf("Bullets"));
        run.Do("click Button_Reload");
        Assert.False(run.Refs.CTR_Player.IsReloading);
        var ammo = run.Refs.CTR_Level.Levels[0].Find("Ammo").position;
        run.Scene.Player.transform.position = new Vector3(ammo.x, 0, ammo.z);
        run.Do("wait 0.1");
        Assert.True(run.Refs.CTR_Player.IsReloading);
        run.Do("wait 1.6");
        Assert.Equal("10 / 10", GameRun.TextOf("Bullets"));
    }

    [Fact]
    public void WithoutArmorShotsTakeTheirFullDamageFromHealth()
    {
        // On level index 1 a 10-point hit takes 5 from health and 10 from armor. With 5 armor
        // left, the next hit empties the armor and costs 5 health. With none left, all 10 come off
        // health, and the slider shows 80.
        var run = GameRun.Level(1);
        var player = run.Refs.CTR_Player;
        player.GetDamage(10, run.Scene.Player.transform);
        Assert.Equal(95, player.LifePoints);
        Assert.Equal(90, player.Player_Armor);
        player.Player_Armor = 5;
        player.GetDamage(10, run.Scene.Player.transform);
        Assert.Equal(0, player.Player_Armor);
        Assert.Equal(90, player.LifePoints);
        player.GetDamage(10, run.Scene.Player.transform);
        Assert.Equal(80, player.LifePoints);
        Assert.Equal(80f, GameRun.Find("HealthSlider").GetComponent<UnityEngine.UI.Slider>().value);
    }
}

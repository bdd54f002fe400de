/*
 * Plays the first three levels through GameRun and checks pickups, the four mission kinds, minimap
 * icons and the pause panel. The four kinds are kills, the flag, survival waves and point capture.
 * Each test enters a level with GameRun.Level and calls TurnAway before acting. Touch, wait and
 * lift commands walk the player with a held touch, while MovePlayerTo places the player on a named
 * item so its pickup fires on the next wait. Enemies are hit directly with GetDamage(1000), and
 * mission progress is read from CTR_Missions.LevelMissions.
 */
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using Xunit;

public class ObjectiveTests
{
    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive objects. The filter therefore keeps only clones
    /// named WaveEnemy(Clone) that are both flagged IsActive and active in the hierarchy, so killed
    /// ones drop out.
    /// </summary>
    static Enemy[] LiveWaveEnemies()
    {
        return Resources.FindObjectsOfTypeAll<Enemy>().Where(e => e.name == "WaveEnemy(Clone)" && e.IsActive && e.gameObject.activeInHierarchy).ToArray();
    }

    static void MovePlayerTo(GameRun run, string item)
    {
        // Finds the item by child name under the level object for the current level index. It
        // copies only x and z and keeps the player at height 0.
        var target = run.Refs.CTR_Level.Levels[run.Refs.CTR_Level.CurrentLevel.LevelIndex].Find(item).position;
        run.Scene.Player.transform.position = new Vector3(target.x, 0, target.z);
    }

    [Fact]
    public void PickupsAddCappedSuppliesAndLeaveTheMap()
    {
        var run = GameRun.Level(0).TurnAway();
        var player = run.Refs.CTR_Player;
        // Armor at 70 plus the pickup reaches the cap of 100. The touch at 140 270, held for a
        // second, walks onto the armor, which then vanishes and plays Pick_PowerUp. Its minimap
        // icon is removed, leaving three of the four icons.
        player.Player_Armor = 70;
        run.Do("touch 0 140 270", "wait 1", "lift 0", "wait 0.1");
        Assert.Equal(100, player.Player_Armor);
        Assert.False(GameRun.Find("Armor"));
        Assert.Contains(Resources.FindObjectsOfTypeAll<AudioSource>(), s => s.clip != null && s.clip.name == "Pick_PowerUp");
        Assert.Equal(3, run.Refs.MiniMapItemsContainer.childCount);

        // The Heal pickup raises health from 90 to the cap of 100, and after the Ammo pickup the
        // selected weapon holds 50 bullets.
        player.LifePoints = 90;
        MovePlayerTo(run, "Heal");
        run.Do("wait 0.1");
        Assert.Equal(100, player.LifePoints);
        MovePlayerTo(run, "Ammo");
        run.Do("wait 0.1");
        Assert.Equal(50, run.Refs.CTR_Game.SelectedWeapon.BulletsAmount);
        // The flag stays in the scene once reached, but its minimap icon goes too, leaving both
        // the list and the container empty.
        MovePlayerTo(run, "Flag");
        run.Do("wait 0.1");
        Assert.True(GameRun.Find("Flag"));
        Assert.Empty(run.Refs.CTR_MiniMap.MapItemsList);
        Assert.Equal(0, run.Refs.MiniMapItemsContainer.childCount);
    }

    [Fact]
    public void KillsAndTheFlagCompleteTheMissions()
    {
        var run = GameRun.Level(0).TurnAway();
        var missions = run.Refs.CTR_Missions.LevelMissions;
        // Two of the three kills count without completing the kill mission. The touch at 240 170
        // then walks to the flag, completing the second mission while play continues. The third
        // kill completes everything and shows Win.
        run.Enemy("Crazy").GetDamage(1000);
        run.Enemy("Patrol").GetDamage(1000);
        Assert.Equal(2, missions[0].CurrentAmount);
        Assert.False(missions[0].IsCompleted);
        run.Do("touch 0 240 170", "wait 0.8", "lift 0", "wait 0.1");
        Assert.True(missions[1].IsCompleted);
        Assert.True(run.Refs.Panel_InGame.activeSelf);
        run.Enemy("Camper").GetDamage(1000);
        Assert.True(run.Refs.Panel_LevelResult.gameObject.activeSelf);
        Assert.True(GameRun.Find("Win"));
    }

    [Fact]
    public void ProtectionWavesSpawnUntilTheLastWaveEnds()
    {
        // On level index 1 the touch walk starts wave 1 of 2, and only one wave enemy is live at a
        // time.
        var run = GameRun.Level(1).Do("touch 0 240 370", "wait 0.8", "lift 0").TurnAway().Do("wait 0.1");
        Assert.Equal("1 / 2", GameRun.TextOf("WaveText"));
        var first = LiveWaveEnemies().Single();
        // The first enemy spawns at x 0, compared to one decimal place.
        Assert.Equal(0f, first.transform.position.x, 1);
        // Each wave holds two enemies spawned one after the other. Killing the first brings the
        // second after a short wait, and killing that one leaves none alive.
        first.GetDamage(1000);
        run.Do("wait 0.1");
        LiveWaveEnemies().Single().GetDamage(1000);
        run.Do("wait 0.1");
        Assert.Empty(LiveWaveEnemies());
        // About three seconds later the second wave starts and the label turns to 2 / 2.
        run.Do("wait 3.1");
        Assert.Equal("2 / 2", GameRun.TextOf("WaveText"));
        LiveWaveEnemies().Single().GetDamage(1000);
        run.Do("wait 0.1");
        // Killing the first enemy of wave 2 does not complete the mission. Killing the last one
        // does, hiding WaveText and showing Win.
        Assert.False(run.Refs.CTR_Missions.LevelMissions[0].IsCompleted);
        LiveWaveEnemies().Single().GetDamage(1000);
        Assert.False(GameRun.Find("WaveText"));
        Assert.True(GameRun.Find("Win"));

        // A second run clears wave 1 and then sets the game timer to 0.05, so it runs out during
        // the break before wave 2. The result is Lose, and no wave enemy is spawned.
        var ended = GameRun.Level(1).Do("touch 0 240 370", "wait 0.8", "lift 0").TurnAway().Do("wait 0.1");
        LiveWaveEnemies().Single().GetDamage(1000);
        ended.Do("wait 0.1");
        LiveWaveEnemies().Single().GetDamage(1000);
        ended.Refs.CTR_UI.GameTime_Set(0.05f);
        ended.Do("wait 3.2");
        Assert.True(GameRun.Find("Lose"));
        Assert.Empty(LiveWaveEnemies());
    }

    [Fact]
    public void CaptureCountsDownWhileInsideTheArea()
    {
        // Level index 2 is started with cheats on. Two seconds after the walk the capture timer
        // runs, one wave of one enemy is live, and the shown time has dropped into 7 to 9.
        var run = GameRun.Level(2, cheats: true).Do("touch 0 240 370", "wait 0.8", "lift 0").TurnAway().Do("wait 2");
        Assert.True(run.Refs.Panel_PointCapture.IsTimerEnabled);
        Assert.Equal("1 / 1", GameRun.TextOf("WaveText"));
        Assert.Single(LiveWaveEnemies());
        var shown = int.Parse(GameRun.TextOf("CaptureTime"));
        Assert.InRange(shown, 7, 9);

        // Leaving the capture area stops the countdown, so the shown number is unchanged two
        // seconds later.
        run.Scene.Player.transform.position = Vector3.zero;
        run.Do("wait 2");
        Assert.False(run.Refs.Panel_PointCapture.IsTimerEnabled);
        Assert.Equal(shown.ToString(), GameRun.TextOf("CaptureTime"));

        // Back inside, the mission is not complete after 6 seconds but is won within 9. This
        // covers the 7 to 9 seconds that were left.
        MovePlayerTo(run, "CapturePoint");
        run.Do("wait 6");
        Assert.False(run.Refs.CTR_Missions.LevelMissions[0].IsCompleted);
        run.Do("wait 3");
        Assert.True(GameRun.Find("Win"));
    }

    [Fact]
    public void MinimapIconsFollowTheMinimapCamera()
    {
        // Icons are created in the order flag, armor, heal, bullet. Positions come from the
        // minimap camera's view: the flag sits 10 units below the centre and the armor 4.5 to the
        // left.
        var run = GameRun.Level(0).TurnAway().Do("wait 0.1");
        var icons = run.Refs.MiniMapItemsContainer.GetComponentsInChildren<UIMinimapData>();
        Assert.Equal(new[] { "Flag icon", "Armor icon", "Heal icon", "Bullet icon" }, icons.Select(i => i.GetComponent<UnityEngine.UI.Image>().sprite.name));
        var flag = (RectTransform)icons[0].transform;
        var armor = (RectTransform)icons[1].transform;
        Assert.Equal(0f, flag.anchoredPosition.x, 1);
        Assert.Equal(-10f, flag.anchoredPosition.y, 1);
        Assert.Equal(-4.5f, armor.anchoredPosition.x, 1);
        Assert.Equal(0f, armor.anchoredPosition.y, 1);
    }

    [Fact]
    public void PauseStopsTimeAndShowsMissionsAndMap()
    {
        // After one of three kills, the player is moved to x 30 and the game is paused. Pause sets
        // timeScale to 0 and lists both missions as InProgress with their counts. It also shows
        // the level name, 10 coins and a map camera at (20, 15, 0) with four icons.
        var run = GameRun.Level(0).TurnAway();
        run.Enemy("Crazy").GetDamage(1000);
        run.Scene.Player.transform.position = new Vector3(30, 0, 0);
        run.Do("click Button_Pause");
        Assert.Equal(0f, Time.timeScale);
        var screen = run.Screen();
        Assert.Contains("MissionLabel: \"Kill enemies: 1 / 3\"", screen);
        Assert.Contains("MissionLabel: \"Find the flag: 0 / 1\"", screen);
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("InProgress")));
        Assert.Equal("Outpost", GameRun.TextOf("LevelName"));
        Assert.Equal("10", GameRun.TextOf("PauseCoins"));
        Assert.True(new Vector3(20, 15, 0) == run.Refs.PausePanelCamera.transform.position);
        Assert.Equal(4, screen.Split('\n').Count(l => l.Contains("PauseMapIcon(Clone)")));
        // With time stopped, a second of waiting leaves the patrolling enemy exactly where it was.
        var patrol = run.Enemy("Patrol").transform.position;
        run.Do("wait 1");
        Assert.True(patrol == run.Enemy("Patrol").transform.position);

        // Resume restores timeScale 1 and removes the map camera and the icons.
        run.Do("click Button_Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(run.Refs.PausePanelCamera.gameObject.activeSelf);
        Assert.False(GameRun.Find("PauseMapIcon(Clone)"));

        // Restart and Base also restore timeScale 1. Restart resets mission progress and brings
        // the killed enemy back, while Base leaves the level for the weapon panel.
        run.Do("click Button_Pause", "click Button_Restart");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, run.Refs.CTR_Missions.LevelMissions[0].CurrentAmount);
        Assert.True(run.Enemy("Crazy").IsActive);

        run.Do("click Button_Pause", "click Button_Base");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(run.Refs.Panel_WeaponSelect.activeSelf);
        Assert.False(run.Refs.CTR_Level.Levels[0].gameObject.activeSelf);
    }
}

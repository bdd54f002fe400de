/*
 * Plays whole levels through GameRun, which starts the game, feeds clicks, touches and waits, and
 * exposes scene references, then checks player setup, touch movement and look, scoping, auto-aim
 * with bullet time, reloading, enemy senses and behaviour, armor, level results and the sound
 * pool. Each GameRun.Level call starts a fresh run, so one test can compare several setups, and
 * the optional callbacks change the save or the scene before play.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Reads UIController's private gameTime field by reflection; it counts the level's remaining
    /// seconds down, so a freshly started level must show just under 300.
    /// </summary>
    static float GameTime(GameRun run)
    {
        return (float)typeof(UIController).GetField("gameTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(run.Refs.CTR_UI);
    }

    [Fact]
    public void StartingALevelSetsUpPlayerEnemiesMissionsTriggersAndMap()
    {
        var run = GameRun.Level(0);
        var level = run.Refs.CTR_Level.Levels[0];
        Assert.True(level.gameObject.activeSelf);
        Assert.False(run.Refs.Panel_Menu.activeSelf);
        Assert.True(run.Refs.Panel_InGame.activeSelf);
        Assert.True(level.Find("SpawnPoint").position == run.Scene.Player.transform.position);
        Assert.Equal(100, run.Refs.CTR_Player.LifePoints);
        Assert.Equal(50, run.Refs.CTR_Player.Player_Armor);
        // The text is clip rounds over reserve rounds: 10 in the clip and 30 spare at the start.
        Assert.Equal("10 / 30", GameRun.TextOf("Bullets"));
        Assert.All(run.Refs.CTR_Level.CurrentEnemyLevelController.EnemyList, e => Assert.True(e.IsActive));
        Assert.Equal("EnemyHead", run.Enemy("Camper").transform.Find("Head").tag);
        Assert.Equal("EnemyBody", run.Enemy("Camper").tag);
        Assert.All(run.Refs.CTR_Missions.LevelMissions, m => Assert.False(m.IsCompleted));
        Assert.Equal(2, run.Refs.CTR_Triggers.LevelTriggers.Count(t => t.IsActive));
        Assert.Equal(4, run.Refs.MiniMapItemsContainer.childCount);
        Assert.InRange(GameTime(run), 299.9f, 300f);
    }

    [Fact]
    public void TouchesMoveAndTurnThePlayer()
    {
        var run = GameRun.Level(1);
        var player = run.Scene.Player.transform;
        // Touch coordinates are screen pixels; a touch at the lower left drives movement, and
        // holding it for 0.5 s must carry the player toward lower z at run speed.
        run.Do("touch 0 240 170", "wait 0.5");
        Assert.True(player.position.z < -0.5f);
        Assert.Equal(3f, run.Refs.Player_AnimationController.HandsAnimations["Walk"].speed, 1);
        Assert.Equal(MovementState.Run, run.Refs.CTR_Player.Movement_State);
        run.Do("lift 0", "wait 0.2");

        // A finger on the right side turns the view: dragging right from 1200 to 1400 must turn
        // the body by 1 to 90 degrees.
        run.Do("touch 1 1200 600", "touch 1 1300 600", "touch 1 1400 600");
        Assert.InRange(player.rotation.eulerAngles.y, 1f, 90f);
        // The two long vertical drags push the pitch to its limits, which read as 5 and 85 degrees
        // on the aim point's local x angle.
        for (int y = 700; y < 1700; y += 100) run.Do("touch 1 1400 " + y);
        Assert.Equal(5f, run.Refs.Player_Transform_EnemyAimPoint.localEulerAngles().x, 1);
        for (int y = 1600; y > -1400; y -= 100) run.Do("touch 1 1400 " + y);
        Assert.Equal(85f, run.Refs.Player_Transform_EnemyAimPoint.localEulerAngles().x, 1);
        run.Do("lift 1", "wait 0.2");

        run.Do("click Button_Crouch", "wait 0.5");
        Assert.Equal(MovementState.Crouch, run.Refs.CTR_Player.Movement_State);
        Assert.Equal(1.3f, run.Scene.Player.GetComponent<CharacterController>().height, 1);
        // Run is refused while crouched; pressing crouch again and then walk leaves the player
        // walking.
        run.Do("click Button_Run");
        Assert.Equal(MovementState.Crouch, run.Refs.CTR_Player.Movement_State);
        run.Do("click Button_Crouch", "click Button_Walk");
        Assert.Equal(MovementState.Walk, run.Refs.CTR_Player.Movement_State);
        run.Do("wait 0.5", "click Button_Jump", "wait 0.2");
        Assert.True(player.position.y > 0.5f);

        // In this second run finger 0 looks and finger 3 moves, so the controls follow where a
        // touch lands, not its finger id; dragging finger 3 left must turn the body into 270 to
        // 359 degrees.
        var fingers = GameRun.Level(1);
        var body = fingers.Scene.Player.transform;
        fingers.Do("touch 0 1400 600", "touch 3 240 170", "wait 0.5");
        Assert.True(body.position.z < -0.5f);
        fingers.Do("lift 0", "lift 3", "wait 0.2", "touch 0 240 370", "touch 3 1400 600", "touch 3 1300 600", "touch 3 1200 600");
        Assert.InRange(body.rotation.eulerAngles.y, 270f, 359f);
    }

    [Fact]
    public void AimButtonTogglesTheScope()
    {
        // Each press toggles sniper mode; the one-second waits let the zoom settle before the
        // field of view is compared to the nearest degree.
        var run = GameRun.Level(1).Do("click Button_Aim", "wait 1");
        Assert.True(run.Refs.CTR_Camera.isSniperMode);
        Assert.True(run.Refs.CrosshairImage_Sniper.enabled);
        Assert.False(run.Refs.CrosshairImage_Simple.enabled);
        Assert.True(run.Refs.Zoom_Multiplier.enabled);
        Assert.Equal(40f, run.Refs.Player_MainCamera.fieldOfView, 0);
        run.Do("click Button_Aim", "wait 1");
        Assert.False(run.Refs.Zoom_Multiplier.enabled);
        Assert.True(run.Refs.CrosshairImage_Simple.enabled);
        Assert.Equal(60f, run.Refs.Player_MainCamera.fieldOfView, 0);
    }

    [Fact]
    public void AutoAimFiresHitsAndKillsInBulletTime()
    {
        var run = GameRun.Level(0);
        var camper = run.Enemy("Camper");
        // With no input the aim bar fills while an enemy is in sight: partly full at 0.15 s, and
        // by 0.45 s one shot has taken 60 of the camper's 100 points.
        run.Do("wait 0.15");
        Assert.InRange(run.Refs.Aim_ProgressBar.fillAmount, 0.01f, 0.99f);
        run.Do("wait 0.3");
        Assert.Equal("9 / 30", GameRun.TextOf("Bullets"));
        Assert.Equal(40, camper.GetComponent<EnemyHealth>().LifePoints);
        Assert.Equal("60", GameRun.TextOf("DamageNumber(Clone)"));
        Assert.Equal(40f, run.Refs.EnemyHealth.value);
        Assert.Contains(Resources.FindObjectsOfTypeAll<AudioSource>(), s => s.isPlaying && s.clip.name == "Shoot_Mac10");

        // The next shot is the killing one and starts bullet time: timeScale drops to 0.1 and the
        // in-game panel stays hidden until about 2.5 s later, when time returns to 1.
        run.Do("wait 0.3");
        Assert.True(run.Refs.CTR_Camera.IsBulletTime);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(run.Refs.Projectile_Transform.gameObject.activeSelf);
        Assert.False(run.Refs.Panel_InGame.activeSelf);
        run.Do("wait 1.2");
        Assert.False(camper.IsActive);
        Assert.True(run.Refs.Effect_BloodSpray.activeSelf);
        Assert.Equal(1, run.Refs.CTR_Missions.LevelMissions[0].CurrentAmount);
        run.Do("wait 2.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(run.Refs.Panel_InGame.activeSelf);

        // Raising the camper by 0.6 before play moves where the first shot lands, and that shot
        // must then take only 20 to 30 points instead of 60.
        var body = GameRun.Level(0, r => r.Refs.CTR_Level.Levels[0].Find("Camper").position += new Vector3(0, 0.6f, 0));
        body.Do("wait 0.45");
        Assert.InRange(body.Enemy("Camper").GetComponent<EnemyHealth>().LifePoints, 70, 80);
    }

    [Fact]
    public void ReloadByButtonAndWhenTheClipIsEmpty()
    {
        // Three rounds already used leave 7 in the clip; the button reload ends between 0.7 and
        // 1.7 s, moving 3 rounds from the 30 in reserve to give 10 / 27, and the reload slider is
        // removed.
        var run = GameRun.Level(1, r => r.Save.Weapons[0].InitialUsedBulletsAtClip = 3).Do("click Button_Reload");
        Assert.True(run.Refs.CTR_Player.IsReloading);
        run.Do("wait 0.7");
        Assert.InRange(GameRun.Find("ReloadSlider").GetComponent<UnityEngine.UI.Slider>().value, 0.3f, 0.7f);
        Assert.Equal("7 / 30", GameRun.TextOf("Bullets"));
        run.Do("wait 1");
        Assert.Equal("10 / 27", GameRun.TextOf("Bullets"));
        Assert.False(run.Refs.CTR_Player.IsReloading);
        Assert.False(GameRun.Find("ReloadSlider"));

        // A one-round clip is emptied by the first auto-aim shot at 0.45 s and reloading starts by
        // itself; afterwards 29 remain in reserve, one round having gone into the clip.
        var single = GameRun.Level(0, r => r.Save.Weapons[0].InitialBulletsClipAmount = 1).Do("wait 0.45");
        Assert.True(single.Refs.CTR_Player.IsReloading);
        Assert.Equal("0 / 30", GameRun.TextOf("Bullets"));
        single.Do("wait 1.45");
        Assert.Equal(29, single.Refs.CTR_Game.SelectedWeapon.BulletsAmount);
    }

    [Fact]
    public void EnemiesSeeHearAlertPatrolChaseShootAndDie()
    {
        // Cheats keep the player alive through the long stretch of enemy fire this test sits
        // through.
        var run = GameRun.Level(0, cheats: true).TurnAway();
        Enemy camper = run.Enemy("Camper"), crazy = run.Enemy("Crazy"), guard = run.Enemy("Guard"), patrol = run.Enemy("Patrol");
        var guardStart = guard.transform.position;
        run.Do("wait 0.5");
        Assert.True(camper.IsPlayerSpotted);
        Assert.True(camper.transform.position.z < 29.5f);

        run.Do("wait 2.5");
        Assert.True((patrol.transform.position - new Vector3(-8, Scene.Floor, 15)).magnitude < 1f);
        Assert.True(guard.transform.position == guardStart);
        // The guard stays at its post until alerted; after the player walks for 1.2 s and 8 s
        // pass, the guard must have moved and its fire must have cost armor.
        run.Do("touch 0 400 270", "wait 1.2", "lift 0", "wait 8");
        Assert.True(guard.isAlerted);
        Assert.False(guard.transform.position == guardStart);
        Assert.True(run.Refs.CTR_Player.Player_Armor < 50);

        // Placing patrol and player beside the crazy enemy checks close-range spotting; moving the
        // player to the far corner then makes the crazy enemy lose sight and move at least 1 unit
        // toward lower z between the two samples.
        patrol.transform.position = crazy.transform.position + new Vector3(2, 0, 0);
        run.Scene.Player.transform.position = crazy.transform.position + new Vector3(0, 0, -3);
        run.Do("wait 0.5");
        Assert.True(crazy.IsPlayerSpotted);
        Assert.True(patrol.IsPlayerSpotted);
        run.Scene.Player.transform.position = new Vector3(28, Scene.Floor, -28);
        run.Do("wait 1");
        var away = crazy.transform.position;
        run.Do("wait 1");
        Assert.False(crazy.IsPlayerVisible);
        Assert.True((crazy.transform.position - away).z < -1);

        // Killing an enemy directly with 1000 damage adds its 10-coin reward to the missions'
        // earned coins.
        var coins = run.Refs.CTR_Missions.EarnedCoins;
        crazy.GetDamage(1000);
        Assert.False(crazy.IsActive);
        Assert.Equal(coins + 10, run.Refs.CTR_Missions.EarnedCoins);
    }

    [Fact]
    public void ShotsTakeArmorFirstAndKillUnlessCheatsAreOn()
    {
        // Over 3.5 s the enemies' hits must cost armor, and life loses at least 1 but at most half
        // the armor lost, so armor takes the larger share of each hit.
        var run = GameRun.Level(0).TurnAway().Do("wait 3.5");
        var player = run.Refs.CTR_Player;
        Assert.True(player.Player_Armor < 50);
        Assert.InRange(100 - player.LifePoints, 1, (50 - player.Player_Armor) / 2);
        Assert.Contains(Resources.FindObjectsOfTypeAll<AnimatedDamageDirection>(), d => d.GetComponentsInChildren<UnityEngine.UI.Image>()[0].color.a > 0.1f);

        player.LifePoints = 2;
        run.Do("wait 3");
        Assert.True(run.Refs.Panel_LevelResult.gameObject.activeSelf);
        Assert.True(GameRun.Find("Lose"));
        Assert.Contains("Level0: Fail", Analytics.Events);

        // With cheats, the same 2 points may fall to zero or below, yet the level carries on.
        var cheater = GameRun.Level(0, cheats: true).TurnAway();
        cheater.Refs.CTR_Player.LifePoints = 2;
        cheater.Do("wait 5");
        Assert.True(cheater.Refs.CTR_Player.LifePoints <= 0);
        Assert.True(cheater.Refs.Panel_InGame.activeSelf);

        var hit = GameRun.Level(0).TurnAway();
        var aim = hit.Refs.Player_Transform_EnemyAimPoint;
        var crazy = hit.Enemy("Crazy").transform;
        // A 1-point hit from the crazy enemy must show one damage marker at alpha 0.75, rotated so
        // that its up vector points at the attacker as projected onto the body's right and forward
        // axes.
        hit.Refs.CTR_Player.GetDamage(1, crazy);
        var marker = Resources.FindObjectsOfTypeAll<AnimatedDamageDirection>().Select(d => d.GetComponentsInChildren<UnityEngine.UI.Image>()[0]).Single(i => i.color.a == 0.75f);
        var toCrazy = crazy.position - aim.position;
        var body = hit.Scene.Player.transform;
        var onScreen = new Vector3(Vector3.Dot(toCrazy, body.right), Vector3.Dot(toCrazy, body.forward), 0).normalized;
        Assert.True((marker.rectTransform.localRotation * Vector3.up - onScreen).magnitude < 0.01f);
    }

    [Fact]
    public void LevelEndsWonLostOrOutOfTime()
    {
        var run = GameRun.Level(0).TurnAway();
        // Killing the three enemies and finding the flag wins level 0; 130 earned coins on top of
        // the starting 500 give 630, and level 1 opens.
        foreach (var name in new[] { "Camper", "Crazy", "Patrol" }) run.Enemy(name).GetDamage(1000);
        run.Refs.CTR_Missions.UpdateMissionStatus(MissionType.FindFlag, 1);
        Assert.True(GameRun.Find("Win"));
        Assert.Equal("130", GameRun.TextOf("EarnedCoins"));
        Assert.Equal(630, run.Save.PlayerCoins);
        Assert.Equal(1, run.Save.Level_Opened);
        Assert.Contains("Level0: Win", Analytics.Events);

        run.Do("click Button_NextLevel");
        Assert.Equal(1, run.Refs.CTR_Level.CurrentLevel.LevelIndex);
        Assert.True(run.Refs.CTR_Level.Levels[1].gameObject.activeSelf);
        Assert.False(run.Refs.CTR_Level.Levels[0].gameObject.activeSelf);

        // Setting half a second left means a 0.6 s wait runs out the clock and loses the level.
        run.Refs.CTR_UI.GameTime_Set(0.5f);
        run.Do("wait 0.6");
        Assert.True(GameRun.Find("Lose"));
        run.Do("click Button_Restart");
        Assert.True(run.Refs.CTR_Level.Levels[1].gameObject.activeSelf);
        Assert.True(run.Refs.Panel_InGame.activeSelf);

        run.Refs.CTR_UI.GameTime_Set(0.5f);
        // Two time-outs on level 1 log its fail event twice; Back then returns to weapon select
        // with the level hidden.
        run.Do("wait 0.6", "click Button_Back", "wait 0.5");
        Assert.Equal(2, Analytics.Events.Count(e => e == "Level1: Fail"));
        Assert.False(run.Refs.Panel_LevelResult.gameObject.activeSelf);
        Assert.True(run.Refs.Panel_WeaponSelect.activeSelf);
        Assert.False(run.Refs.CTR_Level.Levels[1].gameObject.activeSelf);

        run.Restart().Do("wait 0.1", "click Button_Close", "click Button_Play", "click Button_Go", "click LevelItem(Clone) 2");
        Assert.True(GameRun.Find("Button_Next"));

        // Winning level 2 sends Next level back to weapon select, as no further level follows.
        var last = GameRun.Level(2);
        last.Refs.CTR_Missions.UpdateMissionStatus(MissionType.PointCapture, 1);
        last.Do("click Button_NextLevel");
        Assert.True(last.Refs.Panel_WeaponSelect.activeSelf);
        Assert.False(last.Refs.CTR_Level.Levels[2].gameObject.activeSelf);
    }

    [Fact]
    public void SoundsTakeAFreeSourceOrAreSkipped()
    {
        var run = GameRun.Start().Do("wait 0.1");
        // Fifteen step sounds fill the pool, so the pickup sound that follows finds no free source
        // and is skipped; pitch and volume are checked on every source.
        for (int i = 0; i < 15; i++) run.Refs.CTR_Sound.PlaySound(Vector3.zero, SoundName.Steps, 0.3f);
        run.Refs.CTR_Sound.PlaySound(Vector3.zero, SoundName.Pick_PowerUp, 0.3f);
        var sources = Resources.FindObjectsOfTypeAll<AudioSource>();
        Assert.Equal(15, sources.Count(s => s.isPlaying && s.clip.name == "Steps"));
        Assert.All(sources, s => Assert.InRange(s.pitch, 0.8f, 1.2f));
        Assert.All(sources, s => Assert.Equal(0.3f, s.volume));
        run.Do("wait 1");
        // After 1 s only one pickup sound may be playing, the second one, since the first was
        // dropped.
        run.Refs.CTR_Sound.PlaySound(Vector3.one, SoundName.Pick_PowerUp, 0.5f);
        Assert.Single(sources, s => s.isPlaying && s.clip.name == "Pick_PowerUp");
    }
}

/// <summary>
/// Reads a transform's local rotation as Euler angles in degrees, used to check the aim point's
/// pitch.
/// </summary>
static class TransformExtensions
{
    public static Vector3 localEulerAngles(this Transform t) { return t.localRotation.eulerAngles; }
}

// The player of the scene: body with its controller, the aim point with the main and gun cameras,
// the hands with their clips and weapon models, effects, traces and the map cameras.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using UnityEngine;

public partial class Scene
{
    public GameObject Player { get; private set; }
    List<GameObject> weaponModels;

    void BuildPlayer()
    {
        Player = Obj("Player", Root.transform);
        Player.tag = "Player";
        Player.layer = LayerPlayer;
        var body = Player.AddComponent<CharacterController>();
        // Capsule 2.6 tall centred at 1.3, so it spans from the player's origin up to 2.6; the aim
        // point at 2.2 sits 0.4 below its top.
        body.height = 2.6f;
        body.radius = 0.4f;
        body.center = new Vector3(0, 1.3f, 0);

        // The sniper stands above the levels' floor: the aim point pitches down between 5 and 85 degrees.
        var aimPoint = Obj("AimPoint", Player.transform, new Vector3(0, 2.2f, 0)).transform;
        // A positive X angle pitches the view down, so the view starts 30 degrees below level,
        // inside the 5 to 85 range.
        aimPoint.localRotation = Quaternion.Euler(30, 0, 0);
        var mainCamera = Obj("MainCamera", aimPoint).AddComponent<Camera>();
        var gunCamera = Obj("GunCamera", mainCamera.transform).AddComponent<Camera>();
        // The main camera, gun camera and hands are nested under the aim point, so all three
        // follow its pitch.
        var hands = Obj("Hands", gunCamera.transform).AddComponent<Animation>();
        foreach (var clip in new[] { "Idle", "Walk", "Shoot", "ReloadStart", "ReloadEnd" })
            hands.AddClip(new AnimationClip(), clip);
        // One model per weapon of the save, in the same order, so a model's index in the array
        // given to WeaponController matches its weapon's index in Weapons.
        weaponModels = Refs.GameSave_ScriptableObject.Weapons.Select(w => Obj(w.WeaponName, hands.transform)).ToList();
        var flash = Obj("Flash", hands.transform, new Vector3(0.2f, -0.2f, 1f));
        flash.SetActive(false);
        // Flash and particles share one local offset (right of, below and ahead of the hands), so
        // both come from the same muzzle point.
        var bulletsParticle = Obj("BulletsParticle", hands.transform, new Vector3(0.2f, -0.2f, 1f)).AddComponent<ParticleSystem>();

        Refs.Player_MainCamera = mainCamera;
        Refs.Player_MainCamera_Transform = mainCamera.transform;
        Refs.Player_GunCamera = gunCamera;
        Refs.Player_Transform_EnemyAimPoint = aimPoint;
        Refs.Effect_Flash = flash;
        // With Player active, AddComponent sends Awake and OnEnable at once, before
        // HandsAnimations and the values set by name below are assigned; only Start, which runs on
        // a later frame, sees them.
        Refs.Player_AnimationController = Player.AddComponent<PlayerAnimationController>();
        Refs.Player_AnimationController.HandsAnimations = hands;
        Refs.CTR_Player = Player.AddComponent<PlayerController>();
        Refs.Player_WeaponController = Player.AddComponent<WeaponController>();
        // Members are named by string, so renaming charController, bulletsParticle or WeaponModels
        // in the controllers must be matched here.
        Set(Refs.CTR_Player, "charController", body);
        Set(Refs.CTR_Player, "bulletsParticle", bulletsParticle);
        Set(Refs.Player_WeaponController, "WeaponModels", weaponModels.ToArray());

        Refs.Aim_Point = Obj("AimTarget", Root.transform).transform;
        Refs.Effect_BloodSpray = Obj("BloodSpray", Root.transform);
        Refs.Effect_BloodSpray.SetActive(false);
        Refs.Projectile_Transform = Obj("Projectile", Root.transform).transform;
        Refs.Projectile_Transform.gameObject.SetActive(false);
        Refs.Projectile_LineRenderer = Obj("ProjectileTrace", Root.transform).AddComponent<LineRenderer>();
        Refs.Trace_BulletPlayer = Obj("PlayerTrace", Root.transform).AddComponent<LineRenderer>();
        var traces = Obj("EnemyTraces", Root.transform).transform;
        // Six line renderers for enemy shots, all named EnemyTrace; only their index in the list
        // tells them apart.
        Refs.Trace_BulletEnemy = Enumerable.Range(0, 6).Select(i => Obj("EnemyTrace", traces).AddComponent<LineRenderer>()).ToList();

        // The minimap camera follows the player from above; the pause map camera wakes with the pause panel.
        var miniMapCamera = Obj("MiniMapCamera", Player.transform, new Vector3(0, 30, 0)).AddComponent<Camera>();
        miniMapCamera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        miniMapCamera.orthographic = true;
        // Orthographic size is half the view height, so the minimap shows 50 units top to bottom;
        // as a child of Player it also turns with the player's yaw.
        miniMapCamera.orthographicSize = 25;
        Refs.CTR_MiniMap = miniMapCamera.gameObject.AddComponent<MiniMapController>();
        Set(Refs.CTR_MiniMap, "overdrawShader", new Shader { name = "Overdraw" });

        var pauseCamera = Obj("PausePanelCamera", Root.transform);
        // Deactivated before its behaviour is added, so PausePanelCamera gets no Awake or OnEnable
        // until activation; under Root it stays put, and size 20 shows 40 units.
        pauseCamera.SetActive(false);
        var pauseMapCamera = pauseCamera.AddComponent<Camera>();
        pauseMapCamera.orthographic = true;
        pauseMapCamera.orthographicSize = 20;
        pauseCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Refs.PausePanelCamera = pauseCamera.AddComponent<PausePanelCamera>();
        Set(Refs.PausePanelCamera, "overdrawShader", new Shader { name = "Overdraw" });
    }
}

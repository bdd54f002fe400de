/*
 * Holds scene references to the player, cameras, controllers, data assets, UI panels and reusable
 * effects. Other components reach one another only through the static Instance and never search
 * for each other. Instance is assigned in Awake, so any component that reads it in its own Awake
 * gets a value only if this Awake has already run. Every field is assigned in the inspector, and
 * an empty slot fails only when a consumer uses it.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class ReferenceController : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance whose Awake ran; a second copy in a scene replaces the first.
    /// </summary>
    public static ReferenceController Instance;

    [Header("Player")]
    public Camera Player_MainCamera;
    public Camera Player_GunCamera;
    public Transform Player_MainCamera_Transform;
    public PlayerAnimationController Player_AnimationController;
    public Transform Player_Transform_EnemyAimPoint;
    public LineRenderer Trace_BulletPlayer;
    public Transform Projectile_Transform;
    public LineRenderer Projectile_LineRenderer;
    public WeaponController Player_WeaponController;

    [Header("Game Data")]
    public GameSave GameSave_ScriptableObject;
    public LevelsData LevelsData_ScriptableObject;
    public ShopData ShopData_ScriptableObject;
    public LocalizationData LocalizationData_ScriptableObject;

    [Header("Game Controllers")]
    public GameController CTR_Game;
    public LevelController CTR_Level;
    public PlayerController CTR_Player;
    public CameraController CTR_Camera;
    public SoundController CTR_Sound;
    public UIController CTR_UI;
    public MissionsController CTR_Missions;
    public TriggersController CTR_Triggers;
    public MiniMapController CTR_MiniMap;
    public TagManager Tag_Manager;
    public GooglePlayServicesAndUnityAnalitycs GPGS_And_Analitycs;

    [Header("UI Elements")]
    public GameObject Panel_Loading;
    public GameObject Panel_Menu;
    public GameObject Panel_InGame;
    public GameObject Panel_MainMenu;
    public GameObject Panel_WeaponSelect;
    public GameObject Panel_MissionSelection;
    public GameObject Panel_Shop;
    public PausePanel Panel_Pause;
    public PopUp Panel_PopUp;
    public LevelResultPanel Panel_LevelResult;
    public PointCapturePanel Panel_PointCapture;
    public UIEnemyWaveCounter Panel_EnemyWaveCounter;
    public RectTransform MiniMapItemsContainer;

    [Space]
    public RectTransform Stick_Move;
    [Space]
    public Image CrosshairImage_Simple;
    public Image CrosshairImage_Sniper;
    public Image Aim_ProgressBar;
    public Image Zoom_Multiplier;
    [Space]
    public PausePanelCamera PausePanelCamera;
    public DamageAnimationController DamageAnimationController;
    public Slider EnemyHealth;

    [Header("Reusables & Effects & Decals")]
    public Transform Aim_Point;
    public GameObject Effect_BloodSpray;
    public GameObject Effect_Flash;
    public List<LineRenderer> Trace_BulletEnemy;


    void Awake()
    {
        // Consumers cache this value in their Awake, so it must be set before theirs run.
        Instance = this;
    }


}

/*
 * Runs the player character during a level. Update turns the on-screen move stick into
 * CharacterController motion with gravity, jumps and step sounds. FixedUpdate runs an auto-aim
 * lock that fires the weapon once the camera ray has stayed on an enemy long enough, then applies
 * recoil and fades the bullet trace. All shared objects come through ReferenceController.Instance,
 * cached in Awake. OnLevelStart must be called first: it resets stats, places the player at the
 * spawn point and sets IsActive. Until then, and after OnLevelEnd, both update loops return at
 * once.
 */
using Assets.Scripts;
using Assets.Scripts.Controllers;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] CharacterController charController;
    [SerializeField] PlayerHealth playerHealth;
    [SerializeField] ParticleSystem bulletsParticle;

    /// <summary>
    /// Changed only here (Player_MoveValues_Apply switches to Run) and by MovementState_Set; it
    /// selects the speed multiplier and capsule height blended in each frame.
    /// </summary>
    public MovementState Movement_State = MovementState.Walk;
    [Header("Main Parameters")]
    public bool IsActive = false;
    public bool IsReloading = false;
    public float Player_MoveSpeed = 6.0f;
    [SerializeField] float Player_Multiplier_Walk = 2.0f;
    [SerializeField] float Player_Multiplier_Run = 3.0f;
    [SerializeField] float Player_Multiplier_Crouch = 1.0f;
    /// <summary>
    /// Divisor for life loss while armor remains: with 2, a 30-point hit costs 15 life points.
    /// </summary>
    [SerializeField] int Player_ArmorMultiplyer = 2;
    public float Player_JumpForce = 8.0f;
    int Player_MaxHealth = 100;
    public int LifePoints = 100;
    int Player_MaxArmor = 100;
    public int Player_Armor = 100;
    /// <summary>
    /// x and y are the low and high damage of the current upgrade level, read by
    /// CalculateWeaponDamage.
    /// </summary>
    public Vector2 WeaponDamage;

    [Header("Weapon (Inherited)")]
    public float Enemy_LockTime = 2.0f;
    public float Enemy_LockSpeed = 1.0f;
    public float FireRateTime = 1.0f;
    public float BlowBackForce = 5f;

    private Vector3 traceStartPosition = Vector3.zero;
    private Vector3 traceEndPosition = Vector3.zero;
    private RaycastHit hit;
    private Vector3 MoveDirection = Vector3.zero;
    private const string axisName_Forward = "Vertical";
    private const string axisName_Side = "Horizontal";
    private const string buttonName_Jump = "Jump";
    private float axis_Forward = 0.0f;
    private float axis_Side = 0.0f;
    private float move_Multiplier = 1.0f;
    private float player_Walk_Height = 2.6f;
    private float player_Crouch_Height = 1.3f;
    private float gravityForce = 20f;
    /// <summary>
    /// Seconds since the last shot; while below FireRateTime, Shoot refuses to fire and the trace
    /// keeps fading.
    /// </summary>
    private float firerateTimer = 0f;
    /// <summary>
    /// Lock progress in seconds; Shoot is attempted each fixed step while it exceeds Enemy_LockTime
    /// and the lock holds.
    /// </summary>
    private float enemyAimLockTimer = 0.0f;
    private bool button_Jump = false;
    private bool isEnemy_AimLocked = false;
    private bool cheatsIsOn;
    private int raycastMask;
    /// <summary>
    /// Runs from 0 up to 0.1 after a shot while recoil is applied; any value of 0.1 or more means
    /// no recoil.
    /// </summary>
    private float blowbackTimer = 0.1f;
    /// <summary>
    /// Starting local rotation of the aim pivot, restored on each level start so recoil and aim
    /// drift don't carry over.
    /// </summary>
    private Quaternion originalAimPoint;
    private SoundName soundName;
    private Vector2 velocityVector;
    private float stepTimer;
    private ReferenceController referenceController;


    void Awake()
    {
        // Instance must already be set by ReferenceController's own Awake, or every later access
        // here fails.
        referenceController = ReferenceController.Instance;
        // Auto-aim and shot rays only ever hit colliders on these two layers.
        raycastMask = LayerMask.GetMask("Enemy", "Environment");
        originalAimPoint = referenceController.Player_Transform_EnemyAimPoint.localRotation;
        // Cheats are on only when the stored value is exactly 1; then reaching zero life no longer
        // ends the level.
        cheatsIsOn = PlayerPrefs.GetInt("Cheats", 0) == 1;
    }


    void Update()
    {
        if (!IsActive) return;
        Player_MoveValues_Apply();
    }


    void FixedUpdate()
    {
        if (!IsActive) return;
        // Aiming, shooting and recoil pause entirely during bullet time, while movement in Update
        // continues.
        if (referenceController.CTR_Camera.IsBulletTime) return;
        Enemy_AutoAim();
        Player_Reload_And_BlowBack_And_DrawTrace();
    }


    public void OnLevelStart()
    {
        // Stats are reset before the weapon is set up and before the player is activated, so no
        // frame runs with the previous level's values.
        Player_SetDefaults(referenceController.CTR_Level.CurrentLevel.InitialPlayerData);
        referenceController.Player_WeaponController.WeaponSetup(referenceController.CTR_Game.SelectedWeapon);
        referenceController.EnemyHealth.transform.parent.gameObject.SetActive(false);
        // Requires an object with the spawn tag in the loaded level, or this lookup fails.
        Transform MapSpawnPoint = GameObject.FindGameObjectWithTag(referenceController.Tag_Manager.tag_Spawnpoint).transform;
        transform.position = MapSpawnPoint.position;
        transform.rotation = MapSpawnPoint.rotation;
        referenceController.Player_Transform_EnemyAimPoint.localRotation = originalAimPoint;
        IsActive_Set(true);
    }

    public void OnLevelEnd()
    {
        IsActive_Set(false);
    }


    private void Player_SetDefaults(InitialPlayerData data)
    {
        ReferenceController.Instance.EnemyHealth.transform.parent.gameObject.SetActive(false);
        LifePoints = data.StartHealth;
        Player_Armor = data.StartArmor;
        playerHealth.ResetDirectionDamage();
        playerHealth.UpdateValues();
        // Detaching Aim_Point drops any lock left over from the previous level, so Enemy_AutoAim
        // starts acquiring afresh.
        referenceController.Aim_Point.SetParent(null);
    }


    public void Player_SetWeapon(WeaponData weaponData)
    {
        Enemy_LockTime = weaponData.EnemyLockTime;
        Enemy_LockSpeed = weaponData.EnemyLockSpeed;
        FireRateTime = weaponData.FireRate;
        BlowBackForce = weaponData.BlowBackForce;
        // The upgrade level is 1-based: level 1 reads element 0.
        WeaponDamage = weaponData.WeaponDamageData[weaponData.WeaponUpgradeLevel - 1];
    }


    public void Player_SpawnAtPosition(Vector3 MapPosition)
    {
        transform.position = MapPosition;
    }


    public void IsActive_Set(bool isActive)
    {
        IsActive = isActive;
        referenceController.Player_GunCamera.enabled = isActive;
    }

    public void SetTargetLostState()
    {
        // Resets lock progress and sets recoil as finished (0.1 stops the blowback branch).
        enemyAimLockTimer = 0f;
        blowbackTimer = 0.1f;
        referenceController.Player_GunCamera.enabled = false;
    }


    /// <summary>
    /// While any armor remains, the hit drains armor (floored at 0) and life loses damage divided
    /// by Player_ArmorMultiplyer in integer division. Example: armor 10, damage 30, divisor 2 →
    /// armor 0, life −15. The next hit then costs full damage.
    /// </summary>
    public void GetDamage(int damage, Transform enemyTransform)
    {
        if (Player_Armor > 0)
        {
            Player_Armor = Player_Armor > damage ? Player_Armor - damage : 0;
            LifePoints -= damage / Player_ArmorMultiplyer;
        }
        else
        {
            Player_Armor = 0;
            LifePoints -= damage;
        }
        playerHealth.TakeDamage(enemyTransform);
        if (LifePoints <= 0)
        {
            // With cheats on, life may go negative and the level continues.
            if (cheatsIsOn) return;
            referenceController.CTR_UI.Game_MenuToggle_LevelEnd(true, GameEndState.LevelFailDead);
        }
    }


    private void Read_Inputs()
    {
        axis_Forward = Input.GetAxis(axisName_Forward) * Player_MoveSpeed;
        axis_Side = Input.GetAxis(axisName_Side) * Player_MoveSpeed;
        button_Jump = Input.GetButtonDown(buttonName_Jump);
    }


    private void Player_MoveValues_Apply()
    {
        if (charController.isGrounded)
        {
            // The stick offset divided by the drag limit gives roughly −1 to 1 per axis, then is
            // scaled by the current multiplier. Example: offset 50 with a limit of 100 and
            // multiplier 2 gives 1.
            axis_Forward = move_Multiplier * referenceController.Stick_Move.anchoredPosition.y / referenceController.CTR_UI.MoveStick_DragLock;
            axis_Side = move_Multiplier * referenceController.Stick_Move.anchoredPosition.x / referenceController.CTR_UI.MoveStick_DragLock;
            velocityVector = new Vector2(axis_Forward, axis_Side);
            // Past 0.5 the state switches to Run; nothing in this method switches it back.
            if (velocityVector.magnitude > 0.5f)
            {
                Movement_State = MovementState.Run;
            }
            if (velocityVector.magnitude > 0.1f)
            {
                if (stepTimer > 0)
                {
                    // The countdown drains faster at higher speed. At magnitude 1, a step sound
                    // plays about every 1.5 seconds.
                    stepTimer -= Time.deltaTime * velocityVector.magnitude;
                }
                else
                {
                    stepTimer = 1.5f;
                    referenceController.CTR_Sound.PlaySound(referenceController.Effect_Flash.transform.position, SoundName.Steps, 0.05f);
                }
            }
            // Each Lerp with 0.5 halves the gap per frame. Example: a multiplier of 2 heading to 3
            // goes 2.5, 2.75, 2.875.
            switch (Movement_State)
            {
                case MovementState.Crouch:
                    move_Multiplier = Mathf.Lerp(move_Multiplier, Player_Multiplier_Crouch, 0.5f);
                    break;
                case MovementState.Walk:
                    move_Multiplier = Mathf.Lerp(move_Multiplier, Player_Multiplier_Walk, 0.5f);
                    charController.height = Mathf.Lerp(charController.height, player_Walk_Height, 0.5f);
                    break;
                case MovementState.Run:
                    move_Multiplier = Mathf.Lerp(move_Multiplier, Player_Multiplier_Run, 0.5f);
                    charController.height = Mathf.Lerp(charController.height, player_Walk_Height, 0.5f);
                    break;

            }
            // Recomputed only while grounded. In the air, the last horizontal velocity is kept and
            // gravity keeps adding up on y.
            MoveDirection = transform.forward * axis_Forward
                          + transform.up * (button_Jump ? Player_JumpForce : 0.0f)
                          + transform.right * axis_Side;
        }
        // Crouch height is blended even in the air, unlike walk height, which is set only inside
        // the grounded block.
        if (Movement_State == MovementState.Crouch)
        {
            charController.height = Mathf.Lerp(charController.height, player_Crouch_Height, 0.5f);
        }
        // A jump request is one-shot. If the player isn't grounded this frame, it is dropped.
        button_Jump = false;
        MoveDirection.y -= gravityForce * Time.deltaTime;
        charController.Move(MoveDirection * Time.deltaTime);
    }


    private void Player_Reload_And_BlowBack_And_DrawTrace()
    {
        // For 0.1 s after a shot, the aim pivot tilts by BlowBackForce per second and the body
        // yaws by a random jitter.
        if (blowbackTimer < 0.1f)
        {
            blowbackTimer += Time.deltaTime;
            referenceController.Player_Transform_EnemyAimPoint.Rotate(Vector3.left * BlowBackForce * Time.deltaTime);
            transform.Rotate(Vector3.up * Random.Range(-0.3f, 0.3f) * BlowBackForce * Time.deltaTime);
        }
        if (firerateTimer < FireRateTime)
        {
            firerateTimer += Time.deltaTime;
            // The ratio runs from 0 to 1 across the fire-rate window and drives the trace fade.
            Trace_Animate(firerateTimer / FireRateTime);
        }
    }


    private void Enemy_AutoAim()
    {
        // No lock is attempted without a selected weapon that still has bullets.
        if (!referenceController.Player_WeaponController.IsWeaponSelected) return;
        if (!referenceController.Player_WeaponController.IsEnoughBullets()) return;
        if (Physics.Raycast(new Ray(referenceController.Player_MainCamera_Transform.position, referenceController.Player_MainCamera_Transform.forward), out hit, 500, raycastMask))
        {
            Debug.DrawRay(referenceController.Player_MainCamera_Transform.position, referenceController.Player_MainCamera_Transform.forward * 500, Color.cyan);
            isEnemy_AimLocked = hit.collider.tag == referenceController.Tag_Manager.tag_EnemyHead || hit.collider.tag == referenceController.Tag_Manager.tag_EnemyBody;
            if (isEnemy_AimLocked)
            {
                // Aim_Point is attached and the timer seeded at half the lock time only when no
                // target is held. A held lock therefore keeps its progress instead of restarting.
                if (referenceController.Aim_Point.parent == null)
                {
                    hit.collider.transform.GetComponentInParent<EnemyHealth>().ShowEnemyHealth();
                    // The horizontal position comes from the collider's centre and the height from
                    // the hit point.
                    referenceController.Aim_Point.position = new Vector3(hit.collider.transform.position.x, hit.point.y, hit.collider.transform.position.z);
                    referenceController.Aim_Point.SetParent(hit.collider.transform, true);
                    enemyAimLockTimer = Enemy_LockTime / 2;
                }
            }
        }
        else
        {
            isEnemy_AimLocked = false;
        }
        // Once progress decays to zero, the lock and Aim_Point are released.
        if (enemyAimLockTimer <= 0.0f)
        {
            isEnemy_AimLocked = false;
            referenceController.Aim_Point.SetParent(null);
        }
        // Example: with Enemy_LockTime 2, a new lock starts at 1. After 1 s of fixed steps it
        // passes 2 and Shoot is tried. Off target, the progress counts back down instead.
        if (isEnemy_AimLocked)
        {
            enemyAimLockTimer += Time.fixedDeltaTime;
            if (enemyAimLockTimer > Enemy_LockTime)
            {
                Shoot();
            }
        }
        else if (enemyAimLockTimer > 0.0f)
        {
            enemyAimLockTimer -= Time.fixedDeltaTime;
        }
        // The aim pivot turns toward the attached point by at most Enemy_LockSpeed degrees per
        // second.
        if (referenceController.Aim_Point.parent) referenceController.Player_Transform_EnemyAimPoint.rotation = Quaternion.RotateTowards(referenceController.Player_Transform_EnemyAimPoint.rotation, Quaternion.LookRotation(referenceController.Aim_Point.position - referenceController.Player_Transform_EnemyAimPoint.position), Time.deltaTime * Enemy_LockSpeed);
        // The progress bar shows 0.5 at timer 1 of 2. It reads 0 once the timer passes the lock
        // time, including the 1.5× value set after a shot.
        referenceController.Aim_ProgressBar.fillAmount = (enemyAimLockTimer < Enemy_LockTime) ? enemyAimLockTimer / Enemy_LockTime : 0;
    }


    private void Shoot()
    {
        // The shot is refused during the fire-rate window, while reloading, or without bullets.
        if (firerateTimer < FireRateTime || IsReloading) return;
        if (!referenceController.Player_WeaponController.IsEnoughBullets()) return;
        referenceController.Player_AnimationController.EnableAnimation(PlayerAnimationType.Shoot);
        referenceController.Player_WeaponController.DecreaseBulletsAmount();

        // Unmatched weapon names keep whichever sound was chosen last.
        switch(referenceController.CTR_Game.SelectedWeapon.WeaponName)
        {
            case "Mac-10":
                soundName = SoundName.Shoot_Mac10;
                break;
            case "Ak-47":
                soundName = SoundName.Shoot_Ak47;
                break;
            case "Fal":
                soundName = SoundName.Shoot_Fal;
                break;
        }
        referenceController.CTR_Sound.PlaySound(referenceController.Effect_Flash.transform.position, soundName, 0.8f);
    

        bulletsParticle.Emit(1);
        firerateTimer = 0f;
        // 1.5 × lock time keeps progress above the threshold. While the lock holds, later shots
        // are then gated only by fire rate.
        enemyAimLockTimer = 1.5f * Enemy_LockTime;
        referenceController.Effect_BloodSpray.SetActive(false);
        // Turning the flash off and then on restarts it for this shot.
        referenceController.Effect_Flash.SetActive(false);
        referenceController.Effect_Flash.SetActive(true);

        blowbackTimer = 0f;

        if (Physics.Raycast(new Ray(referenceController.Player_MainCamera_Transform.position, referenceController.Player_MainCamera_Transform.forward), out hit, 500, raycastMask))
        {
            if (hit.collider.tag == referenceController.Tag_Manager.tag_EnemyHead)
            {
                // Close headshots always deal damage directly. Farther lethal headshots start
                // bullet time when its cooldown is exactly zero, and this method then applies no
                // damage. All other headshots deal damage directly.
                if (Vector3.Distance(hit.point, referenceController.Player_MainCamera_Transform.position) < referenceController.CTR_Camera.BulletTime_Distance)
                {
                    hit.collider.GetComponentInParent<Enemy>().GetDamage(CalculateWeaponDamage(true));
                    referenceController.Effect_BloodSpray.transform.position = hit.point;
                    referenceController.Effect_BloodSpray.SetActive(true);
                }
                else if (hit.collider.GetComponentInParent<EnemyHealth>().IsShotLethal(CalculateWeaponDamage(true)))
                {
                    // Skips the recoil so the aim stays on the head during the lethal shot.
                    blowbackTimer = 0.1f;
                    if (referenceController.CTR_Camera.BulletTimerCoolDown == 0f)
                    {
                        referenceController.CTR_Camera.BulletTime_Activate(hit.collider.transform, Vector3.ClampMagnitude((hit.collider.transform.position - referenceController.Effect_Flash.transform.position), 1f));
                    }
                    else
                    {
                        hit.collider.GetComponentInParent<Enemy>().GetDamage(CalculateWeaponDamage(true));
                        referenceController.Effect_BloodSpray.transform.position = hit.point;
                        referenceController.Effect_BloodSpray.SetActive(true);
                    }
                }
                else
                {
                    hit.collider.GetComponentInParent<Enemy>().GetDamage(CalculateWeaponDamage(true));
                    referenceController.Effect_BloodSpray.transform.position = hit.point;
                    referenceController.Effect_BloodSpray.SetActive(true);
                }
            }
            else if (hit.collider)
            {
                if (hit.collider.tag == referenceController.Tag_Manager.tag_EnemyBody)
                {
                    hit.collider.GetComponentInParent<Enemy>().GetDamage(CalculateWeaponDamage(false));
                    referenceController.Effect_BloodSpray.transform.position = hit.point;
                    referenceController.Effect_BloodSpray.SetActive(true);
                }
            }
            // The trace is refreshed only when the ray hits. It runs from the particle emitter to
            // the hit point and is faded by Trace_Animate.
            traceStartPosition = bulletsParticle.transform.position;
            traceEndPosition = hit.point;
            referenceController.Trace_BulletPlayer.SetPosition(1, traceEndPosition);
        }
    }


    public int CalculateWeaponDamage(bool isHeadshot)
    {
        if (isHeadshot)
        {
            // The cast applies to y before doubling: y = 25.7 gives 50.
            return (int)WeaponDamage.y * 2;
        }
        else
        {
            // The float range is inclusive at both ends. Truncation therefore gives x up to y, and
            // y + 1 only when the roll lands exactly on the top. Example: x 10 and y 20 give
            // 10–20.
            return (int)Random.Range(WeaponDamage.x, WeaponDamage.y + 1);
        }
    }


    /// <summary>
    /// True from each shot until FireRateTime has passed.
    /// </summary>
    public bool IsShooting()
    {
        return firerateTimer < FireRateTime;
    }


    public void Jump_Set()
    {
        button_Jump = true;
    }


    public void MovementState_Set(MovementState state)
    {
        Movement_State = state;
    }


    public void PickUpSupply(UIMiniMapType supplyType, int supplyAmount)
    {
        referenceController.CTR_Sound.PlaySound(transform.position, SoundName.Pick_PowerUp, 0.5f);
        switch (supplyType)
        {
            case UIMiniMapType.Armor:
                // Armor and life are capped at 100. Example: 90 armor plus a 25 pickup gives 100.
                if (Player_Armor + supplyAmount > Player_MaxArmor)
                {
                    Player_Armor = Player_MaxArmor;
                }
                else
                {
                    Player_Armor += supplyAmount;
                }
                playerHealth.ArmorUp();
                break;
            case UIMiniMapType.Bullet:
                referenceController.Player_WeaponController.PickUpAmmo(supplyAmount);
                break;
            case UIMiniMapType.Heal:
                if (LifePoints + supplyAmount > Player_MaxHealth)
                {
                    LifePoints = Player_MaxHealth;
                }
                else
                {
                    LifePoints += supplyAmount;
                }
                playerHealth.HealUp();
                break;
            default:
                // An unknown type throws, after the pickup sound has already played.
                throw new System.Exception("not declared supplyType was send !");
        }
    }


    private void Trace_Animate(float percent)
    {
        // The start point moves from its current spot toward the end, so the trace shortens faster
        // than the ratio alone suggests.
        traceStartPosition = Vector3.Lerp(traceStartPosition, traceEndPosition, percent);
        referenceController.Trace_BulletPlayer.SetPosition(0, traceStartPosition);
        referenceController.Trace_BulletPlayer.startColor = Color.Lerp(Color.white, Color.clear, percent);
        referenceController.Trace_BulletPlayer.endColor = Color.Lerp(Color.white, Color.clear, percent);
    }


}

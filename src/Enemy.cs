/*
 * Runs one enemy's AI every frame while IsActive is true. Each frame it checks hearing range, then
 * raycasts toward the player's aim point to decide visibility, then moves through the
 * NavMeshAgent, then picks an animation. The public flags IsPlayerVisible, IsPlayerSpotted,
 * IsPlayerAimed and IsShooting carry state between these steps, and a navAgent.speed of zero
 * stands for "standing still" throughout. InitEnemy must run before activation, because almost
 * every step reads initialEnemyData. GetDamage either provokes the enemy and its neighbours or
 * deactivates it and reports the kill.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] Transform LookPoint;
    [SerializeField] Transform WayPointRoot;
    [SerializeField] ParticleSystem MuzzleFlash_PS;
    [SerializeField] EnemyAnimationController EnemyAnimationController;
    [SerializeField] EnemyShootLogic EnemyShootLogic;
    [SerializeField] EnemyAssistance EnemyAssistance;
    [SerializeField] EnemyHealth EnemyHealth;
    [SerializeField] SoundName SoundName;

    Transform playerTransform;

    [Header("States")]
    public bool IsActive;
    public bool IsPlayerVisible;
    public bool IsPlayerAimed;
    public bool IsPlayerSpotted;
    public bool IsShooting;
    public bool isAlerted;
    public EnemyPatrolType MoveType;

    float reloadTimer;
    float idleTimer;
    float moveTimer;
    float strafeTimer;
    int wayPointIndex;
    float stepTimer;
    RaycastHit hit;
    Color debugLineColor;
    Vector3 lookAtPlayer_Direction;
    float lookAtPlayer_Angle;

    float distanceMultiplier = 1f;
    float distanceToSearch;
    float lastRaycastTime;
    int raycastMask;

    /// <summary>
    /// Added to the enemy's height in CheckPlayer_See, so the range multiplier is exactly 1 at y =
    /// -16.9 and grows by 0.25 for each unit above that.
    /// </summary>
    const float levelFloorHeight = 16.9f;

    ReferenceController referenceController;
    InitialEnemyData initialEnemyData;

    Quaternion originalRotationValue;
    Vector3 originalPositionValue;

    //External components
    NavMeshAgent navAgent;
    /// <summary>
    /// GetComponentsInChildren also returns the root's own Transform, so the root position is one
    /// of the patrol targets.
    /// </summary>
    Transform[] waypointsTransforms;

    private void Awake()
    {
        originalPositionValue = transform.position;
        originalRotationValue = transform.rotation;

        referenceController = ReferenceController.Instance;
        // Line-of-sight rays only collide with these two layers, so other enemies never block the
        // view of the player.
        raycastMask = LayerMask.GetMask(new string[] { "Player", "Environment" });
        playerTransform = referenceController.Player_Transform_EnemyAimPoint;
        navAgent = GetComponent<NavMeshAgent>();

        if (WayPointRoot)
        {      
           waypointsTransforms = WayPointRoot.GetComponentsInChildren<Transform>();
        }
    }

    private void Update()
    {
        if (!IsActive)
        {
            return;
        }

        // Hearing runs first, so an IsPlayerSpotted it sets is already seen by the sight check in
        // the same frame.
        CheckPlayer_Hear();
        CheckPlayer_See();
        Movement();
        Animation();
    }

    /// <summary>
    /// This function is called from EnemyLevelController
    /// </summary>
    /// <param name="isActive"></param>
    public void IsActive_Set(bool isActive)
    {
        IsActive = isActive;
        Collider[] colliders = GetComponentsInChildren<Collider>();

        foreach (Collider coll in colliders)
        {
            // Colliders carry the enemy-body tag only while active, so hits on a dead or inactive
            // enemy are not treated as enemy hits.
            coll.tag = IsActive ? referenceController.Tag_Manager.tag_EnemyBody : "Untagged";
        }

        if (isActive)
        {
            // This must come after the loop, because it overrides the body tag just given to the
            // head collider.
            LookPoint.GetComponent<Collider>().tag = referenceController.Tag_Manager.tag_EnemyHead;
        }
        else
        {
            navAgent.enabled = false;
            // Deactivation, including death, alerts every eligible enemy within hearing distance.
            EnemyAssistance.AlertNearEnemies(this, initialEnemyData.DistanceHear);
        }     
    }

    public void GetDamage(int damage)
    {
        EnemyHealth.TakeDamage(damage);
        EnemyHealth.ShowEnemyHealth();
        referenceController.DamageAnimationController.ShowDamage(damage);

        if (EnemyHealth.LifePoints > 0) //Hit
        {
            if (IsPlayerSpotted)
            {
                // The player has been spotted and the enemy is standing with no line of sight. It
                // sidesteps one unit along the player's right or left, chosen 50/50, without
                // turning the agent. strafeTimer gives Movement one second to turn it toward the
                // player, and the return skips the hit animation.
                if (navAgent.speed == 0 && !IsPlayerVisible)
                {
                    CreatePath(transform.position + (UnityEngine.Random.value > 0.5f ? playerTransform.right : -playerTransform.right), false);
                    strafeTimer = 1f;
                    return;
                }
            }
            else
            {
                // An unaware enemy becomes spotted when hit, stops, and alerts its neighbours.
                StopNavigation(true);
                EnemyAssistance.AlertNearEnemies(this, initialEnemyData.DistanceHear);
            }

            // The hit reaction only plays while standing, so it never cuts into a walk or run.
            if (navAgent.speed == 0)
            {
                EnemyAnimationController.EnableAnimation(AnimationType.DamageHit);
            }
        }
        else //Kill enemy
        {
            // Deactivating first untags the colliders, disables the agent and alerts neighbours
            // before the kill is reported.
            IsActive_Set(false);
            // The reward comes from the current level's enemy data, even for wave enemies that
            // were initialised with WaveEnemyData.
            referenceController.CTR_Missions.EarnedCoins += referenceController.CTR_Level.CurrentLevel.EnemyInitialEnemyData.CoinsCost;
            referenceController.CTR_Missions.UpdateMissionStatus(MissionType.KillEnemy, 1);
            referenceController.CTR_Level.CurrentEnemyLevelController.Enemies_CheckWaveEnd(this); //Check if last enemy killed
            EnemyAnimationController.EnableAnimation(AnimationType.Dead); //Dead animations

            referenceController.CTR_Sound.PlaySound(transform.position, UnityEngine.Random.value < 0.5f ? SoundName.Enemy_GetDamage_1 : SoundName.Enemy_GetDamage_2, 1f);
        }
    }

    /// <summary>
    /// This function is called from EnemyLevelController
    /// </summary>
    /// <param name="initialEnemyData"></param>
    public void InitEnemy(InitialEnemyData initialEnemyData)
    {
        this.initialEnemyData = initialEnemyData;
        // Starting with a full reload delay means a fresh enemy cannot fire on its first aim.
        reloadTimer = initialEnemyData.ReloadTime;
        navAgent.enabled = true;
        IsPlayerVisible = false;
        IsPlayerSpotted = false;
        IsPlayerAimed = false;
        isAlerted = false;
        IsShooting = false;

        StopNavigation();
        // This restores the pose from Awake, which is the spawn point for an enemy created with
        // Instantiate.
        transform.position = originalPositionValue;
        transform.rotation = originalRotationValue;

        EnemyAnimationController.ResetAnimator();
        EnemyShootLogic.Init(initialEnemyData);
        EnemyHealth.Init(initialEnemyData.LifePoints, initialEnemyData.TimeForHealthSlider);
    }

    void CheckPlayer_See()
    {
        // For example, y = -14.9 gives 1 + 0.25 * 2 = 1.5, so a DistanceSee of 20 becomes 30.
        distanceMultiplier = 1 + (0.25f * (transform.position.y + levelFloorHeight));
        distanceToSearch = (IsPlayerSpotted ? initialEnemyData.DistanceShoot : initialEnemyData.DistanceSee) * distanceMultiplier;
        // ClampMagnitude keeps a unit-length direction when the player is over one unit away. The
        // vector is also used for aiming angles and shooting.
        lookAtPlayer_Direction = Vector3.ClampMagnitude(playerTransform.position - LookPoint.position, 1);

        //Force rayct only in delay time
        if (Time.time > lastRaycastTime + initialEnemyData.RaycastDelay)
        {
            // The raycast runs at most once per RaycastDelay seconds. In between, IsPlayerVisible
            // keeps its last value.
            lastRaycastTime = Time.time;

            if (Physics.Raycast(new Ray(LookPoint.position, lookAtPlayer_Direction), out hit, distanceToSearch, raycastMask))
            {
                // Only the first collider hit on the masked layers counts, so a wall in front of
                // the player gives false.
                IsPlayerVisible = hit.collider.tag == referenceController.Tag_Manager.tag_Player;
            }
            else
            {
                IsPlayerVisible = false;
            }
        }
        
        // The direction is not flattened, so this angle includes height difference as well as
        // turning.
        lookAtPlayer_Angle = Vector3.Angle(transform.forward, lookAtPlayer_Direction);

        if (reloadTimer > 0)
        {
            reloadTimer -= Time.deltaTime;
        }

        if (IsPlayerSpotted)
        {
            debugLineColor = Color.cyan;

            // This alert is sent once per spotting, because isAlerted is cleared only by
            // InitEnemy.
            if (!isAlerted)
            {
                isAlerted = true;
                EnemyAssistance.AlertNearEnemies(this, initialEnemyData.DistanceHear);
            }

            // Aiming and shooting only happen while the agent is stopped.
            if (IsPlayerVisible && navAgent.speed == 0)
            {
                AimAtPlayer();
                debugLineColor = Color.red;

                if (IsShooting)
                {
                    ShootPlayer();
                }
            }
            else
            {
                debugLineColor = Color.green;
                IsPlayerAimed = false;
                IsShooting = false;
            }
        }
        else if (IsPlayerVisible && !IsPlayerSpotted)
        {
            // A first sighting counts only inside the AimVerticalAngle cone of the enemy's facing.
            // With 30, a player 45 degrees off stays unspotted. Clearing visibility means the next
            // raycast must confirm before aiming starts.
            IsPlayerSpotted = lookAtPlayer_Angle < initialEnemyData.AimVerticalAngle;
            IsPlayerVisible = false;
        }
        else
        {
            debugLineColor = Color.white;
        }

        // The ray is red while aiming, green when spotted but unable to aim, and white when
        // unaware.
        Debug.DrawRay(LookPoint.position, lookAtPlayer_Direction * distanceToSearch, debugLineColor);
    }

    void CheckPlayer_Hear()
    {
        if (IsPlayerSpotted)
        {
            return;
        }

        // The distance is a straight line, so walls do not block hearing. Being in range marks the
        // player as spotted.
        if (Vector3.Distance(transform.position, playerTransform.position) < initialEnemyData.DistanceHear)
        {
            StopNavigation(true);
        }
    }

    void Movement()
    {
        // Wave enemies chase the player until they see him. The return skips the arrival check
        // below, so they only stop when the player is visible.
        if (MoveType == EnemyPatrolType.Wave)
        {
            if (IsPlayerVisible)
            {
                StopNavigation();
            }
            else if (navAgent.speed == 0)
            {
                CreatePath(playerTransform.position);
            }

            return;
        }

        if (IsPlayerSpotted)
        {
            if (IsShooting)
            {
                return;
            }

            float distanceToPlayer = Vector3.Distance(transform.position, playerTransform.position);

            // distanceToSearch was set this frame by CheckPlayer_See, which runs before Movement
            // in Update.
            if (distanceToPlayer > distanceToSearch) //To close from the Player
            {
                if (navAgent.speed == 0)
                {
                    CreatePath(playerTransform.position);
                }
                else if (moveTimer < 1f)
                {
                    moveTimer += Time.deltaTime;
                    // Speed follows moveTimer from 0 to 1 second. At 0.5 s it is half of RunSpeed.
                    navAgent.speed = Mathf.Lerp(0f, initialEnemyData.RunSpeed, moveTimer);
                }
            }
            else //In distance
            {
                if (IsPlayerVisible)
                {
                    if (moveTimer > 0f)
                    {
                        moveTimer -= Time.deltaTime;
                        // Easing back down reaches speed 0 when moveTimer reaches 0. That lets
                        // CheckPlayer_See start aiming.
                        navAgent.speed = Mathf.Lerp(0f, initialEnemyData.RunSpeed, moveTimer);
                    }
                }
                else //Strafe
                {
                    if (strafeTimer > 0f)
                    {
                        strafeTimer -= Time.deltaTime;
                        // After a GetDamage sidestep the agent has angularSpeed 0, so the body is
                        // turned here by hand.
                        LookAtPlayer();
                    }
                    else if (strafeTimer < 0f)
                    {
                        strafeTimer = 0f;
                    }
                }
            }
        }
        else //Normal patrol
        {
            if (!WayPointRoot && MoveType != EnemyPatrolType.Wave)
            {
                return;
            }

            // Trigger enemies stay put until isAlerted is set by a trigger or by being alerted.
            if (MoveType == EnemyPatrolType.Trigger && !isAlerted)
            {
                return;
            }

            if (navAgent.speed == 0)
            {
                idleTimer += Time.deltaTime;

                // After more than one second standing still, the next patrol point is chosen.
                if (idleTimer > 1)
                {
                    idleTimer = 0;

                    switch (MoveType)
                    {
                        case EnemyPatrolType.Crazy:
                        case EnemyPatrolType.Trigger:
                            // The integer Random.Range excludes its upper bound, so any index of
                            // the array can be picked.
                            CreatePath(waypointsTransforms[Random.Range(0, waypointsTransforms.Length)].position);
                            break;

                        case EnemyPatrolType.Camper:
                            // The index is advanced before use and wraps at the end. With 3 points
                            // the order is 1, 2, 0, 1 and so on, starting from 0.
                            wayPointIndex++;

                            if (wayPointIndex == waypointsTransforms.Length)
                            {
                                wayPointIndex = 0;
                            }

                            CreatePath(waypointsTransforms[wayPointIndex].position);
                            break;

                        case EnemyPatrolType.Wave:
                            CreatePath(playerTransform.position);
                            break;
                    }
                }
            }
        }

        // On arrival within 0.1 units the enemy stops without becoming spotted, which restarts the
        // idle wait.
        if (navAgent.hasPath && navAgent.remainingDistance < 0.1f)
        {
            StopNavigation(false);
        }
    }

    /// <summary>
    /// Stop enemy patrol and optionally force to follow player
    /// </summary>
    public void StopNavigation(bool isPlayerSpotted = false)
    {
        // This can only set spotted to true and never clears it.
        if (isPlayerSpotted)
        {
            IsPlayerSpotted = true;
        }

        navAgent.speed = 0;
        idleTimer = 0;
        // Resetting both timers restarts the one-second idle wait and the speed ramp.
        moveTimer = 0;
        navAgent.ResetPath();
    }

    void Animation()
    {
        // While shooting, the Aim and Shoot animations set elsewhere are left alone.
        if (IsShooting)
        {
            return;
        }

        //Movement
        if (navAgent.speed > initialEnemyData.WalkSpeed)
        {
            EnemyAnimationController.EnableAnimation(AnimationType.Run);
        }
        else if (navAgent.speed > 0)
        {
            EnemyAnimationController.EnableAnimation(AnimationType.Walk);
        }
        else
        {
            EnemyAnimationController.EnableAnimation(AnimationType.Idle);
        }

        if (stepTimer > 0)
        {
            // The step timer drains in proportion to speed. At speed 3 a step sounds every 0.5 s,
            // and at speed 0 it pauses.
            stepTimer -= Time.deltaTime * navAgent.speed;
        }
        else
        {
            stepTimer = 1.5f;
            ReferenceController.Instance.CTR_Sound.PlaySound(transform.position, SoundName.Enemy_Steps, 0.3f);
        }
    }

    void AimAtPlayer()
    {
        LookAtPlayer();
        // The same AimVerticalAngle cone used for spotting decides when the enemy counts as on
        // target.
        IsPlayerAimed = lookAtPlayer_Angle < initialEnemyData.AimVerticalAngle;

        if (IsPlayerAimed && !IsShooting)
        {
            IsShooting = true;
            StopNavigation();
            EnemyAnimationController.EnableAnimation(AnimationType.Aim); //Idle aiming animation with shooting delay
            // The first shot comes 0.5 s after aiming starts, instead of after a full ReloadTime.
            reloadTimer = 0.5f; //Static delay for start shooting
        }
    }

    void LookAtPlayer()
    {
        // Only yaw changes, because the direction's y is dropped. The turn is capped at AimSpeed
        // degrees per second.
        transform.rotation = Quaternion.RotateTowards(transform.rotation,
                                                      Quaternion.LookRotation(new Vector3(lookAtPlayer_Direction.x, 0f,
                                                                                          lookAtPlayer_Direction.z)),
                                                      Time.deltaTime * initialEnemyData.AimSpeed);
    }

    void ShootPlayer()
    {
        // A shot needs both the aim cone and an elapsed reload timer.
        if (!IsPlayerAimed || reloadTimer > 0)
        {
            return;
        }

        // SoundName here is this enemy's serialized shot sound, not the enum type.
        referenceController.CTR_Sound.PlaySound(transform.position, SoundName, 1f);
        reloadTimer = initialEnemyData.ReloadTime;
        MuzzleFlash_PS.Emit(2);
        EnemyAnimationController.EnableAnimation(AnimationType.Shoot);
        EnemyShootLogic.ShootAtPlayer(lookAtPlayer_Direction);
    }

    void CreatePath(Vector3 navigationPoint, bool rotate = true)
    {
        // The path is checked before anything is committed.
        navAgent.ResetPath();
        NavMeshPath path = new NavMeshPath();
        navAgent.CalculatePath(navigationPoint, path);

        // Only a complete path is followed. Otherwise speed stays 0, so callers that test for
        // speed 0 retry on a later frame.
        if (path.status == NavMeshPathStatus.PathComplete)
        {
            moveTimer = 0;
            // Passing false keeps the body's facing during a sidestep.
            navAgent.angularSpeed = rotate ? 360 : 0;
            navAgent.SetDestination(navigationPoint);

            if (MoveType == EnemyPatrolType.Wave)
            {
                navAgent.speed = initialEnemyData.RunSpeed;
            }
            else
            {
                navAgent.speed = IsPlayerSpotted ? initialEnemyData.RunSpeed : initialEnemyData.WalkSpeed;
            }
        }
        else
        {
            navAgent.speed = 0;
        }
    }
}

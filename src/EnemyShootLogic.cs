using UnityEngine;

public class EnemyShootLogic : MonoBehaviour
{
    [SerializeField] Transform gunEnd;         // Holds a reference to the gun end

    InitialEnemyData enemyShotData;             // Enemy shot settings
    Ray shootRay;                               // A ray from the gun end forwards    
    RaycastHit shootHit;                        // A raycast hit to get information about what was hit    
    float shootTimer;                           // A timer to determine when to fire the projectile.
    int raycastMask;

    ReferenceController referenceController;
    LineRenderer enemyShotLineRender;
    bool isBulletTracing = false;

    Vector3 traceStartPosition = Vector3.zero;
    Vector3 traceEndPosition = Vector3.zero;
    float gunRange = 500f;

    private void Awake()
    {
        raycastMask = LayerMask.GetMask(new string[] { "Player", "Environment" });
        referenceController = ReferenceController.Instance;
        GameUtility.CheckComponentIsNull(gunEnd);
    }

    /// <summary>
    /// This function is called by ShootAtPlayer()
    /// </summary>
    int CalculateShotDamage()
    {
        // Int overload: MaxDamagePerShot itself is never rolled.
        return Random.Range(enemyShotData.MinDamagePerShot, enemyShotData.MaxDamagePerShot);
    }

    void Update()
    {
        if (isBulletTracing)
        {
            DrawEnemyBulletTrace();
        }
    }

    /// <summary>
    /// This function is called in ShootAtPlayer()
    /// </summary>
    void GetEnemyLineRenderer()
    {
        // Line renderers come from a shared pool; with none free the shot is skipped, damage
        // included.
        if (referenceController.Trace_BulletEnemy.Count <= 0)
        {
            return;
        }

        enemyShotLineRender = referenceController.Trace_BulletEnemy[0];
        referenceController.Trace_BulletEnemy.RemoveAt(0);
    }

    /// <summary>
    /// This function is called by Update if has active a trace
    /// </summary>
    void DrawEnemyBulletTrace()
    {
        // The trace moves its start toward the hit point and fades; at the end the renderer goes
        // back to the pool.
        if (shootTimer > enemyShotData.EnemyBulletTraceTime)
        {
            return;
        }

        shootTimer += Time.deltaTime;
        float normalizedPhase = shootTimer / enemyShotData.EnemyBulletTraceTime;
        traceStartPosition = Vector3.Lerp(traceStartPosition, traceEndPosition, normalizedPhase);
        enemyShotLineRender.SetPosition(0, traceStartPosition);
        enemyShotLineRender.startColor = Color.Lerp(Color.white, Color.clear, normalizedPhase);
        enemyShotLineRender.endColor = Color.Lerp(Color.white, Color.clear, normalizedPhase);

        if (normalizedPhase > 1f)
        {
            referenceController.Trace_BulletEnemy.Add(enemyShotLineRender);
            enemyShotLineRender = null;
            isBulletTracing = false;
        }
    }

    void OnDisable()
    {
        // Returns a borrowed renderer if the enemy is disabled in the middle of a trace, so the
        // pool does not lose it.
        if (enemyShotLineRender != null)
        {
            referenceController.Trace_BulletEnemy.Add(enemyShotLineRender);
            enemyShotLineRender = null;
            isBulletTracing = false;
        }
    }

    /// <summary>
    /// This function is called from the Enemy.cs by InitEnemy()
    /// </summary>
    public void Init(InitialEnemyData data)
    {
        enemyShotData = data;
    }

    /// <summary>
    /// This function is called from Enemy.cs and firts must be setted the properties in Init()
    /// </summary>
    public void ShootAtPlayer(Vector3 playerDirection)
    {
        GetEnemyLineRenderer();

        if (enemyShotLineRender == null)
        {
            return;
        }

        shootTimer = 0f;
        shootRay.origin = gunEnd.position;
        shootRay.direction = CalculateEnemyBulletDirection(playerDirection);
        traceStartPosition = shootRay.origin;

        if (Physics.Raycast(shootRay, out shootHit, gunRange, raycastMask))
        {
            PlayerController player = shootHit.collider.GetComponent<PlayerController>();

            if (player)
            {
                player.GetDamage(CalculateShotDamage(), transform);
            }

            enemyShotLineRender.SetPosition(1, shootHit.point);
            traceEndPosition = shootHit.point;
        }
        else
        {
            enemyShotLineRender.SetPosition(1, shootRay.GetPoint(gunRange));
            traceEndPosition = shootRay.GetPoint(gunRange);
        }

        isBulletTracing = true;
    }

    /// <summary>
    /// This function is called by ShootAtPlayer()
    /// </summary>
    Vector3 CalculateEnemyBulletDirection(Vector3 playerVectorDirection)
    {
        // Aim centre is a point far along the look direction; spread is added around it.
        Vector3 playerCenter = new Ray(gunEnd.position, playerVectorDirection).GetPoint(gunRange); //Infinite ray
        // Spins Vector3.forward around the aim axis by a random angle; crossing it with that axis
        // gives a sideways offset.
        Vector3 randomDirection = Quaternion.AngleAxis(Random.Range(0, 360), playerVectorDirection) * Vector3.forward;

        Ray shootRay = new Ray(playerCenter, Vector3.Cross(playerVectorDirection, randomDirection));
        // The shot lands between 10% and 100% of AimRadius from the centre, so it never goes
        // exactly through it.
        Vector3 randomShoot = shootRay.GetPoint(enemyShotData.AimRadius * Random.Range(0.1f, 1f));

        return randomShoot - gunEnd.position;
    }
}

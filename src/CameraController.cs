/*
 * Drives the player camera and a slow-motion kill shot. Each LateUpdate either runs the
 * bullet-time flight or eases the camera field of view and gun camera toward the current aim mode,
 * then counts the cooldown down. BulletTime_Activate slows time, hides the gun camera and HUD, and
 * sends a projectile from a point behind the target to the enemy's head. On arrival a coroutine
 * deals damage and shows blood, then restores time and the UI. Scene objects come from the shared
 * ReferenceController singleton fetched in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    [Header("Bullet Time Parameters")]
    public bool IsBulletTime;
    public bool isSniperMode;
    /// <summary>
    /// Progress of the current flight in real seconds. It is reset to zero on activation and
    /// compared against BulletTime_Time.
    /// </summary>
    private float bulletTimer;
    /// <summary>
    /// Set to BulletTime_CoolDown on activation, then decremented by scaled time and held at zero
    /// in LateUpdate.
    /// </summary>
    public float BulletTimerCoolDown;

    private Vector3 BulletTime_StartPoint;
    private Transform Enemy_HeadCenter;
    public float BulletTime_TimeScale = 0.1f;
    public float BulletTime_Time = 1f;
    public float BulletTime_Distance = 10f;
    public float BulletTime_CoolDown = 10f;
    /// <summary>
    /// Makes the deactivation run once per flight after the timer completes.
    /// </summary>
    private bool isDeactivated;

    [Header("Player FOV Parameters")]
    public float FOV_Current = 60;
    public float FOV_Default = 60;
    public float FOV_SniperScope = 40;
    public float FOV_BulletTime_Multiplier = 3;

    /// <summary>
    /// Offset the gun camera eases toward while scoped; outside sniper mode it eases back to zero
    /// and identity.
    /// </summary>
    private Vector3 GunCamera_Shift_Pos = new Vector3(0.235f, -0.14f, 0.18f);
    private Quaternion GunCamera_Shift_Rot = Quaternion.Euler(0, 358, 0);

    private ReferenceController referenceController;

    #region Unity Events
    private void Awake()
    {
        referenceController = ReferenceController.Instance;
    }

    private void LateUpdate()
    {
        if (IsBulletTime)
        {
            BulletTime_Process();
        }
        else
        {
            FOV_Process();
        }

        if (BulletTimerCoolDown > 0f)
        {
            BulletTimerCoolDown -= Time.deltaTime;
        }
        else
        {
            BulletTimerCoolDown = 0f;
        }
    }
    #endregion

    private void BulletTime_Process()
    {
        if (bulletTimer < BulletTime_Time)
        {
            // Time.deltaTime is already scaled, so dividing by the time scale recovers real time.
            // For example, a 0.016 s real frame at scale 0.1 gives 0.0016, which adds 0.016, so
            // with BulletTime_Time 1 the flight lasts about one real second.
            bulletTimer += Time.deltaTime / BulletTime_TimeScale;

            if (bulletTimer >= BulletTime_Time)
            {
                // Clearing the flag here lets the else branch on the next frame call the
                // deactivation once.
                isDeactivated = false;
            }

            // The projectile moves linearly toward the head's current position, so it follows a
            // moving target.
            referenceController.Projectile_Transform.position = Vector3.Lerp(BulletTime_StartPoint, Enemy_HeadCenter.position, bulletTimer / BulletTime_Time);
            referenceController.Projectile_Transform.LookAt(Enemy_HeadCenter);

            // Zooms toward the aim-mode field of view divided by the multiplier, e.g. 40 / 3 ≈
            // 13.3 scoped or 60 / 3 = 20 otherwise.
            referenceController.Player_MainCamera.fieldOfView = Mathf.Lerp(FOV_Current, (isSniperMode ? FOV_SniperScope : FOV_Default) / FOV_BulletTime_Multiplier, bulletTimer / BulletTime_Time);
            // The trail's tail slides from the muzzle flash to the start point while its head
            // tracks the projectile.
            referenceController.Projectile_LineRenderer.SetPosition(0, Vector3.Lerp(referenceController.Effect_Flash.transform.position, BulletTime_StartPoint, bulletTimer / BulletTime_Time));
            referenceController.Projectile_LineRenderer.SetPosition(1, referenceController.Projectile_Transform.position);
        }
        else if (!isDeactivated)
        {
            isDeactivated = true;
            BulletTime_DeActivate();
        }
    }

    private void FOV_Process()
    {
        // Each frame closes 10% of the remaining gap, e.g. 60 toward 40 gives 58 after one frame.
        referenceController.Player_MainCamera.fieldOfView = Mathf.Lerp(referenceController.Player_MainCamera.fieldOfView
            , FOV_Current, 0.1f);
        referenceController.Player_GunCamera.transform.localPosition = Vector3.Lerp(referenceController.Player_GunCamera.transform.localPosition
            , isSniperMode ? GunCamera_Shift_Pos : Vector3.zero, 0.1f);
        referenceController.Player_GunCamera.transform.localRotation = Quaternion.Lerp(referenceController.Player_GunCamera.transform.localRotation
            , isSniperMode ? GunCamera_Shift_Rot : Quaternion.identity, 0.1f);
    }

    public void BulletTime_Activate(Transform enemy_HeadCenter, Vector3 bulletTime_StartPointShift)
    {
        BulletTimerCoolDown = BulletTime_CoolDown;
        IsBulletTime = true;
        // The cooldown counter keeps using scaled time, so it drains slowly while this scale is in
        // effect.
        Time.timeScale = BulletTime_TimeScale;

        referenceController.Player_GunCamera.enabled = false;
        referenceController.Panel_InGame.SetActive(false);

        Enemy_HeadCenter = enemy_HeadCenter;

        referenceController.Projectile_Transform.gameObject.SetActive(true);
        // The start point sits BulletTime_Distance times the shift back from the head, e.g. a unit
        // shift and distance 10 put it 10 units away.
        BulletTime_StartPoint = enemy_HeadCenter.position - bulletTime_StartPointShift * BulletTime_Distance;
        bulletTimer = 0f;

        referenceController.CTR_Player.SetTargetLostState();
    }

    private void BulletTime_DeActivate()
    {
        StartCoroutine(BulletTime_DeActivate_Async());
    }

    private IEnumerator BulletTime_DeActivate_Async()
    {
        // Clearing this first stops LateUpdate calling BulletTime_Process, so the trail set below
        // is not overwritten.
        IsBulletTime = false;
        // Requires an Enemy component on the head transform or one of its parents.
        Enemy_HeadCenter.GetComponentInParent<Enemy>().GetDamage(referenceController.CTR_Player.CalculateWeaponDamage(true));
        referenceController.Effect_BloodSpray.transform.position = referenceController.Projectile_Transform.position;
        referenceController.Effect_BloodSpray.SetActive(true);
        referenceController.Projectile_LineRenderer.SetPosition(0, Enemy_HeadCenter.position);
        referenceController.Projectile_LineRenderer.SetPosition(1, BulletTime_StartPoint);

        // WaitForSeconds counts scaled time, which is still slowed here. At scale 0.1 it waits 0.2
        // scaled seconds, about two real seconds.
        yield return new WaitForSeconds(BulletTime_TimeScale * 2);

        Time.timeScale = 1f;
        referenceController.Projectile_Transform.gameObject.SetActive(false);

        // Collapses the trail to a single point so it shows nothing until the next shot.
        referenceController.Projectile_LineRenderer.SetPosition(0, Vector3.zero);
        referenceController.Projectile_LineRenderer.SetPosition(1, Vector3.zero);

        referenceController.Player_GunCamera.enabled = true;
        referenceController.Panel_InGame.SetActive(true);
    }

    public void Pause_Set(bool isPaused)
    {
        // Writes timeScale directly, so it also replaces any bullet-time slowdown in effect.
        Time.timeScale = (isPaused) ? 0 : 1;
    }

    public void Scope_AimMode_Set(bool enable)
    {
        isSniperMode = enable;
        referenceController.CrosshairImage_Simple.enabled = !enable;
        referenceController.CrosshairImage_Sniper.enabled = enable;
        referenceController.Zoom_Multiplier.enabled = enable;
        FOV_Current = enable ? FOV_SniperScope : FOV_Default;
    }

    public void Scope_AimMode_Toggle()
    {
        isSniperMode = !isSniperMode;
        referenceController.CrosshairImage_Simple.enabled = !isSniperMode;
        referenceController.CrosshairImage_Sniper.enabled = isSniperMode;
        referenceController.Zoom_Multiplier.enabled = isSniperMode;
        // Same UI and field-of-view updates as Scope_AimMode_Set, but it flips the current mode
        // instead of taking it as an argument.
        FOV_Current = isSniperMode ? FOV_SniperScope : FOV_Default;
    }
}

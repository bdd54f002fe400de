/*
 * Turns an AnimationType into Animator parameters: the Run, Walk and IsPlayerSpotted bools, the
 * Shoot, DamageHit and IsDead triggers, and the DeadOption integer. Each call records its request
 * in CurrentAnimation.
 */
using UnityEngine;

public class EnemyAnimationController : MonoBehaviour
{
    const string anim_flag_IsPlayerSpotted = "IsPlayerSpotted";
    const string anim_flag_IsShooting = "Shoot";
    const string anim_flag_IsDamaged = "DamageHit";
    const string anim_flag_IsRunning = "Run";
    const string anim_flag_IsWalking = "Walk";
    const string anim_flag_IsDead = "IsDead";
    const string anim_param_Dead = "DeadOption";

    [SerializeField] Animator animator;

    public AnimationType CurrentAnimation { get; private set; }

    private void Awake()
    {
        GameUtility.CheckComponentIsNull(animator);
    }

    public void ResetAnimator()
    {
       // Rebind returns the Animator to its default state, so a reused enemy leaves its death pose
       // when InitEnemy runs.
       animator.Rebind();
    }

    /// <summary>
    /// Helper animation function
    /// </summary>
    public void EnableAnimation(AnimationType animType)
    {
        CurrentAnimation = animType;

        switch (animType)
        {
            // Idle, Run and Walk all clear IsPlayerSpotted, so the animator drops out of the
            // aiming pose.
            case AnimationType.Idle:
                animator.SetBool(anim_flag_IsRunning, false);
                animator.SetBool(anim_flag_IsWalking, false);
                animator.SetBool(anim_flag_IsPlayerSpotted, false);
                break;

            case AnimationType.Run:
                animator.SetBool(anim_flag_IsWalking, false);
                animator.SetBool(anim_flag_IsRunning, true);
                animator.SetBool(anim_flag_IsPlayerSpotted, false);
                break;

            case AnimationType.Walk:
                animator.SetBool(anim_flag_IsRunning, false);
                animator.SetBool(anim_flag_IsWalking, true);
                animator.SetBool(anim_flag_IsPlayerSpotted, false);
                break;

            case AnimationType.Shoot:
                animator.SetBool(anim_flag_IsRunning, false);
                animator.SetBool(anim_flag_IsWalking, false);
                animator.SetBool(anim_flag_IsPlayerSpotted, true);
                // Shoot keeps the aiming bool on and adds a one-off trigger on top.
                animator.SetTrigger(anim_flag_IsShooting);
                break;

            case AnimationType.Aim:
                animator.SetBool(anim_flag_IsRunning, false);
                animator.SetBool(anim_flag_IsWalking, false);
                animator.SetBool(anim_flag_IsPlayerSpotted, true);
                break;

            case AnimationType.Dead:
                // Pending triggers are cleared so a queued shot or hit does not play over the
                // death.
                animator.ResetTrigger(anim_flag_IsShooting);
                animator.ResetTrigger(anim_flag_IsDamaged);
                // The integer range excludes 5, giving one of five death variants, 0 to 4.
                animator.SetInteger(anim_param_Dead, Random.Range(0, 5));
                animator.SetTrigger(anim_flag_IsDead);
                break;

            case AnimationType.DamageHit:
                animator.StopPlayback();
                animator.SetTrigger(anim_flag_IsDamaged);
                break;
        }
    }
}

/*
 * Selects and plays a named clip on the hands Animation component, dropping requests that would
 * interrupt a reload or a shot.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    public Animation HandsAnimations;

    void Awake()
    {
		GameUtility.CheckComponentIsNull(HandsAnimations);  
    }

    public void EnableAnimation(PlayerAnimationType animType)
    {
		// While reloading, Idle and Walk are ignored; while shooting, everything but Shoot is
		// ignored, reload clips included.
		if (ReferenceController.Instance.CTR_Player.IsReloading)
		{
			if (animType == PlayerAnimationType.Idle || animType == PlayerAnimationType.Walk)
			{
				return;
			}
		}

		if (ReferenceController.Instance.CTR_Player.IsShooting())
		{
			if (animType != PlayerAnimationType.Shoot)
			{
				return;
			}
		}

        switch (animType)
        {
            case PlayerAnimationType.Idle:
                HandsAnimations.clip = HandsAnimations.GetClip("Idle");
                break;
            case PlayerAnimationType.Walk:
                HandsAnimations.clip = HandsAnimations.GetClip("Walk");
                break;
			case PlayerAnimationType.ReloadStart:
				HandsAnimations.clip = HandsAnimations.GetClip("ReloadStart");
                break;
			case PlayerAnimationType.ReloadEnd:
				HandsAnimations.clip = HandsAnimations.GetClip("ReloadEnd");
				break;
                case PlayerAnimationType.Shoot:
                    HandsAnimations.clip = HandsAnimations.GetClip("Shoot");
                    // Rewinding restarts the clip, so back-to-back shots each play from the start.
                    HandsAnimations.Rewind();
                    break;
        }

        // Types outside the switch replay whichever clip was last set.
        HandsAnimations.Play();
    }
}

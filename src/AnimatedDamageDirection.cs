/*
 * Turns a UI image into a fading damage-direction indicator. Init stores the enemy transform, aims
 * the image at once and makes it 75% opaque. While an enemy is set, Update re-aims the image every
 * frame and lerps its color toward clear. Once alpha falls to 0.1 or below, Reset hides the image
 * and drops the enemy, which stops further updates until Init is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedDamageDirection : MonoBehaviour
{
    [SerializeField]
    private Image directionImage;
    [SerializeField]
    private float directionImageSpeed = 2.0f;

    private Transform enemyTransform;

    public void Init(Transform enemyTransform)
    {
        this.enemyTransform = enemyTransform;

        CalculateImageRotation();

        directionImage.color = new Color(1, 1, 1, 0.75f);
    }

    public void Reset()
    {
        directionImage.color = Color.clear;
        enemyTransform = null;
    }

    private void CalculateImageRotation()
    {
        var toDirection = ReferenceController.Instance.Player_Transform_EnemyAimPoint.position - enemyTransform.position;
        // Zeroing the vertical part keeps the angle a heading on the ground plane, so height
        // differences between enemy and player do not change the rotation.
        toDirection.y = 0;

        // total angle
        float totalAngle = Mathf.Rad2Deg * Mathf.Atan2(toDirection.x, -toDirection.z) + ReferenceController.Instance.Player_Transform_EnemyAimPoint.rotation.eulerAngles.y;
        
        // The heading from Atan2 is offset by the player's yaw, so the indicator stays relative to
        // where the player is facing.
        directionImage.rectTransform.localRotation = Quaternion.Euler(0, 0, totalAngle);
    }

    private void Update()
    {
        if (enemyTransform == null)
            return;       

        // become invisible over the time
        directionImage.color = Color.Lerp(directionImage.color, Color.clear, directionImageSpeed * Time.deltaTime);
        CalculateImageRotation();

        // reset if it is invisible
        if (directionImage.color.a <= 0.1)
        {
            Reset();
        }
    }
}

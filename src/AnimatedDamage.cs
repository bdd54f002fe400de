/*
 * Displays a damage amount in its text label, then destroys its own object after the given
 * lifetime.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedDamage : MonoBehaviour
{
    [SerializeField]
    private Text damage;

    public void SetDamage(int amount, float lifeTime)
    {
        Destroy(gameObject , lifeTime);
        damage.text = amount.ToString();
    }
}

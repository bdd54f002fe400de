/*
 * Spawns floating damage numbers under this UI object, each showing an amount and destroying
 * itself after lifeTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageAnimationController : MonoBehaviour
{
    [SerializeField]
    private AnimatedDamage animatedDamagePrefab;
    [SerializeField]
    private float lifeTime = 3.0f;

    private Transform animatedDamageContainer;

    private void Awake()
    {
        // An unassigned prefab throws here on Awake rather than later, when damage is first shown.
        GameUtility.CheckComponentIsNull(animatedDamagePrefab);
        animatedDamageContainer = (RectTransform)transform;
    }

    public void ShowDamage(int damageAmount)
    {
        var damageObject = Instantiate(animatedDamagePrefab, transform.position, Quaternion.identity);
        damageObject.transform.SetParent(animatedDamageContainer);
        damageObject.SetDamage(damageAmount, lifeTime);
    }
}

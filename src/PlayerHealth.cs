using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's health and armor sliders, a red screen flash and directional damage
/// indicators. TakeDamage refreshes both sliders, sets a flag that holds the flash at full color
/// for one frame, and starts the next indicator from a fixed pool. Update then fades the flash
/// toward clear. HealUp and ArmorUp refresh one slider each.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    [SerializeField]
    private Slider healthSlider;
    [SerializeField]
    private Slider armorSlider;
    [SerializeField]
    private Image damageImage;
    [SerializeField]
    private float flashDamageSpeed = 5f;
    [SerializeField]
    private Color flashDamageColor = new Color(1f, 0f, 0f, 0.1f);
    [SerializeField]
    private List<AnimatedDamageDirection> directionDamagePool = new List<AnimatedDamageDirection>();

    private bool damaged;
    private int damageIndicatorIndex;
   
    private void Update()
    {
        // The flag is set by TakeDamage and cleared each frame, so the flash stays at full color
        // on a hit frame and fades afterwards.
        if (damaged)
            damageImage.color = flashDamageColor;
        else
            damageImage.color = Color.Lerp(damageImage.color, Color.clear, flashDamageSpeed * Time.deltaTime);

        damaged = false;
    }

    private AnimatedDamageDirection GetDamageDirectionIndicator()
    {
        // Indices advance before use and wrap to 0. With a pool of 3, successive calls return
        // indices 1, 2, 0, 1, and so on, overwriting the oldest indicator.
        damageIndicatorIndex++;
        if(damageIndicatorIndex == directionDamagePool.Count)
        {
            damageIndicatorIndex = 0;
        }
        return directionDamagePool[damageIndicatorIndex];
    }

    public void UpdateValues()
    {
        healthSlider.value = ReferenceController.Instance.CTR_Player.LifePoints;
        armorSlider.value = ReferenceController.Instance.CTR_Player.Player_Armor;
    }

    public void ResetDirectionDamage()
    {
        foreach (AnimatedDamageDirection damageDirection in directionDamagePool)
        {
            damageDirection.Reset();
        }
    }

    public void TakeDamage(Transform enemyTransform)
    {
        damaged = true;
        // Health and armor are both refreshed, since damage may change either one.
        UpdateValues();

        // get damage indicator
        GetDamageDirectionIndicator().Init(enemyTransform);
    }

    public void HealUp()
    {
        healthSlider.value = ReferenceController.Instance.CTR_Player.LifePoints;
    }

    public void ArmorUp()
    {
        armorSlider.value = ReferenceController.Instance.CTR_Player.Player_Armor;
    }
}

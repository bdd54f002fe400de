/*
 * Shows one weapon in the selection list in one of three states: selected, unlocked but not
 * selected, or locked with its price. It reports clicks through the callback given to InitItem.
 */
using Assets.Scripts.Controllers;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Weapon selection item. Weapon image, name, price
/// </summary>
public class WeaponSelectionItem : MonoBehaviour {

    [SerializeField]
    private GameObject selectedWeapon;
    [SerializeField]
    private GameObject notSelectedWeapon;
    [SerializeField]
    private GameObject notBuyedWeapon;
    [SerializeField]
    private Image selectedWeaponImage;
    [SerializeField]
    private Image notSelectedWeaponImage;
    [SerializeField]
    private Image notBuyedWeaponImage;
    [SerializeField]
    private Text weaponCost;

    /// <summary>
    /// Weapon item data
    /// </summary>
    public WeaponData CurrentWeaponData { get; private set; }
    /// <summary>
    /// If the weapon is unlocked
    /// </summary>
    public bool IsUnlocked { get; private set; }

    /// <summary>
    /// Set in InitItem, so OnItemClick needs InitItem to have run first.
    /// </summary>
    private Action<WeaponSelectionItem> clickAction;

    /// <summary>
    /// Init
    /// </summary>
    /// <param name="weaponData">Selected weapin data</param>
    /// <param name="clickAction">What to full if the weapon is selected</param>
    public void InitItem(WeaponData weaponData, Action<WeaponSelectionItem> clickAction) {
        CurrentWeaponData = weaponData;
        this.clickAction = clickAction;

        // The explicit SetActive calls below then set the state from the save's unlock flag and
        // leave an unlocked item unselected.
        ItemSelection(false);

        selectedWeaponImage.sprite = CurrentWeaponData.WeaponSprite;
        notSelectedWeaponImage.sprite = CurrentWeaponData.WeaponSprite;
        notBuyedWeaponImage.sprite = CurrentWeaponData.WeaponSprite;

        if (ReferenceController.Instance.GameSave_ScriptableObject.IsWeaponUnlocked(CurrentWeaponData.WeaponId)) {
            selectedWeapon.SetActive(false);
            notSelectedWeapon.SetActive(true);
            notBuyedWeapon.SetActive(false);
            IsUnlocked = true;
        }
        else {
            selectedWeapon.SetActive(false);
            notSelectedWeapon.SetActive(false);
            notBuyedWeapon.SetActive(true);
            // The price label is filled only for locked weapons; an unlock cost of 500 shows as
            // "$500".
            weaponCost.text = "$" + CurrentWeaponData.WeaponUnlockCost;
            IsUnlocked = false;
        }
    }

    /// <summary>
    /// Unlock weapon
    /// </summary>
    public void UnlockWeapon() {
        // Marks the weapon as unlocked and selected, and ItemSelection(true) also hides the locked
        // view.
        selectedWeapon.SetActive(true);
        notSelectedWeapon.SetActive(false);
        IsUnlocked = true;
        ItemSelection(true);
    }

    /// <summary>
    /// If the weapon is selected
    /// </summary>
    /// <param name="isSelected"></param>
    public void ItemSelection(bool isSelected) {
        // A locked item always shows the locked view, whatever the value of isSelected.
        if (!IsUnlocked) {
            selectedWeapon.SetActive(false);
            notSelectedWeapon.SetActive(false);
            notBuyedWeapon.SetActive(true);
            return;
        }

        selectedWeapon.SetActive(isSelected);
        notSelectedWeapon.SetActive(!isSelected);
        notBuyedWeapon.SetActive(false);
    }

    /// <summary>
    /// On clicking
    /// </summary>
    public void OnItemClick() {
        // Passes this item to the callback so the caller knows which weapon was clicked.
        clickAction.Invoke(this);
    }
}

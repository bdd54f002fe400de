/*
 * Runs the weapon picker screen. On enable it creates one item per saved weapon, or re-initialises
 * the existing ones, then clicks the equipped weapon's item. Clicking an item makes it
 * SelectedWeapon, equips it in the save and offers a purchase if it is locked. It then redraws the
 * preview, damage, cost and upgrade segments. Buying and upgrading compare the cost with the
 * player's coins and otherwise offer a trip to the shop. On disable, the selection is handed to
 * the game controller, and a locked selection is replaced in the save by equipping 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelectionPanel : MonoBehaviour {

    [SerializeField] private Button goButton = null;
    [SerializeField] private WeaponSelectionItem weaponSelectionItemPrefab = null;
    [SerializeField] private Transform weaponSelectionItemContainer = null;
    [SerializeField] private Image weaponPreviewImage = null;
    [SerializeField] private Text weaponName = null;
    [SerializeField] private Text weaponDamage = null;
    [SerializeField] private Text coinsAmount = null;
    [SerializeField] private Text upgradeCost = null;
    [SerializeField] private Text upgradeLevel = null;
    [SerializeField] private List<GameObject> upgradeSegments = null;

    /// <summary>
    /// Assigned only in OnItemClick. The other handlers read it without a null check, so OnEnable
    /// must select an item before any button can be used.
    /// </summary>
    public WeaponSelectionItem SelectedWeapon { get; private set; }

    private ReferenceController referenceController = null;
    /// <summary>
    /// Kept across enable cycles and built in the same order as the save's Weapons list, which is
    /// why Weapon_Equipped can index it.
    /// </summary>
    private List<WeaponSelectionItem> weaponItems = new List<WeaponSelectionItem>();

    /// <summary>
    /// Passes seven of the serialized references through GameUtility.CheckComponentIsNull on every
    /// enable.
    /// </summary>
    private void CheckReferences() {
        GameUtility.CheckComponentIsNull(weaponSelectionItemPrefab);
        GameUtility.CheckComponentIsNull(weaponSelectionItemContainer);
        GameUtility.CheckComponentIsNull(weaponPreviewImage);
        GameUtility.CheckComponentIsNull(weaponName);
        GameUtility.CheckComponentIsNull(weaponDamage);
        GameUtility.CheckComponentIsNull(coinsAmount);
        GameUtility.CheckComponentIsNull(upgradeLevel);
    }

    /// <summary>
    /// The previous item is deselected first so that only one item shows as selected. The weapon is
    /// equipped in the save even when it is locked, and OnDisable later reverts that.
    /// </summary>
    private void OnItemClick(WeaponSelectionItem weaponItem) {
        if (SelectedWeapon != null) {
            SelectedWeapon.ItemSelection(false);
        }
        SelectedWeapon = weaponItem;
        SelectedWeapon.ItemSelection(true);

        referenceController.GameSave_ScriptableObject.WeaponEquip(weaponItem.CurrentWeaponData.WeaponId);

        if (!SelectedWeapon.IsUnlocked) {
            referenceController.Panel_PopUp.ShowDialog("Buy " + SelectedWeapon.CurrentWeaponData.WeaponName + " ? ", "Okay", "Close", BuyWeapon);
        }

        // The reset must come before SetUpgradeData, because that method only switches segments
        // on. Without it, moving from a level 3 weapon to a level 1 weapon would leave segments
        // two and three lit.
        ResetUpgradeData();
        UpdateItemData();
        SetUpgradeData();

        goButton.gameObject.SetActive(SelectedWeapon.IsUnlocked);
    }

    /// <summary>
    /// Runs as the dialog's confirm action. A cost equal to the coins is allowed: with a cost of
    /// 500 and 500 coins, the purchase goes through and leaves 0.
    /// </summary>
    private void BuyWeapon() {

        if (SelectedWeapon.CurrentWeaponData.WeaponUnlockCost > referenceController.GameSave_ScriptableObject.PlayerCoins) {
            // Hiding this panel triggers OnDisable before the shop opens.
            referenceController.Panel_PopUp.ShowDialog("NoCoins", "Shop", "Okay", () => {
                referenceController.Panel_WeaponSelect.gameObject.SetActive(false);
                referenceController.Panel_Shop.SetActive(true);
            });
            return;
        }

        // The item is unlocked and redrawn first, then the unlock is saved, the Go button is shown
        // and the cost is deducted.
        SelectedWeapon.UnlockWeapon();
        UpdateItemData();
        referenceController.GameSave_ScriptableObject.Rifle_UnlockById(SelectedWeapon.CurrentWeaponData.WeaponId);
        goButton.gameObject.SetActive(SelectedWeapon.IsUnlocked);
        referenceController.GameSave_ScriptableObject.SetPlayerCoins(referenceController.GameSave_ScriptableObject.PlayerCoins - SelectedWeapon.CurrentWeaponData.WeaponUnlockCost, true);
        coinsAmount.text = referenceController.GameSave_ScriptableObject.PlayerCoins.ToString();
    }

    /// <summary>
    /// A locked weapon is shown as a black silhouette. Upgrade levels are one-based, so level 2
    /// reads damage entry 1 as "x-y".
    /// </summary>
    private void UpdateItemData() {
        weaponPreviewImage.color = SelectedWeapon.IsUnlocked ? Color.white : Color.black;
        weaponPreviewImage.sprite = SelectedWeapon.CurrentWeaponData.WeaponPreviewSprite;
        weaponName.text = SelectedWeapon.CurrentWeaponData.WeaponName;
        weaponDamage.text = SelectedWeapon.CurrentWeaponData.WeaponDamageData[SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel - 1].x +
            "-" +
            SelectedWeapon.CurrentWeaponData.WeaponDamageData[SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel - 1].y;
        // The cost list is indexed by the current level, so it holds the price of the next
        // upgrade. With three costs at level 3, the label shows "MaX".
        if (SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel < SelectedWeapon.CurrentWeaponData.WeaponUpgradeCost.Count) {
            upgradeCost.text = SelectedWeapon.CurrentWeaponData.WeaponUpgradeCost[SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel].ToString();
        } else {
            upgradeCost.text = "MaX";
        }
    }

    /// <summary>
    /// Lights the first `level` segments, so upgradeSegments needs at least that many entries. It
    /// also writes the damage and level labels.
    /// </summary>
    private void SetUpgradeData() {
        for (int i = 0; i < SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel; i++) {
            upgradeSegments[i].SetActive(true);
        }

        weaponDamage.text = SelectedWeapon.CurrentWeaponData.WeaponDamageData[SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel - 1].x +
            "-" +
            SelectedWeapon.CurrentWeaponData.WeaponDamageData[SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel - 1].y;
        upgradeLevel.text = SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel.ToString();
    }

    private void ResetUpgradeData() {
        foreach (var item in upgradeSegments) {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// One item is created per saved weapon, and each is given OnItemClick as its click handler.
    /// </summary>
    private void GenerateWeaponItems() {
        for (int i = 0; i < referenceController.GameSave_ScriptableObject.Weapons.Count; i++) {
            WeaponSelectionItem newItem = Instantiate(weaponSelectionItemPrefab);
            newItem.transform.SetParent(weaponSelectionItemContainer);
            // SetParent keeps the world scale by default, so the local scale is set back to one to
            // fit the container's layout.
            newItem.transform.localScale = Vector3.one;
            newItem.InitItem(referenceController.GameSave_ScriptableObject.Weapons[i], OnItemClick);
            weaponItems.Add(newItem);
        }
    }

    private void OnEnable() {
        CheckReferences();
        // This must be cached before anything below reads referenceController.
        referenceController = ReferenceController.Instance;

        if (weaponItems.Count == 0) {
            GenerateWeaponItems();
        } else {
            // Existing items are initialised again, so they show unlocks changed since, e.g. by a save reset.
            foreach (var item in weaponItems) {
                item.InitItem(item.CurrentWeaponData, OnItemClick);
            }
        }

        // Weapon_Equipped is used directly as a list index, so it must lie between 0 and
        // weaponItems.Count - 1.
        weaponItems[referenceController.GameSave_ScriptableObject.Weapon_Equipped].OnItemClick();
        coinsAmount.text = referenceController.GameSave_ScriptableObject.PlayerCoins.ToString();

        ReferenceController.Instance.GPGS_And_Analitycs.LogEvent("Opened Panel: Weapons");
    }

    private void OnDisable() {
        // The game controller receives the weapon data even when the weapon is locked. Only the
        // saved equip is reset to 0 in that case.
        referenceController.CTR_Game.SelectedWeapon = SelectedWeapon.CurrentWeaponData;
        if (!SelectedWeapon.IsUnlocked) {
            referenceController.GameSave_ScriptableObject.WeaponEquip(0);
        }
    }

    public void OnUpgradeButtonClick() {
        // The maximum level equals the number of damage entries. With five entries, a weapon at
        // level 5 gets the max-level alert.
        if (SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel == SelectedWeapon.CurrentWeaponData.WeaponDamageData.Count) {
            referenceController.Panel_PopUp.ShowAlert("WeaponMaxLevel", "Okay");
            return;
        }

        // Uses the same index as the cost label, so this is the price of the next level. A price
        // equal to the coins is allowed.
        if (SelectedWeapon.CurrentWeaponData.WeaponUpgradeCost[SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel] > referenceController.GameSave_ScriptableObject.PlayerCoins) {
            referenceController.Panel_PopUp.ShowDialog("NoCoins", "Shop", "Okay", () => {
                referenceController.Panel_WeaponSelect.gameObject.SetActive(false);
                referenceController.Panel_Shop.SetActive(true);
            });
            return;
        }

        referenceController.GameSave_ScriptableObject.Rifle_UpgradeById(SelectedWeapon.CurrentWeaponData.WeaponId, SelectedWeapon.CurrentWeaponData.WeaponUpgradeCost[SelectedWeapon.CurrentWeaponData.WeaponUpgradeLevel]);
        // The coin label is read back from the save after the upgrade call rather than being
        // computed here.
        coinsAmount.text = referenceController.GameSave_ScriptableObject.PlayerCoins.ToString();
        // Segments are only switched on here with no reset, unlike in OnItemClick.
        SetUpgradeData();
        UpdateItemData();
    }
}

/*
 * Shows the player's coin balance and the page indicator for the coin shop. It opens the shop only
 * when the store has loaded products, and it credits coins after a purchase or through the
 * four-touch cheat toggle.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logic of the Possible coins to buy in the store
/// </summary>
public class PanelShop : MonoBehaviour {
    [SerializeField]
    private Text CoinsAmount;
    [SerializeField]
    private Sprite Sprite_BulletInactive;
    [SerializeField]
    private Sprite Sprite_BulletActive;
    [SerializeField]
    private SingleScrollView ScrollView_Attached;
    [SerializeField]
    private Image[] Bullets;

    /// <summary>
    /// Init
    /// </summary>
    private void OnEnable() {
        CoinsAmount.text = ReferenceController.Instance.GameSave_ScriptableObject.PlayerCoins.ToString();
        UpdateBullets();
        ReferenceController.Instance.GPGS_And_Analitycs.LogEvent("Opened Panel: Shop");
    }

    /// <summary>
    /// Opening shop window
    /// </summary>
    public void GoToShop() {
        // MyIAPManager sets IsLoaded once the store has returned products, and until then the
        // NoProducts alert is shown instead.
        if (MyIAPManager.Instance.IsLoaded) {
            ReferenceController.Instance.Panel_Shop.SetActive(true);
            ReferenceController.Instance.Panel_MainMenu.SetActive(false);
            ReferenceController.Instance.Panel_WeaponSelect.SetActive(false);
        }
        else {
            ReferenceController.Instance.Panel_PopUp.ShowAlert("NoProducts", "Okay");
        }
    }

    /// <summary>
    /// Increasing coins that player has
    /// </summary>
    /// <param name="quantity">Coins received</param>
    public void AddCoins(int quantity) {
        // The new total is written through the save object first and then read back for the label.
        ReferenceController.Instance.GameSave_ScriptableObject.SetPlayerCoins(ReferenceController.Instance.GameSave_ScriptableObject.PlayerCoins + quantity, true);
        CoinsAmount.text = ReferenceController.Instance.GameSave_ScriptableObject.PlayerCoins.ToString();
    }

    /// <summary>
    /// Page number
    /// </summary>
    public void UpdateBullets() {
        // Only the dot whose index equals the scroll view's PageIndex gets the active sprite; on
        // page 1 of three, dots 0 and 2 stay inactive.
        for (int i = 0; i < Bullets.Length; i++)
            Bullets[i].sprite = i == ScrollView_Attached.PageIndex ? Sprite_BulletActive : Sprite_BulletInactive;
    }

    /// <summary>
    /// Cheats. So you can skip the purchases in the development mode
    /// </summary>
    public void TurnOnCheats() {
        // This runs only with exactly four touches. The PlayerPrefs key Cheats alternates between
        // 1 and 0: when it is 1, the save is reset and the key is cleared; otherwise 1,000,000
        // coins are added and the key is set.
        if (Input.touchCount == 4) {
            if (PlayerPrefs.GetInt("Cheats", 0) == 1) {
                ReferenceController.Instance.GameSave_ScriptableObject.ResetSave();
                // Adding no coins saves the reset values and shows the reset coins.
                AddCoins(0);
                ReferenceController.Instance.Panel_PopUp.ShowAlert("CheatsOn", "Okay");
                PlayerPrefs.SetInt("Cheats", 0);
            }
            else {
                AddCoins(1000000);
                ReferenceController.Instance.Panel_PopUp.ShowAlert("CheatsOff", "Okay");
                PlayerPrefs.SetInt("Cheats", 1);
            }
            // Writes the flag to disk at once instead of waiting for the application to exit.
            PlayerPrefs.Save();
        }
    }
}

/*
 * Sets up the game scene. Awake applies the localization language, then Start turns the game
 * canvas on and shows the main menu. It also holds the selected weapon data.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

public class GameController : MonoBehaviour
{
    #region Connections
    private ReferenceController referenceController;
    #endregion

    public WeaponData SelectedWeapon;

    private void Awake()
    {
        referenceController = ReferenceController.Instance;

        referenceController.LocalizationData_ScriptableObject.ApplyLanguage();
    }

    private void Start()
    {
        referenceController.CTR_UI.Game_CanvasSet(true);
        referenceController.Panel_MainMenu.gameObject.SetActive(true);
    }
}

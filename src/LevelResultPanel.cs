/*
 * Shows the win or lose result at the end of a level and handles its three buttons. ShowResult
 * leaves sniper scope, fills in earned coins, toggles the matching result object, shows the panel
 * and logs a level result event. Back returns to the menu, and Restart starts the same level
 * again. Next unloads the current level, selects the level whose index is one higher and starts
 * it. From the last level, Next returns to base instead.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class LevelResultPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject winResult;
    [SerializeField]
    private GameObject loseResult;
    [SerializeField]
    private Text winCoinsText;

    private ReferenceController referenceController;

    public void ShowResult(bool result)
    {
        // The button handlers use this cached reference, which is set only here, so ShowResult
        // must run before any button is clicked.
        if (referenceController == null)
            referenceController = ReferenceController.Instance;

        // Sniper scope is toggled off so that the result panel is not shown in aim mode.
        if (ReferenceController.Instance.CTR_Camera.isSniperMode)
            ReferenceController.Instance.CTR_Camera.Scope_AimMode_Toggle();

        winCoinsText.text = referenceController.CTR_Missions.EarnedCoins.ToString();

        winResult.SetActive(result);
        loseResult.SetActive(!result);
        gameObject.SetActive(true);

        ReferenceController.Instance.GPGS_And_Analitycs.LogEvent("Level" + ReferenceController.Instance.CTR_Level.CurrentLevel.LevelIndex + ": " + (result ? "Win" : "Fail"));
    }

    public void OnBackButtonClick()
    {
        gameObject.SetActive(false);
        referenceController.CTR_Level.Load_Menu();
    }

    public void OnRestartButtonClick()
    {
        gameObject.SetActive(false);
        referenceController.CTR_UI.Player_StartGame();
    }

    public void OnNextButtonClick()
    {
        // If it is last level, load menu
        if (referenceController.CTR_Level.CurrentLevel.LevelIndex + 1 == referenceController.CTR_Level.LevelsList.Count)
        {
            referenceController.CTR_UI.BackToBase();
            gameObject.SetActive(false);
            return;
        }

        // Unload current level
        referenceController.CTR_Level.Level_UnloadByIndex(referenceController.CTR_Level.CurrentLevel.LevelIndex);
        // Update to next level data
        referenceController.CTR_Level.CurrentLevel = referenceController.CTR_Level.LevelsList.Find((x) => x.LevelIndex == referenceController.CTR_Level.CurrentLevel.LevelIndex + 1);
        referenceController.CTR_UI.Player_StartGame();
        gameObject.SetActive(false);
    }
}

/*
 * Pauses the game while the panel is active and lists the current level's missions with their
 * progress. Enabling the panel leaves sniper aim, pauses the game, fills the coin and level labels
 * and builds the mission rows. Disabling it undoes each step and destroys the rows, so every
 * opening shows fresh progress.
 */
using Assets.Scripts.Controllers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause menu screen
/// </summary>
public class PausePanel : MonoBehaviour {
    [SerializeField]
    private PausePanelMissionItem pausePanelMissionItemPrefab;
    [SerializeField]
    private Transform pausePanelMissionItemContainer;
    [SerializeField]
    private Text coinsAmount;
    [SerializeField]
    private Text levelLabel;

    /// <summary>
    /// Holds the rows created for the current opening; OnDisable empties it.
    /// </summary>
    private List<PausePanelMissionItem> availableLevelMissions = new List<PausePanelMissionItem>();

    /// <summary>
    /// Game pause and mission generation
    /// </summary>
    private void OnEnable() {
        //If the player is aiming with sniper turning this off
        if (ReferenceController.Instance.CTR_Camera.isSniperMode == true) {
            ReferenceController.Instance.CTR_Camera.Scope_AimMode_Toggle();
        }
        //Pausing the game
        ReferenceController.Instance.CTR_UI.Game_MenuToggle_Pause(true);
        coinsAmount.text = ReferenceController.Instance.CTR_Missions.EarnedCoins.ToString();
        levelLabel.text = ReferenceController.Instance.CTR_Level.CurrentLevel.Name;
        ReferenceController.Instance.PausePanelCamera.gameObject.SetActive(true);
        //Mission preview creation
        CreateMissions();
    }

    /// <summary>
    /// Destroying missions previews and unpausing the game
    /// </summary>
    private void OnDisable() {
        ReferenceController.Instance.PausePanelCamera.gameObject.SetActive(false);
        ReferenceController.Instance.CTR_UI.Game_MenuToggle_Pause(false);

        for (int i = 0; i < availableLevelMissions.Count; i++) {
            Destroy(availableLevelMissions[i].gameObject);
        }
        // Cleared after the rows are destroyed, so the next CreateMissions starts from an empty
        // list.
        availableLevelMissions.Clear();
    }

    /// <summary>
    /// Mission preview creation on the pause screen
    /// </summary>
    private void CreateMissions() {
        foreach (LevelMission levelMission in ReferenceController.Instance.CTR_Missions.LevelMissions) {
            PausePanelMissionItem levelMissionItem = Instantiate(pausePanelMissionItemPrefab, transform.position, Quaternion.identity);
            levelMissionItem.transform.SetParent(pausePanelMissionItemContainer);
            // SetParent keeps the world transform, so localScale is reset afterwards to keep each
            // row at its prefab size inside the container.
            levelMissionItem.transform.localScale = Vector3.one;
            levelMissionItem.Init(levelMission);

            availableLevelMissions.Add(levelMissionItem);
        }
    }

    /// <summary>
    /// Restarting the mission
    /// </summary>
    public void OnRestartButtonClick() {
        // Deactivating the panel first runs OnDisable, which unpauses the game and destroys the
        // rows. After that, the level is ended as failed and the game is started again.
        gameObject.SetActive(false);
        ReferenceController.Instance.CTR_Missions.OnLevelEnd(GameEndState.LevelFailDead);
        ReferenceController.Instance.CTR_UI.Player_StartGame();
    }
}

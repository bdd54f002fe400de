/*
 * Builds the mission selection list from the level controller's LevelsList, keeps one level item
 * selected, and copies that choice into the current level, the saved level index, the objective
 * rows and the next button. Each time the panel is enabled, the level data is refreshed. The item
 * list is created on the first opening and only re-initialised on later ones, and a selection is
 * applied again so the objectives always match the highlighted level.
 */
using Assets.Scripts.Controllers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Preview of the missions what will be generated
/// </summary>
public class MissionSelectionPanel : MonoBehaviour {
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private MissionSelectionLevelItem levelItemPrefab;
    [SerializeField]
    private Transform objectivesItemContainer;
    [SerializeField]
    private Transform levelItemContainer;

    public List<MissionSelectionObjectiveItem> LevelObjectiveItems = new List<MissionSelectionObjectiveItem>();

    private List<MissionSelectionLevelItem> levelItems = new List<MissionSelectionLevelItem>();
    //Currently selected mission
    private MissionSelectionLevelItem selectedLevel;

    /// <summary>
    /// If the mission is completed or not. And generation of the data to preview
    /// </summary>
    private void OnEnable() {
        // This runs before the items are built or re-initialised, so they show the latest opened
        // and completed state.
        ReferenceController.Instance.CTR_Level.SetLevelsData();

        // Items are instantiated only on the first opening and reused afterwards, which also keeps
        // ItemAction subscribed only once per item.
        if (levelItems.Count == 0) {
            GenerateLevelItems();
        }
        else {
            UpdateLevelItems();
        }

        // selectedLevel is assigned only in OnLevelItemClick, so on the first opening it is null
        // and the first item is clicked. This requires at least one level.
        if (selectedLevel == null) {
            levelItems[0].OnLevelItemClick();
        }
        else {
            selectedLevel.OnLevelItemClick();
        }

        ReferenceController.Instance.GPGS_And_Analitycs.LogEvent("Opened Panel: Missions");
    }

    /// <summary>
    /// Generation of the mission preview item
    /// </summary>
    private void GenerateLevelItems() {
        for (int i = 0; i < ReferenceController.Instance.CTR_Level.LevelsList.Count; i++) {
            MissionSelectionLevelItem levelItem = Instantiate(levelItemPrefab, transform.position, Quaternion.identity);
            // SetParent keeps the world transform, so localScale is reset to one afterwards to
            // undo any scale change from the container.
            levelItem.transform.SetParent(levelItemContainer);
            levelItem.transform.localScale = Vector3.one;

            levelItem.Init(ReferenceController.Instance.CTR_Level.LevelsList[i]);
            levelItem.ItemAction += OnLevelItemClick;

            levelItems.Add(levelItem);
        }
    }

    private void UpdateLevelItems() {
        foreach(var levelItem in levelItems) {
            // Each existing item is matched to the fresh level data by LevelIndex, not by its
            // position in the list.
            levelItem.Init(ReferenceController.Instance.CTR_Level.LevelsList.Find(x => x.LevelIndex == levelItem.LevelData.LevelIndex));
        }
    }

    /// <summary>
    /// Changing information if the mission is changed
    /// </summary>
    /// <param name="clickedLevel"></param>
    private void OnLevelItemClick(MissionSelectionLevelItem clickedLevel) {
        if (selectedLevel != null) {
            selectedLevel.IsLevelSelected = false;
        }

        selectedLevel = clickedLevel;
        selectedLevel.IsLevelSelected = true;

        ReferenceController.Instance.CTR_Level.CurrentLevel = selectedLevel.LevelData;
        ReferenceController.Instance.GameSave_ScriptableObject.Level_Current = selectedLevel.LevelData.LevelIndex;

        // All objective rows are hidden first, and then only the first N are shown, where N is the
        // selected level's mission count; for example, two missions show rows 0 and 1.
        // LevelObjectiveItems must hold at least as many rows as any level has missions.
        foreach (MissionSelectionObjectiveItem item in LevelObjectiveItems) {
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < selectedLevel.LevelData.LevelMissions.Count; i++) {
            LevelObjectiveItems[i].Init(selectedLevel.LevelData.LevelMissions[i]);
            LevelObjectiveItems[i].gameObject.SetActive(true);
        }
        nextButton.gameObject.SetActive(selectedLevel.LevelData.IsOpened);
    }
}

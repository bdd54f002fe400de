/*
 * Builds the level list with open flags and switches levels on and off by activating child level
 * objects and notifying the player, enemy, mission, trigger, mini-map and UI controllers in a set
 * order. Each coroutine ends with yield break, so it runs to completion inside its StartCoroutine
 * call. The CurrentLevel set at load is the state the unload and menu routines rely on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
	[Header("Levels List")]
	public Transform[] Levels;

	public LevelData CurrentLevel { get; set; }

	public List<LevelData> LevelsList { get; private set; }

	private ReferenceController referenceController;

	[HideInInspector]
	public EnemyLevelController CurrentEnemyLevelController;

	void Awake()
	{
		referenceController = ReferenceController.Instance;
	}

	public void SetLevelsData()
	{
		LevelsList = new List<LevelData>();

		for (int i = 0; i < referenceController.LevelsData_ScriptableObject.Levels_DataList.Count; i++)
		{
			var levelToAdd = referenceController.LevelsData_ScriptableObject.Levels_DataList[i];
			// A level counts as opened when its index is at or below the saved Level_Opened, so a
			// value of 2 opens indices 0, 1 and 2.
			levelToAdd.IsOpened = levelToAdd.LevelIndex <= referenceController.GameSave_ScriptableObject.Level_Opened;

			LevelsList.Add(levelToAdd);
		}
	}

	public void Level_LoadByIndex(int index)
	{
		StartCoroutine(Level_LoadByIndex_Async(index));
	}

	public void Level_UnloadByIndex(int index)
	{
		// The index argument is not used; the level unloaded is the one in CurrentLevel.
		StartCoroutine(UnloadLevel_Async());
	}

	public void Load_Menu()
	{
		StartCoroutine(Load_Menu_Async());
	}

	IEnumerator Level_LoadByIndex_Async(int index)
	{
		Levels[index].gameObject.SetActive(true);

		// CurrentLevel is set before the other controllers start, since
		// MissionsController.OnLevelStart reads it.
		CurrentLevel = referenceController.CTR_Level.LevelsList[index];

		referenceController.CTR_UI.Game_CanvasSet(false);

		referenceController.CTR_Player.OnLevelStart();
		// The enemy controller is looked up through CurrentLevel.LevelIndex, not through index.
		CurrentEnemyLevelController = Levels[referenceController.CTR_Level.CurrentLevel.LevelIndex].GetComponent<EnemyLevelController>();
		CurrentEnemyLevelController.StartLevel();
		referenceController.CTR_Missions.OnLevelStart();
		referenceController.CTR_Triggers.SetTriggers();
		referenceController.CTR_MiniMap.OnLevelStart();

		referenceController.CTR_UI.GameTime_Set(referenceController.CTR_Level.LevelsList[index].Time);

		yield break;
	}

	IEnumerator Load_Menu_Async()
	{
		CurrentEnemyLevelController.EndLevel();

		referenceController.CTR_Player.OnLevelEnd();
		referenceController.CTR_MiniMap.OnLevelEnd();

		referenceController.CTR_UI.Game_CanvasSet(true);

		Levels[CurrentLevel.LevelIndex].gameObject.SetActive(false);

		// Unlike UnloadLevel_Async, returning to the menu also restores the canvas and shows
		// weapon selection.
		referenceController.Panel_WeaponSelect.gameObject.SetActive(true);

		yield break;
	}

	IEnumerator UnloadLevel_Async()
	{
		CurrentEnemyLevelController.EndLevel();

		referenceController.CTR_Player.OnLevelEnd();
		referenceController.CTR_MiniMap.OnLevelEnd();

		Levels[CurrentLevel.LevelIndex].gameObject.SetActive(false);

		yield break;
	}
}

/*
 * Tracks progress on the current level's missions, pays their coin rewards and opens the level-end
 * menu once every mission is done. OnLevelStart takes the mission list from the current level and
 * resets it; UpdateMissionStatus advances it; OnLevelEnd unlocks the next level and credits coins
 * only on completion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionsController : MonoBehaviour
{
	public List<LevelMission> LevelMissions { get; private set; }

	public int EarnedCoins { get; set; }

	private ReferenceController referenceController;

	void Awake()
	{
		referenceController = ReferenceController.Instance;
		DontDestroyOnLoad(transform.gameObject);
	}

	void OnDisable()
	{
		// Disabling counts as a failed level: the panel is hidden and missions reset, with no
		// reward.
		OnLevelEnd(GameEndState.LevelFailDead);
	}

	void CheckLevelEnd()
	{
		if (LevelMissions.Any(x => !x.IsCompleted))
		{
			return;
		}
		else
		{
			referenceController.CTR_UI.Game_MenuToggle_LevelEnd(true, GameEndState.LevelComplete);
		}
	}

	void ResetMissions()
	{
		if (LevelMissions == null)
		{
			return;
		}

		for (int i = 0; i < LevelMissions.Count; i++)
		{
			LevelMissions[i].IsCompleted = false;
			LevelMissions[i].CurrentAmount = 0;

			// This runs once per mission, so the panel ends up with the last mission's time.
			referenceController.Panel_PointCapture.SetTimeAmount(LevelMissions[i].MissionTime);
		}
	}

	public void UpdateMissionStatus(MissionType type, int count)
	{
		// Only the first incomplete mission of that type advances; with 5 needed, 3 done and a
		// count of 4, it reaches 7 and completes, and the surplus does not pass to another
		// mission.
		var mission = LevelMissions.Find(x => x.MissionType == type && x.IsCompleted == false);

		if (mission == null)
		{
			return;
		}

		mission.CurrentAmount += count;

		if (mission.CurrentAmount >= mission.NeededAmount)
		{
			mission.IsCompleted = true;
			EarnedCoins += mission.CoinsReward;

			CheckLevelEnd();
		}
	}

	public void OnLevelStart()
	{
		EarnedCoins = 0;
		LevelMissions = referenceController.CTR_Level.CurrentLevel.LevelMissions;
		ResetMissions();
	}

	public void OnLevelEnd(GameEndState state)
	{
		if (referenceController.Panel_PointCapture != null)
		{
			referenceController.Panel_PointCapture.gameObject.SetActive(false);
		}

		switch (state)
		{
			case GameEndState.LevelComplete:
				referenceController.GameSave_ScriptableObject.LevelOpened(referenceController.CTR_Level.CurrentLevel.LevelIndex + 1);
				// The level after the current one is unlocked first, so the save that the coins
				// trigger (flag set to true) holds it.
				referenceController.GameSave_ScriptableObject.SetPlayerCoins(referenceController.GameSave_ScriptableObject.PlayerCoins + EarnedCoins, true);
				break;
			case GameEndState.LevelFailDead:
				break;
			case GameEndState.LevelFailTimeOut:
				break;
			default:
				break;
		}

		ResetMissions();
	}
}

/*
 * Keeps game progress in sync between the in-memory game-save object, a Google Play Games saved
 * game and a PlayerPrefs string. Awake shows the loading panel and then either loads locally or
 * signs in. Sign-in calls LoadGame, which opens the cloud file and reads it through
 * OnSavedGameRead and OnSavedGameDataRead, then copies it into game state, falling back to
 * PlayerPrefs when a cloud step fails. SaveGame runs the other way: ApplyDataToSave fills the
 * shared savedData, which is committed to the cloud as UTF-8, or stored locally when the user is
 * not signed in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class GooglePlayServicesAndUnityAnalitycs : MonoBehaviour
{
	private const string filename = "game_save";

	private ISavedGameMetadata currentGame;

	private SaveData savedData;

	private ReferenceController referenceController;

	void Awake()
	{
		referenceController = ReferenceController.Instance;
		referenceController.Panel_Loading.SetActive(true);

		// A stored GPGSState of 2 skips sign-in entirely; a missing key reads as 1, so a first
		// launch tries to sign in.
		if (PlayerPrefs.GetInt("GPGSState", 1) == 2)
		{
			LoadGameDataLocally();
		}
		else
		{
			LoginGPGS();
		}
	}

	public void LoginGPGS()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

		Social.localUser.Authenticate((bool success) =>
		{
			// LoadGame runs on both outcomes of sign-in.
			LoadGame();

			if (!success)
			{
				// Only a failure with no stored state shows the plain alert and records 1; later
				// failures offer a dialog whose confirm callback stores 2, so the next Awake loads
				// locally without signing in.
				if (!PlayerPrefs.HasKey("GPGSState"))
				{
					referenceController.Panel_PopUp.ShowAlert("GPGSLoginFailed", "Okay");
					PlayerPrefs.SetInt("GPGSState", 1);
					PlayerPrefs.Save();
				}
				else
				{
					referenceController.Panel_PopUp.ShowDialog("CloudSave", "Okay", "Close", () =>
					{
						PlayerPrefs.SetInt("GPGSState", 2);
						PlayerPrefs.Save();
					});
				}

				referenceController.Panel_Loading.SetActive(false);
			}
			else
			{
				PlayerPrefs.SetInt("GPGSState", 0);
			}
		});
	}

	public void SaveGame()
	{
		if (!Social.localUser.authenticated)
		{
			SaveGameDataLocally();
		}
		else
		{
			// Among conflicting cloud copies, the longest-playtime strategy keeps the one with the
			// most play time; the actual write happens in OnSavedGameLoad.
			PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameLoad);
		}
	}

	public void LoadGame()
	{
		Debug.Log("SavedGame. Start Reading Save File.");

		savedData = new SaveData();
		// One null slot per weapon means that if the cloud data turns out empty, a later
		// ApplyDataToSave takes its padding branch and fills every slot.
		savedData.WeaponData = new List<WeaponSaveData>(new WeaponSaveData[referenceController.GameSave_ScriptableObject.Weapons.Count]);

		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameRead);
	}

	private void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			Debug.Log("SavedGame. Game Was Wrote Successfully.");
		}
		else
		{
			Debug.Log("SavedGame. Game Was Not Wrote Successfully." + status);
		}
	}

	private void OnSavedGameLoad(SavedGameRequestStatus status, ISavedGameMetadata metadata)
	{
		Debug.Log("SavedGame. Loading Save File...");

		if (status == SavedGameRequestStatus.Success)
		{
			currentGame = metadata;

			try
			{
				SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
				// Each save adds one minute to the recorded playtime, the value the
				// longest-playtime strategy compares; for example, 42 minutes becomes 43.
				builder = builder
						.WithUpdatedPlayedTime(TimeSpan.FromMinutes(currentGame.TotalTimePlayed.TotalMinutes + 1))
						.WithUpdatedDescription("Saved game at " + DateTime.Now);
				SavedGameMetadataUpdate updatedMetadata = builder.Build();

				// Game state is copied into savedData before serializing, so the commit carries
				// the current values.
				ApplyDataToSave();

				var data = Encoding.UTF8.GetBytes(Serialization.Serialize(savedData));

				PlayGamesPlatform.Instance.SavedGame.CommitUpdate(currentGame, updatedMetadata, data, OnSavedGameWritten);
			}
			catch (UnauthorizedAccessException e)
			{
				Debug.Log("Serialization failed: " + e.Message);
			}
		}
		else
		{
			// If the cloud file cannot be opened, the save goes to PlayerPrefs instead.
			SaveGameDataLocally();
			Debug.Log("SavedGame. Loading Save File Failed.");
		}
	}

	private void OnSavedGameRead(SavedGameRequestStatus status, ISavedGameMetadata metadata)
	{
		Debug.Log("SavedGame. Reading Save File...");

		if (status == SavedGameRequestStatus.Success)
		{
			currentGame = metadata;

			LoadGameDataCloud();
		}
		else
		{
			// A failed open falls back to PlayerPrefs, which also hides the loading panel.
			LoadGameDataLocally();
			Debug.Log("SavedGame. Reading Save File Failed. " + status.ToString() + ".");
		}
	}

	void LoadGameDataCloud()
	{
		PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(currentGame, OnSavedGameDataRead);
	}

	void LoadGameDataLocally()
	{
		if (PlayerPrefs.HasKey(filename))
		{
			try
			{
				savedData = Serialization.Deserialize<SaveData>(PlayerPrefs.GetString(filename));

				// A null result leaves the current in-memory state unchanged and starts an empty save.
				if (savedData == null)
				{
					savedData = new SaveData { WeaponData = new List<WeaponSaveData>() };
					referenceController.Panel_Loading.SetActive(false);
					Debug.Log("SavedGame. Game Read Failed. Local.");
					return;
				}

				ApplyDataFromSave();

				Debug.Log("SavedGame. Game Was Read Successfully.");
			}
			catch (Exception e)
			{
				savedData = new SaveData { WeaponData = new List<WeaponSaveData>() };
				Debug.Log("Serialization failed: " + e.Message);
			}
		}
		else
		{
			// With no local save yet, the empty list makes ApplyDataToSave build one entry per
			// weapon, and that state is written back at once.
			savedData = new SaveData
			{
				WeaponData = new List<WeaponSaveData>(new WeaponSaveData[0])
			};

			SaveGameDataLocally();
		}

		referenceController.Panel_Loading.SetActive(false);
	}

	void SaveGameDataLocally()
	{
		ApplyDataToSave();

		PlayerPrefs.SetString(filename, Serialization.Serialize(savedData));
	}

	private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			try
			{
				string appliedData = Encoding.UTF8.GetString(data);

				// Empty cloud data keeps the savedData prepared by LoadGame and leaves the
				// in-memory game state untouched.
				if (String.IsNullOrEmpty(appliedData))
				{
					referenceController.Panel_Loading.SetActive(false);
					Debug.Log("SavedGame. Game Read Failed.");
					return;
				}

				savedData = Serialization.Deserialize<SaveData>(appliedData);

				ApplyDataFromSave();

				Debug.Log("SavedGame. Game Was Read Successfully.");
			}
			catch (Exception e)
			{
				savedData = new SaveData { WeaponData = new List<WeaponSaveData>() };
				Debug.Log("Serialization failed: " + e.Message);
			}
		}
		else
		{
			// On a read failure the current in-memory state is written locally rather than loaded.
			SaveGameDataLocally();
			Debug.Log("SavedGame. Game Was Not Read Successfully.");
		}

		referenceController.Panel_Loading.SetActive(false);
	}

	private void ApplyDataFromSave()
	{
		Debug.Log("SavedGame. Applying Data from save.");

		referenceController.GameSave_ScriptableObject.Level_Opened = savedData.LevelUnlocked;
		referenceController.GameSave_ScriptableObject.SetPlayerCoins(savedData.Coins, false);
		referenceController.GameSave_ScriptableObject.Weapon_Equipped = savedData.WeaponEquipped;

		// Entries are matched to Weapons by position; null entries, such as slots LoadGame
		// pre-filled, are skipped so those weapons keep their current values.
		for (int i = 0; i < savedData.WeaponData.Count; i++)
		{
			if (savedData.WeaponData[i] != null)
			{
				referenceController.GameSave_ScriptableObject.Weapons[i].IsUnlocked = savedData.WeaponData[i].IsUnlocked;
				referenceController.GameSave_ScriptableObject.Weapons[i].WeaponUpgradeLevel = savedData.WeaponData[i].WeaponUpgradeLevel;
			}
		}

		referenceController.Panel_Loading.SetActive(false);
	}

	void ApplyDataToSave()
	{
		Debug.Log("SavedGame. Applying Data to save.");

		savedData.LevelUnlocked = referenceController.GameSave_ScriptableObject.Level_Opened;
		savedData.Coins = referenceController.GameSave_ScriptableObject.PlayerCoins;
		savedData.WeaponEquipped = referenceController.GameSave_ScriptableObject.Weapon_Equipped;

		// A non-empty list is padded to the length of Weapons and updated slot by slot.
		if (savedData.WeaponData.Count > 0)
		{
			// For example, 3 stored entries and 5 weapons add two null slots, which the loop below
			// replaces and fills, ending with 5 entries.
			while (savedData.WeaponData.Count < referenceController.GameSave_ScriptableObject.Weapons.Count)
			{
				savedData.WeaponData.Add(null);
			}

			for (int i = 0; i < savedData.WeaponData.Count; i++)
			{
				if (savedData.WeaponData[i] == null)
				{
					savedData.WeaponData[i] = new WeaponSaveData();
				}

				savedData.WeaponData[i].IsUnlocked = referenceController.GameSave_ScriptableObject.Weapons[i].IsUnlocked;
				savedData.WeaponData[i].WeaponUpgradeLevel = referenceController.GameSave_ScriptableObject.Weapons[i].WeaponUpgradeLevel;
			}
		}
		else
		{
			// An empty list is rebuilt from scratch, one entry per weapon in order.
			for (int i = 0; i < referenceController.GameSave_ScriptableObject.Weapons.Count; i++)
			{
				var weaponData = new WeaponSaveData
				{
					IsUnlocked = referenceController.GameSave_ScriptableObject.Weapons[i].IsUnlocked,
					WeaponUpgradeLevel = referenceController.GameSave_ScriptableObject.Weapons[i].WeaponUpgradeLevel
				};

				savedData.WeaponData.Add(weaponData);

				Debug.Log("SavedGame. WeaponsData. Saving weapon with id: " + i + " level: " + weaponData.WeaponUpgradeLevel);
			}
		}
	}

	public void LogEvent(string message)
	{
		Analytics.CustomEvent(message);
	}

	/// <summary>
	/// When run as a coroutine, hides the loading panel after the given number of seconds.
	/// </summary>
	System.Collections.IEnumerator HideLoading(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		referenceController.Panel_Loading.SetActive(false);
	}
}

/// <summary>
/// Payload shared by the cloud and PlayerPrefs paths; WeaponData is indexed like the game-save
/// Weapons list.
/// </summary>
[Serializable]
public class SaveData
{
	public int Coins;
	public int LevelUnlocked;
	public int WeaponEquipped;

	public List<WeaponSaveData> WeaponData;
}

[Serializable]
public class WeaponSaveData
{
	public bool IsUnlocked;
	public int WeaponUpgradeLevel;
}

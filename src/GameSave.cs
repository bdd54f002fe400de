/*
 * Stores player progress as a ScriptableObject: coins, level progress, the equipped weapon, kill
 * counts and the weapon list, whose list index is used as the weapon id in every lookup here.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Controllers;

public class GameSave : ScriptableObject
{
	#region Variables

    [Header("Game Global Data")]
    public int PlayerCoins;

	public int Level_Opened;
	public int Level_Current;

    public int Weapon_Equipped;

    [Header("Player Data")]
    public int Kills_Enemies;
    public int Kills_Misses;
    public int Kills_Headshots;

    [Space]
    public List<WeaponData> Weapons = new List<WeaponData>();

	#endregion

	#region Rifle Methods
	public bool IsWeaponUnlocked(int weaponId)
	{
		return Weapons[weaponId].IsUnlocked;
	}

    public void WeaponEquip(int id)
    {
        Weapon_Equipped = id;
    }
	#endregion

	#region Game Scene Save Methods
	/// <summary>
	/// Only moves progress forward; a lower index is ignored and leaves the current level
	/// unchanged.
	/// </summary>
	public void LevelOpened(int index)
	{
        if (index < Level_Opened)
            return;

        Level_Opened = index;
        Level_Current = index;
	}

    public void SetPlayerCoins(int newCoinsAmount, bool savetocloud = false)
    {
        PlayerCoins = newCoinsAmount;

        if (savetocloud)
            ReferenceController.Instance.GPGS_And_Analitycs.SaveGame();
    }
    #endregion

    /// <summary>
    /// Leaves only the first weapon unlocked and every weapon at upgrade level 1; the current
    /// level, equipped weapon and kill counts stay as they were.
    /// </summary>
    public void ResetSave()
	{
		PlayerCoins = 0;
		Level_Opened = 0;

		for (int i = 0; i < Weapons.Count; i++) {
			Weapons[i].IsUnlocked = i == 0;
			Weapons[i].WeaponUpgradeLevel = 1;
		}
	}

	public void Rifle_UpgradeById(int id, int cost)
	{
		Weapons [id].WeaponUpgradeLevel++;
		// The cost is subtracted as given, and the new balance is saved to the cloud.
		SetPlayerCoins(PlayerCoins - cost, true);
	}

	public void Rifle_UnlockById(int id)
	{
		Weapons [id].IsUnlocked = true;
	}

	private void OnValidate()
	{
		foreach(var weapon in Weapons)
		{
			weapon.name = weapon.WeaponName;
		}
	}
}

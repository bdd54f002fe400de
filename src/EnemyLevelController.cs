using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Runs the placed enemies of a level and the defend waves.
/// </summary>
public class EnemyLevelController : MonoBehaviour
{
    public List<Enemy> EnemyList;

    [Space]
    [SerializeField] List<EnemyWave> waveData;

    InitialEnemyData initialEnemyData;
    Coroutine waveCoroutine;
    List<Enemy> waveEnemies;
    int currentWaveIndex;
    int killedWaveEnemies;
    int generatedWaveEnemies;

    /// <summary>
    /// This function is called from LevelController for start the level
    /// </summary>
    public void StartLevel()
    {
        ResetWaveData();
        initialEnemyData = ReferenceController.Instance.CTR_Level.CurrentLevel.EnemyInitialEnemyData;
        Enemies_SetEnabled(true);
    }

    /// <summary>
    /// This function is called from LevelController for end the level
    /// </summary>
    public void EndLevel()
    {
        Enemies_SetEnabled(false);
        Enemies_ClearWave();
        ResetWaveData();
    }

    /// <summary>
    /// This function is called from InGameTrigger.cs in OnTriggerEnter()
    /// </summary>
    public void Enemies_ActivatePatrolOnTrigger()
    {
        foreach (Enemy enemy in EnemyList)
        {
            if (enemy.MoveType == EnemyPatrolType.Trigger)
            {
                enemy.isAlerted = true;
            }
        }
    }

    /// <summary>
    /// This function is called from InGameTrigger.cs in OnTriggerEnter()
    /// </summary>
    public void Enemies_ActivateWave()
    {
        ReferenceController.Instance.Panel_EnemyWaveCounter.SetWaveCounter(true);
        ReferenceController.Instance.Panel_EnemyWaveCounter.UpdateWaveCounter(currentWaveIndex + 1, waveData.Count);
        // Only a first batch is spawned; each kill of a wave enemy spawns one more until
        // WaveEnemiesAmount have been made.
        GenerateWaveEnemy(waveData[currentWaveIndex].InitialEnemiesAmount);
    }

    /// <summary>
    /// This function is called from Enemy.cs
    /// </summary>
    public void Enemies_CheckWaveEnd(Enemy killedEnemy)
    {
        // Placed enemies also report kills here; only wave members count.
        if (!waveEnemies.Contains(killedEnemy))
        {
            return;
        }

        Enemies_SetWaveStatus(killedEnemy, false); //Previous wave enemies
        killedWaveEnemies++;

        // Example with defaults: 5 spawn at once, each kill adds one, and the wave ends at the
        // 20th kill.
        if (killedWaveEnemies >= waveData[currentWaveIndex].WaveEnemiesAmount)
        {
            if (currentWaveIndex + 1 < waveData.Count) //* Wave End
            {
                waveCoroutine = StartCoroutine(WaitNextEnemyWave());
            }
            else //* All waves have concluded - Capture Point success 
            {
                ReferenceController.Instance.Aim_Point.SetParent(null);
                ReferenceController.Instance.Panel_EnemyWaveCounter.SetWaveCounter(false);
                ReferenceController.Instance.CTR_Missions.UpdateMissionStatus(MissionType.PointProtection, 1);
            }
        }
        else if (generatedWaveEnemies < waveData[currentWaveIndex].WaveEnemiesAmount)
        {
            GenerateWaveEnemy(1); //Generates a new enemy from the current wave
        }
    }

    void ResetWaveData()
    {
        if (waveCoroutine != null)
        {
            StopCoroutine(waveCoroutine);
        }
        waveEnemies = new List<Enemy>();
        currentWaveIndex = 0;                                             
        killedWaveEnemies = 0;
        generatedWaveEnemies = 0;
    }

    /// <summary>
    /// This function is called in EnemyLevelController.cs
    /// </summary>
    void GenerateWaveEnemy(int amountToGenerate)
    {
        for (int i = 0; i < amountToGenerate; i++)
        {
            //Spawn
            Enemy waveEnemy = Instantiate(GetRandomEnemyPrefab(), GetRandomEnemySpawn().position, Quaternion.identity);

            //Init
            Enemies_SetWaveStatus(waveEnemy, true);
            // Enemies from every wave stay in this list until the level ends, so Enemies_ClearWave
            // can remove them all.
            waveEnemies.Add(waveEnemy);
            generatedWaveEnemies++;
        }
    }

    Transform GetRandomEnemySpawn()
    {
        return waveData[currentWaveIndex].WaveSpawnPoints[UnityEngine.Random.Range(0, waveData[currentWaveIndex].WaveSpawnPoints.Count)];
    }

    Enemy GetRandomEnemyPrefab()
    {
        return waveData[currentWaveIndex].EnemyPrefabs[UnityEngine.Random.Range(0, waveData[currentWaveIndex].EnemyPrefabs.Count)];
    }

    /// <summary>
    /// This function is called in EnemyLevelController.cs
    /// </summary>
    void Enemies_SetEnabled(bool status)
    {
        foreach (Enemy enemy in EnemyList)
        {
            //Init
            if (status)
            {
                enemy.InitEnemy(initialEnemyData);
            }

            //Set tag of pieces
            enemy.IsActive_Set(status);
        }
    }

    /// <summary>
    /// This function is called in EnemyLevelController.cs
    /// </summary>
    void Enemies_SetWaveStatus(Enemy enemy, bool status)
    {
        if (status)
        {
            // Wave enemies take the wave's data, not the level's enemy data.
            enemy.InitEnemy(waveData[currentWaveIndex].WaveEnemyData);
        }

        enemy.IsActive_Set(status); //With this is enough
        enemy.MoveType = EnemyPatrolType.Wave;
    }

    /// <summary>
    /// This function is called when the level ends
    /// </summary>
    void Enemies_ClearWave()
    {
        if (waveEnemies == null || waveEnemies.Count == 0)
        {
            return;
        }

        ReferenceController.Instance.Aim_Point.SetParent(null);

        for (int i = 0; i < waveEnemies.Count; i++)
        {
            waveEnemies[i].IsActive_Set(false);
            // Destroyed after one second so the death animation can start.
            Destroy(waveEnemies[i].gameObject, 1);
        }
    }

    /// <summary>
    /// This function is called between waves
    /// </summary>
    void SetWavesColliders(bool status)
    {
        foreach (Transform collider in waveData[currentWaveIndex].BetweanWavesColliders)
        {
            collider.gameObject.SetActive(status);
        }
    }

    IEnumerator WaitNextEnemyWave()
    {
        SetWavesColliders(false);
        ReferenceController.Instance.CTR_MiniMap.OnLevelStart();
        yield return new WaitForSeconds(waveData[currentWaveIndex].NextWaveDelay);
        // Colliders are switched off for the wave just finished and back on for the next one,
        // after the index has moved.
        currentWaveIndex++;
        killedWaveEnemies = 0;
        generatedWaveEnemies = 0;
        Enemies_ActivateWave();
        SetWavesColliders(true);
    }
}

/// <summary>
/// One wave; all three lists must be non-empty or random picks fail.
/// </summary>
[Serializable]
public class EnemyWave
{
    public List<Transform> BetweanWavesColliders;
    public List<Transform> WaveSpawnPoints;
    public List<Enemy> EnemyPrefabs;
    public InitialEnemyData WaveEnemyData;

    public float NextWaveDelay = 15f;
    public int WaveEnemiesAmount = 20;
    public int InitialEnemiesAmount = 5;
}

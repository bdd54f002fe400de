/*
 * Spreads an alert from one enemy to others nearby. It searches the level's EnemyList for active,
 * unaware enemies within a radius and marks each of them as spotting the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAssistance : MonoBehaviour
{    
    /// <summary>
    /// These fields are set by AlertNearEnemies before every search and are read by
    /// FindNearEnemies.
    /// </summary>
    Enemy currentEnemy;
    float alertDistance;
    [SerializeField] float searchAfterAlertDistance = 1f;

    List<Enemy> FindNearEnemies()
    {
        List<Enemy> nearEnemies = new List<Enemy>();

        Enemy[] enemies = ReferenceController.Instance.CTR_Level.CurrentEnemyLevelController.EnemyList.ToArray();

        foreach (Enemy enemy in enemies)
        {
            // Enemies that already spot the player are skipped. Each newly alerted enemy alerts
            // its own neighbours on its next frame, so the alarm spreads outward.
            if (enemy.IsActive && !enemy.IsPlayerSpotted && enemy != currentEnemy && Vector3.Distance(currentEnemy.transform.position, enemy.transform.position) < alertDistance)
            {
                nearEnemies.Add(enemy);
            }
        }

        return nearEnemies;
    }
    
    //This function is called from Enemy.cs
    public void AlertNearEnemies(Enemy currentEnemy, float alertDistance)
    {
        this.currentEnemy = currentEnemy;
        this.alertDistance = alertDistance;

        List<Enemy> nearEnemies = FindNearEnemies();

        //Alert Enemies
        foreach (Enemy enemy in nearEnemies)
        {
            enemy.StopNavigation(true);
        }
    }
}

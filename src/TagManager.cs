/*
 * Tag names compared against collider tags and used in tag lookups. Each value must match a tag
 * defined in the project, or those checks never match.
 */
using UnityEngine;

public class TagManager : MonoBehaviour
{
    public string tag_GameController = "GameController";
    public string tag_Level = "LevelsRoot";
    public string tag_Enemy = "Enemy";
    public string tag_Player = "Player";
    public string tag_PlayerHead = "PlayerHead";
    public string tag_EnemyHead = "EnemyHead";
    public string tag_EnemyBody = "EnemyBody";
    public string tag_Waypoint = "Waypoint";
    public string tag_Spawnpoint = "SpawnPoint";
}

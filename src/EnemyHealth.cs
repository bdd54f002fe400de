/*
 * Tracks an enemy's life points and drives the single health slider held by ReferenceController.
 * Each display refreshes the slider and restarts a timer that hides it after timeForHealthSlider
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class EnemyHealth : MonoBehaviour
{
    public int LifePoints { get; private set; }

    float timeForHealthSlider;
    Coroutine healthCoroutine;
    int maxHealthValue = 100;

    public void Init(int lifePoints, float timeForHealthSlider)
    {
        LifePoints = lifePoints;
        // The slider's maximum is the life given at Init, and it stays 100 until Init runs.
        maxHealthValue = LifePoints;
        this.timeForHealthSlider = timeForHealthSlider;
    }

    public void ShowEnemyHealth()
    {
        // Stopping the earlier timer keeps the hide delay of a previous hit from hiding the slider
        // too soon.
        if (healthCoroutine != null)
        {
            StopCoroutine(healthCoroutine);
        }

        ReferenceController.Instance.EnemyHealth.maxValue = maxHealthValue;
        ReferenceController.Instance.EnemyHealth.value = LifePoints;
        ReferenceController.Instance.EnemyHealth.transform.parent.gameObject.SetActive(true); //Parent is the image
        healthCoroutine = StartCoroutine(EnemyHealthSlider());
    }

    public void TakeDamage(int damage)
    {
        // Life is not clamped and can go below zero. Enemy.GetDamage treats anything at or below
        // zero as dead.
        LifePoints -= damage;
    }

    public bool IsShotLethal(int damage)
    {
        // For example, 10 life and 10 damage gives true.
        return LifePoints - damage <= 0;
    }

    IEnumerator EnemyHealthSlider()
    {
        yield return new WaitForSeconds(timeForHealthSlider);
        ReferenceController.Instance.EnemyHealth.transform.parent.gameObject.SetActive(false);
    }
}

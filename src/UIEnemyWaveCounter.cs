using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows or hides the enemy wave counter and writes it as "current / total". For example, 2 and 5
/// gives "2 / 5".
/// </summary>
public class UIEnemyWaveCounter : MonoBehaviour
{
    [SerializeField]
    private Text waveCounterText;

    public void SetWaveCounter(bool status)
    {
        gameObject.SetActive(status);
    }

    public void UpdateWaveCounter(int currentWave, int totalWaves)
    {
        waveCounterText.text = currentWave + " / " + totalWaves;
    }
}

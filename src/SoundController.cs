/*
 * Plays one-shot 3D sounds from a fixed pool of 15 AudioSources created in Awake. Each request
 * uses the first idle source.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour
{
    [SerializeField] private List<SoundElement> SoundsList;
    private GameObject[] audioSourceGO = new GameObject[15];
    private AudioSource[] audioSource = new AudioSource[15];

    void Awake()
    {
        for (int i = 0; i < audioSourceGO.Length; i++)
        {
            audioSourceGO[i] = new GameObject();
            audioSourceGO[i].name = "audioSourceGO[" + i + "]";
            audioSource[i] = audioSourceGO[i].AddComponent<AudioSource>();
            // A spatial blend of 1 makes every sound fully positional at the given point.
            audioSource[i].spatialBlend = 1;
        }
    }

    public void PlaySound(Vector3 positionToPlay, SoundName soundToPlay, float volume)
    {
        for (int i = 0; i < audioSourceGO.Length; i++)
        {
            // If all 15 sources are busy, the request is dropped silently.
            if (!audioSource[i].isPlaying)
            {
                audioSourceGO[i].transform.position = positionToPlay;
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].volume = volume;
                // The enum value indexes SoundsList, so the list order must follow the SoundName
                // order.
                audioSource[i].clip = SoundsList[(int)soundToPlay].clip;
                audioSource[i].Play();
                return;
            }
        }
    }

    /// <summary>
    /// In the editor, each list entry is labelled with its enum name so the order can be checked.
    /// </summary>
    void OnValidate()
    {
        foreach (SoundElement element in SoundsList)
        {
            element.name = element.soundName.ToString();
        }
    }
}

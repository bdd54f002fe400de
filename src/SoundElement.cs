/*
 * Serializable pairing of an AudioClip with a SoundName, set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SoundElement{
    /// <summary>
    /// Hidden from the Inspector, but still serialized because it is public.
    /// </summary>
    [HideInInspector]
    public string name;
    public AudioClip clip;
    public SoundName soundName;
}

/*
 * Activates the in-game triggers under the current level's root object and keeps them in a list.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class TriggersController : MonoBehaviour {

    public List<InGameTrigger> LevelTriggers { get; private set; }
    private ReferenceController referenceController;


	void Awake ()
    {
        referenceController = ReferenceController.Instance;
        // The object persists across scene loads, so LevelTriggers outlives the scene that filled
        // it.
        DontDestroyOnLoad(transform.gameObject);
    }

    public void SetTriggers()
    {
        // LevelTriggers stays null until this runs. The current level's index selects the root
        // whose child triggers are collected.
        LevelTriggers = referenceController.CTR_Level.Levels[referenceController.CTR_Level.CurrentLevel.LevelIndex].GetComponentsInChildren<InGameTrigger>().ToList();
        foreach (InGameTrigger trigger in LevelTriggers)
        {
            trigger.IsActive = true;
        }
    }
}

using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills one objective label in the mission selection list from a LevelMission, using localized
/// text for each mission type.
/// </summary>
public class MissionSelectionObjectiveItem : MonoBehaviour
{
    [SerializeField]
    private Text objectiveLabel;

    public LevelMission CurrentLevelMission { get; private set; }

    public void Init(LevelMission mission)
    {
        CurrentLevelMission = mission;

        switch(CurrentLevelMission.MissionType)
        {
            case MissionType.FindFlag:
                // The needed amount is appended directly to the localized text. For example, 3
                // flags gives the "FindFlag" text followed by "3".
                objectiveLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("FindFlag") + CurrentLevelMission.NeededAmount;
                break;

            case MissionType.KillEnemy:
                objectiveLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("KillAll") + CurrentLevelMission.NeededAmount;
                break;

            case MissionType.PointProtection:
                // Protect and capture objectives show no amount. Mission types not listed here
                // leave the label unchanged.
                objectiveLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("Protect");
                break;

            case MissionType.PointCapture:
                objectiveLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("Capture");
                break;
        }
    }
}

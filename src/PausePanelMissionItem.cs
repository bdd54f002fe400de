/*
 * Shows one level mission on the pause screen as a localised label, with progress for counted
 * missions, and a completed or in-progress marker.
 */
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission preview on the pause screen
/// </summary>
public class PausePanelMissionItem : MonoBehaviour {
    [SerializeField]
    private GameObject missionCompletedImage;
    [SerializeField]
    private GameObject missionInProgressImage;
    [SerializeField]
    private Text missionLabel;

    public LevelMission CurrentLevelMission { get; private set; }

    /// <summary>
    /// Initialization of the data
    /// </summary>
    /// <param name="mission">Current Mission</param>
    public void Init(LevelMission mission) {
        CurrentLevelMission = mission;

        // FindFlag and KillEnemy add progress after the text, for example the localised text
        // followed by "3 / 5". PointProtection and PointCapture show only the text, and any other
        // type leaves the label as it was.
        switch (CurrentLevelMission.MissionType) {
            case MissionType.FindFlag:
                missionLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("FindFlag") + CurrentLevelMission.CurrentAmount + " / " + CurrentLevelMission.NeededAmount;
                break;
            case MissionType.KillEnemy:
                missionLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("KillAll") + CurrentLevelMission.CurrentAmount + " / " + CurrentLevelMission.NeededAmount;
                break;
            case MissionType.PointProtection:
                missionLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("Protect");
                break;
            case MissionType.PointCapture:
                missionLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("Capture");
                break;
            default:
                break;
        }

        // Called after the label is set, so the marker matches the mission as it was passed in. It
        // is not refreshed later unless Init runs again.
        UpdateMissionStatus();
    }

    /// <summary>
    /// Changing mission status
    /// </summary>
    private void UpdateMissionStatus() {
        // Exactly one of the two markers is visible at a time.
        missionCompletedImage.SetActive(CurrentLevelMission.IsCompleted);
        missionInProgressImage.SetActive(!CurrentLevelMission.IsCompleted);
    }
}

/*
 * Reacts when the player-tagged collider enters, and calls level, mission or capture logic
 * according to triggerType. Enemy, Flag and Protection triggers switch themselves off after
 * firing. Capture stays on and pauses the capture timer when the player leaves.
 */
using UnityEngine;

public class InGameTrigger : MonoBehaviour
{
    [SerializeField] TriggerType triggerType;

    bool isActive;
    public bool IsActive
    {
        get { return isActive; }
        // Toggling the collider means an inactive trigger gets no callbacks. isActive starts
        // false, so nothing fires until it is set to true.
        set
        {
            isActive = value;
            triggerCollider.enabled = isActive;
        }
    }

    Collider triggerCollider;

    private void Awake()
    {
        triggerCollider = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != ReferenceController.Instance.Tag_Manager.tag_Player || !IsActive)
        {
            return;
        }

        ActivateTrigger();
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag != ReferenceController.Instance.Tag_Manager.tag_Player || !IsActive)
        {
            return;
        }

        // Only Capture reacts to leaving.
        switch (triggerType)
        {
            case TriggerType.Capture:
                ReferenceController.Instance.Panel_PointCapture.IsTimerEnabled = false;
                break;
        }
    }

    void ActivateTrigger()
    {
        switch (triggerType)
        {
            case TriggerType.Enemy:
                ReferenceController.Instance.CTR_Level.CurrentEnemyLevelController.Enemies_ActivatePatrolOnTrigger();
                IsActive = false;
                break;

            case TriggerType.Flag:
                ReferenceController.Instance.CTR_Missions.UpdateMissionStatus(MissionType.FindFlag, 1);
                IsActive = false;
                break;

            case TriggerType.Protection:
                ReferenceController.Instance.CTR_Level.CurrentEnemyLevelController.Enemies_ActivateWave();
                IsActive = false;
                break;

            // IsActive stays true here, so every re-entry calls Enemies_ActivateWave again.
            case TriggerType.Capture:
                ReferenceController.Instance.Panel_PointCapture.IsTimerEnabled = true;
                ReferenceController.Instance.Panel_PointCapture.gameObject.SetActive(true);
                ReferenceController.Instance.CTR_Level.CurrentEnemyLevelController.Enemies_ActivateWave();
                break;
        }
    }
}

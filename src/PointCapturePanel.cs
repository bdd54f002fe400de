using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down a capture timer on screen while enabled. When the timer reaches zero, it stops and
/// reports one point-capture completion to the missions controller.
/// </summary>
public class PointCapturePanel : MonoBehaviour
{
    [SerializeField]
    private Text timeCounter;

    public bool IsTimerEnabled { get; set; }

    private float captureTime;

    private void Update()
    {
        if (!IsTimerEnabled)
            return;

        UpdateCaptureTimer();
    }

    private void UpdateCaptureTimer()
    {
        captureTime -= Time.deltaTime;
        // Text shows the rounded seconds. For example, 2.6 s left shows "3".
        timeCounter.text = Mathf.RoundToInt(captureTime).ToString();

        // The timer disables itself first, so the mission update is sent only once.
        if(captureTime <= 0)
        {
            IsTimerEnabled = false;
            ReferenceController.Instance.CTR_Missions.UpdateMissionStatus(MissionType.PointCapture, 1);
        }
    }

    public void SetTimeAmount(float timeAmount)
    {
        captureTime = timeAmount;
    }
}

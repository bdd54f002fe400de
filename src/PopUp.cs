using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopUp : MonoBehaviour
{
    [SerializeField]
    private Button Button_Accept;
    [SerializeField]
    private Button Button_Close;
    [SerializeField]
    private Text Text_Message;
    [SerializeField]
    private Text Text_Accept;
    [SerializeField]
    private Text Text_Close;

    /// <summary>
    /// Show pop up with defined message and close button
    /// </summary>
    /// <param name="messageTag">Message tag of localization</param>
    /// <param name="closeTag">Message close tag of localization</param>
    public void ShowAlert(string messageTag, string closeTag)
    {
        // Disable accept button
        Button_Accept.gameObject.SetActive(false);
        Text_Message.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMessageText(messageTag);
        Text_Close.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMessageText(closeTag);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Show pop up with defined message, accept button and close button
    /// </summary>
    /// <param name="messageTag">Message text on dialog</param>
    /// <param name="acceptTag">Accept text on accept button</param>
    /// <param name="closeTag">Close text on close button</param>
    /// <param name="acceptAction">Action to invoke when click on the accept button</param>
    public void ShowDialog(string messageTag, string acceptTag, string closeTag, UnityAction acceptAction)
    {
        // clear listeners to change buttons actions
        Button_Accept.gameObject.SetActive(true);
        // Removing listeners stops a previous dialog's accept action from also firing.
        Button_Accept.onClick.RemoveAllListeners();

        Text_Message.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetDialogText(messageTag);

        // catch message for unlock weapon
        if (Text_Message.text == string.Empty)
        {
            Text_Message.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetDialogText("BuyWeapon") + " " + messageTag.Substring(4,messageTag.Length-4);
        }

        Text_Close.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetDialogText(closeTag);
        Text_Accept.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetDialogText(acceptTag);

        // Only the accept button is rewired. Close button listeners are left as they are.
        Button_Accept.onClick.AddListener(acceptAction);
        gameObject.SetActive(true);
    }
}

using Assets.Scripts;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one entry in the mission selection list. Init stores the level data and chooses one of
/// three looks. An opened level shows its name and image. A closed level whose previous level is
/// opened shows an unlock hint naming that level. Any other closed level shows a locked label.
/// Selection state toggles a highlight object, and clicks are forwarded to ItemAction, which the
/// owner must assign.
/// </summary>
public class MissionSelectionLevelItem : MonoBehaviour
{
    [SerializeField]
    private GameObject openedLevel;
    [SerializeField]
    private GameObject preOpenedLevel;
    [SerializeField]
    private GameObject selectionLevel;

    [Space]
    [SerializeField]
    private Image levelImage;
    [SerializeField]
    private Text openedLevelLabel;
    [SerializeField]
    private Text preOpenedLevelLabel;

    private bool isLevelSelected = false;

    public Action<MissionSelectionLevelItem> ItemAction;

    public LevelData LevelData { get; private set; }
    public bool IsLevelSelected
    {
        get { return isLevelSelected; }
        set 
        {
            isLevelSelected = value;
            // The highlight object always follows the flag, so setting the property is enough to
            // update the view.
            selectionLevel.SetActive(isLevelSelected);       
        }
    }

    public void Init(LevelData level)
    {
        LevelData = level;
        SetLevelItemStatus();
    }

    public void OnLevelItemClick()
    {
        // ItemAction is invoked without a null check, so the owner must assign it before the item
        // can be clicked.
        ItemAction(this);
    }

    private LevelItemStatus GetLevelItemStatus(LevelData level)
    {
        if(level.IsOpened)
        {
            return LevelItemStatus.Opened;
        }
        else
        {
            // The previous level is looked up by LevelIndex − 1 in LevelsList. For example, level
            // 3 is PreOpened when level 2 is opened, and Closed otherwise.
            return ReferenceController.Instance.CTR_Level.LevelsList[level.LevelIndex - 1].IsOpened ? LevelItemStatus.PreOpened : LevelItemStatus.Closed;
        }
    }

    private void SetLevelItemStatus()
    {
        LevelItemStatus levelItemStatus = GetLevelItemStatus(LevelData);

        openedLevel.SetActive(levelItemStatus == LevelItemStatus.Opened);
        // PreOpened and Closed share the same pre-opened view and differ only in label text.
        preOpenedLevel.SetActive(levelItemStatus != LevelItemStatus.Opened);

        switch(levelItemStatus)
        {
            case LevelItemStatus.Opened:
                // opened item will always has a name and image
                openedLevelLabel.text = LevelData.Name;
                levelImage.sprite = LevelData.LevelImage;
                break;

            case LevelItemStatus.PreOpened:
                // The hint is the localized "ToUnlock" text followed by the name of the previous
                // level that is already opened.
                preOpenedLevelLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("ToUnlock") + " - " + ReferenceController.Instance.CTR_Level.LevelsList[LevelData.LevelIndex - 1].Name;
                break;

            case LevelItemStatus.Closed:
                preOpenedLevelLabel.text = ReferenceController.Instance.LocalizationData_ScriptableObject.GetMissionText("Locked");
                break;
        }
    }
}

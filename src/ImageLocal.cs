/*
 * Sets this object's Image sprite once at Start, using the entry whose list position equals the
 * selected language id, so the list order must follow those ids.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageLocal : MonoBehaviour
{
    [SerializeField]
    private List<ImageLang> ImageLangList;

    private void Start()
    {
        var lang = ImageLangList[ReferenceController.Instance.LocalizationData_ScriptableObject.SelectedLanguageId];
        GetComponent<Image>().sprite = lang.LangSprite;
    }

    private void OnValidate()
    {
        foreach(var lang in ImageLangList)
        {
            lang.name = lang.Language.ToString();
        }
    }
}

[System.Serializable]
public class ImageLang
{
    [HideInInspector] public string name;
    public SystemLanguage Language;
    public Sprite LangSprite;
}

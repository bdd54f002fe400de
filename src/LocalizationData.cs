/*
 * Holds four translation tables (button, message, dialog and mission texts), each a key list plus
 * one value list per language, matched to the keys by position. ApplyLanguage picks the language
 * id from the device language and writes translations into every UI Text whose object name equals
 * a button key. The Get methods look up single strings by key for the selected language.
 * OnValidate copies key names onto the values so inspector entries show which key they translate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationData : ScriptableObject
{
    /// <summary>
    /// Index into each language list, set by ApplyLanguage.
    /// </summary>
    public int SelectedLanguageId;

    [Header("Button Texts")]
    [SerializeField] private List<TranslationKey> TranslationKeys;
    [SerializeField] private List<TranslationLanguage> TranslationLanguages;

    [Header("Message Texts")]
    [SerializeField] private List<TranslationKey> MessageKeys;
    [SerializeField] private List<TranslationLanguage> MessageLanguages;

    [Header("Dialog Texts")]
    [SerializeField] private List<TranslationKey> DialogKeys;
    [SerializeField] private List<TranslationLanguage> DialogLanguages;

    [Header("Missions Texts")]
    [SerializeField] private List<TranslationKey> MissionsKeys;
    [SerializeField] private List<TranslationLanguage> MissionsLanguages;

    /// <summary>
    /// Each language's value list must be no longer than its key list, since value i takes the name
    /// of key i.
    /// </summary>
    private void OnValidate()
    {
        foreach (var item in TranslationKeys)
        {
            item.SetName();
        }

        foreach (var item in TranslationLanguages)
        {
            for (int i = 0; i < item.TranslationValues.Count; i++)
            {
                item.TranslationValues[i].name = TranslationKeys[i].name;
            }
        }

        foreach (var item in MessageKeys)
        {
            item.SetName();
        }

        foreach (var item in MessageLanguages)
        {
            for (int i = 0; i < item.TranslationValues.Count; i++)
            {
                item.TranslationValues[i].name = MessageKeys[i].name;
            }
        }


        foreach (var item in DialogKeys)
        {
            item.SetName();
        }

        foreach (var item in DialogLanguages)
        {
            for (int i = 0; i < item.TranslationValues.Count; i++)
            {
                item.TranslationValues[i].name = DialogKeys[i].name;
            }
        }

        foreach (var item in MissionsKeys)
        {
            item.SetName();
        }

        foreach (var item in MissionsLanguages)
        {
            for (int i = 0; i < item.TranslationValues.Count; i++)
            {
                item.TranslationValues[i].name = MissionsKeys[i].name;
            }
        }
    }

    public void ApplyLanguage()
    {
        // The loop only matches the enum value equal to the system language, so the result is 1
        // for Russian and 0 for anything else.
        foreach(SystemLanguage lang in Enum.GetValues(typeof(SystemLanguage)))
        {
            if (lang == Application.systemLanguage)
            {
                if (lang == SystemLanguage.Russian)
                    SelectedLanguageId = 1;
                else
                    SelectedLanguageId = 0;
                break;
            }
        }

        // FindObjectsOfTypeAll also returns Text components on inactive objects, so hidden panels
        // are translated too.
        var allTexts = Resources.FindObjectsOfTypeAll<Text>();

        // Only the list at SelectedLanguageId is applied; value j goes to every Text whose
        // GameObject name equals button key j.
        for (int i = 0; i < TranslationLanguages.Count; i++)
        {
            if (i != SelectedLanguageId)
                continue;

            for (int j = 0; j < TranslationLanguages[i].TranslationValues.Count; j++)
            {
                var texts = allTexts.Where(c => c.name == TranslationKeys[j].Key).ToArray();

                foreach (var text in texts)
                text.text = TranslationLanguages[i].TranslationValues[j].Value;
            }
        }
    }

    /// <summary>
    /// A linear scan with no early exit: with duplicate keys the last match wins, and an unknown
    /// tag returns an empty string. The dialog and mission lookups below work the same way on their
    /// own tables.
    /// </summary>
    public string GetMessageText(string tag)
    {
        var ret = string.Empty;

        for (int i = 0; i < MessageKeys.Count; i++)
        {
            if (tag == MessageKeys[i].Key)
                ret = MessageLanguages[SelectedLanguageId].TranslationValues[i].Value;
        }

        return ret;
    }

    public string GetDialogText(string tag)
    {
        var ret = string.Empty;

        for (int i = 0; i < DialogKeys.Count; i++)
        {
            if (tag == DialogKeys[i].Key)
                ret = DialogLanguages[SelectedLanguageId].TranslationValues[i].Value;
        }

        return ret;
    }

    public string GetMissionText(string tag)
    {
        var ret = string.Empty;

        for (int i = 0; i < MissionsKeys.Count; i++)
        {
            if (tag == MissionsKeys[i].Key)
                ret = MissionsLanguages[SelectedLanguageId].TranslationValues[i].Value;
        }

        return ret;
    }
}


[Serializable]
public class TranslationKey
{
    [HideInInspector] public string name;
    public string Key;

    public void SetName()
    {
        name = Key;
    }
}

[Serializable]
public class TranslationValue
{
    [HideInInspector]
    public string name;
    public string Value;
}

[Serializable]
public class TranslationLanguage
{
    public string name;
    public List<TranslationValue> TranslationValues;
}

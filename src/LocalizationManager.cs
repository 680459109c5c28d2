/*
 * Loads a JSON key/value table for the chosen language from Resources and serves lookups through a
 * static instance. The Language enum value indexes FilesNames and TextName directly, so both
 * arrays must follow the enum order. At start it picks a default from the system language, lets a
 * saved PlayerPrefs value override it, and loads that table. Switching languages reloads the
 * table, refreshes every registered LocalizedText and saves the choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;
    public string FileName;


    private  Dictionary<string, string> localizedText;
    private bool isReady=false;

    public Language MyLanguage;

    public string[] FilesNames;
    public string[] TextName;

    public List<TextAsset> Files;
    public List<LocalizedText> Texts;
    [SerializeField]
    private int defaultLanguage;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        Load();


    }


    public void LoadLocalizedText(string fileName)
    {
        // The dictionary is replaced on each load, so no key from the previous language remains,
        // and a duplicate key in one file makes Dictionary.Add throw.
        localizedText = new Dictionary<string, string>();
        var loadFile = Resources.Load<TextAsset>(fileName);

        LocalizationData localizationData = JsonUtility.FromJson<LocalizationData>(loadFile.ToString());
        for (int i = 0; i < localizationData.items.Length; i++)
        {
            localizedText.Add(localizationData.items[i].key, localizationData.items[i].value);

        }


        isReady = true;

    }

    internal string GetCurrentLanguage()
    {
        return TextName[(int)MyLanguage];
    }

    private string missingTextString = "Localized text not found";
    public string GetLocalizedValue(string key)
    {
        // A missing key returns the placeholder text instead of throwing, so an untranslated key
        // is visible in the UI.
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }



    public bool GetIsReady()
    {
        return isReady;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("language", (int)MyLanguage);
        PlayerPrefs.Save();

    }

    public void Load()
    {
        SystemLanguage currentLanguage = Application.systemLanguage;

        switch (currentLanguage)
        {
            case SystemLanguage.English:
                defaultLanguage = (int)Language.EN;
                break;

            case SystemLanguage.Arabic:
                defaultLanguage = (int)Language.AR;
                break;
            case SystemLanguage.French:
                defaultLanguage = (int)Language.FR;
                break;
            case SystemLanguage.Chinese:
                defaultLanguage = (int)Language.CN;
                break;
            case SystemLanguage.Japanese:
                defaultLanguage = (int)Language.JP;
                break;

            default:
                defaultLanguage = (int)Language.EN;
                break;

        }
       // A stored choice wins over the system default; e.g. a German system falls through to EN
       // unless a language was saved before.
       MyLanguage = (Language)PlayerPrefs.GetInt("language", defaultLanguage);

        
         UpdateLanguage();
    }

    public void UpdateLanguage()
    {
        LoadLocalizedText(FilesNames[(int)MyLanguage]);
        FindObjectsOfType<Text>();
        foreach (var item in Texts)
        {
            item.ChangeValue();
        }


    }

    public void NextLanguage()
    {
        // Moves forward through the file list and wraps from the last index back to EN; with five
        // files, index 4 goes to EN.
        if ((int)MyLanguage < FilesNames.Length - 1)
        {
            MyLanguage = MyLanguage + 1;
        }
        else
        {
            MyLanguage = Language.EN;
        }
     
            UpdateLanguage();
        Save();
    }

    public void PreviousLanguage()
    {

        if ((int)MyLanguage> 0)
        {
            MyLanguage = MyLanguage - 1;
        }
        else
        {
            // Wraps from the first index to the last file, e.g. index 0 becomes 4 when there are
            // five files.
            MyLanguage = (Language)(FilesNames.Length-1);
        }

        UpdateLanguage();
        Save();
    }
}

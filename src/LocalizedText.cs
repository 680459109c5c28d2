/*
 * Keeps a UI Text in sync with the current language by registering with LocalizationManager, which
 * calls ChangeValue on every language switch, and unregistering on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;

    public void Start()
    {
        LocalizationManager.instance.Texts.Add(this);
        ChangeValue();
    }



    public  void ChangeValue()
    {
        Text text = GetComponent<Text>();
        text.text = LocalizationManager.instance.GetLocalizedValue(key);

    }

    private void OnDestroy()
    {
        LocalizationManager.instance.Texts.Remove(this);    
    }

}

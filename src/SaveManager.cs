/*
 * On Start it loads, marks the game as loaded, then asks OfflineEarning for the offline earnings.
 * Saving on pause or quit waits for gameLoaded, so nothing is written before Load has run.
 */
using UnityEngine;

/// <summary>
/// Keeps the progress in PlayerPrefs. A first run takes the scene's initial values and saves them.
/// </summary>
public class SaveManager : SingletonMonoBehaviour<SaveManager>
{
    public bool gameLoaded;
    public Canon[] Canons;
    public UltiPower Ulti;

    void Start()
    {
        Load();
        gameLoaded = true;
        OfflineEarning.Instance.GetOfflineEarnings();
    }

    public void Save()
    {
        PlayerPrefs.SetFloat("Gold", GameManager.Instance.MyPlayerProfile.Gold);
        PlayerPrefs.SetInt("Level", GameManager.Instance.MyPlayerProfile.Level);
        PlayerPrefs.SetString("Name", ApiManager.Instance.Name);
        foreach (Canon canon in Canons)
        {
            canon.Save();
        }
        Ulti.Save();
        // Writes all the keys set above to storage.
        PlayerPrefs.Save();
    }

    public void Load()
    {
        // The Gold key, which every Save writes, marks a run that has saved before; without it
        // UpdateGame runs and Save writes the result as the first save.
        if (!PlayerPrefs.HasKey("Gold"))
        {
            ApiManager.Instance.UpdateGame();
            Save();
            return;
        }

        GameManager.Instance.MyPlayerProfile.SetGold(PlayerPrefs.GetFloat("Gold"));
        GameManager.Instance.MyPlayerProfile.Level = PlayerPrefs.GetInt("Level", 1);
        ApiManager.Instance.SetName(PlayerPrefs.GetString("Name"));
        foreach (Canon canon in Canons)
        {
            canon.Load();
        }
        Ulti.Load();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause && gameLoaded)
        {
            Save();
        }
    }

    void OnApplicationQuit()
    {
        if (gameLoaded)
        {
            Save();
        }
    }
}

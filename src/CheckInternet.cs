/*
 * Publishes the last-awakened component as a static Instance that survives scene loads, for
 * connectivity checks.
 */
using UnityEngine;

public partial class CheckInternet : MonoBehaviour
{
    public static CheckInternet Instance;
    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {       
    }
    public bool CheckConnexion()
    {
        // Only an exact empty string counts as offline; null or any other text returns true.
        if (GetHtmlFromUri("http://google.com") == "")
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}

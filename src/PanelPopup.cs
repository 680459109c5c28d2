/*
 * A panel that writes its message text first, then opens.
 */
using UnityEngine.UI;

public class PanelPopup : Panel
{
    public Text MessageTxt;

    public void Open(string message)
    {
        MessageTxt.text = message;
        Open();
    }
}

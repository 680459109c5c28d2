/*
 * Popup that displays a single line of text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePopUp : DefultPopup
{

    public Text message;
    public void SetMessage(string text)
    {
        message.text = text;
    }

}

using UnityEngine.Events;
using UnityEngine.UI;

public class PanelBuy : Panel
{
    public Text NameTxt;
    public Text PriceTxt;
    public Button BuyBtn;

    public void Open(string name, string price, UnityAction buy)
    {
        NameTxt.text = name;
        PriceTxt.text = price;
        // Cleared first, so a second opening buys only the cannon shown.
        BuyBtn.onClick.RemoveAllListeners();
        BuyBtn.onClick.AddListener(buy);
        Open();
    }
}

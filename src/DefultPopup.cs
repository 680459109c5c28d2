/// <summary>
/// A panel whose ClosePanelNoSound just calls Close; TitleController closes its popups through it.
/// </summary>
public class DefultPopup : Panel
{
    public void ClosePanelNoSound()
    {
        Close();
    }
}

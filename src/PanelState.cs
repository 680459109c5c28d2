/// <summary>
/// The two states a panel can be in: open or closed.
/// </summary>
public enum PanelState
{
    Open,
    Close
}

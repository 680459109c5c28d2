/// <summary>
/// A cannon's lock state; in the scene only Canon1 starts UnLocekd.
/// </summary>
public enum CanonStatu
{
    Locked,
    UnLocekd
}

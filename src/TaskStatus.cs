/// <summary>
/// A task's two states: still pending, or done.
/// </summary>
public enum TaskStatus
{
    Pending,
    Done
}

/// <summary>
/// Game states; GameManager starts at GameOver, and TitleController.StartAnim sets Finish.
/// </summary>
public enum GameStatu
{
    Finish,
    GameOver
}

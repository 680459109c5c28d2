/// <summary>
/// Singleton linking strike, player, profile and game-over panel; its state starts at GameOver, and
/// DoubleGold doubles the gold.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager>
{
    public GameStatu GameStatu = GameStatu.GameOver;
    public Strike MyStrike;
    public Player MyPlayer;
    public PlayerProfile MyPlayerProfile;
    public PanelGameOver PanelGameOver;

    public void DoubleGold()
    {
        MyPlayerProfile.SetGold(MyPlayerProfile.Gold * 2);
    }
}

/// <summary>
/// 轮到哪一方，回合数 (每换一方加一)
/// </summary>
public class PVEPlayer
{
    /// <summary>
    /// Tracks whose turn it is, plus a round counter that SetCurrentPlayer increments on every
    /// call, even when the side does not change.
    /// </summary>
    public int round;
    private PVEDef.Controller currentPlayer;

    public PVEDef.Controller GetCurrentPlayer()
    {
        return currentPlayer;
    }

    public void SetCurrentPlayer(PVEDef.Controller _side)
    {
        currentPlayer = _side;
        round++;
    }
}

/// <summary>
/// PVP 战斗资料
/// </summary>
public class DefFight
{
    public class FightPlayerData
    {
        public int hp;
    }
}

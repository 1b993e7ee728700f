/*
 * Owns one instance of each game data store and gives the rest of the client a single place to
 * reach them. The constructor builds all fifteen stores. Destroy calls Destroy on the first ten,
 * in declaration order, and then sets every field to null, so the manager and its stores can't be
 * used afterwards.
 */
using VALBEZA;

public class DataManager
{
    public const int CMD_TOTAL = 19;

    public DataAccount account;
    public DataCharacter character;
    public DataBag bag;
    public DataReadyFight readyFight;
    public DataEquipBag equipData;
    public DataChapter chapter;
    public DataGuide guide;
    public DataFriends friends;
    public DataMail mail;
    public DataSign sign;
    public DataCardGroup cardGroup;
    public DataSkill skillData;
    public DataBlackMarket blackMarket;
    public DataMission mission;
    public DataNewHandSign newHandSign;
    /// <summary>
    /// 指令总数(收发)
    /// </summary>
    public int cmdCount;

    public DataManager()
    {
        Init();
    }

    /// <summary>
    /// Every store is created eagerly, so callers can reach any of them as soon as the manager
    /// exists.
    /// </summary>
    void Init()
    {
        account = new DataAccount();
        character = new DataCharacter();
        bag = new DataBag();
        readyFight = new DataReadyFight();
        equipData = new DataEquipBag();
        chapter = new DataChapter();
        guide = new DataGuide();
        friends = new DataFriends();
        mail = new DataMail();
        sign = new DataSign();
        cardGroup = new DataCardGroup();
        skillData = new DataSkill();
        blackMarket = new DataBlackMarket();
        mission = new DataMission();
        newHandSign = new DataNewHandSign();
    }

    public void Destroy()
    {
        account.Destroy();
        account = null;
        character.Destroy();
        character = null;
        bag.Destroy();
        bag = null;
        readyFight.Destroy();
        readyFight = null;
        equipData.Destroy();
        equipData = null;
        chapter.Destroy();
        chapter = null;
        guide.Destroy();
        guide = null;
        friends.Destroy();
        friends = null;
        mail.Destroy();
        mail = null;
        sign.Destroy();
        sign = null;

        // From here on, the stores are released without Destroy being called on them.
        cardGroup = null;
        skillData = null;
        blackMarket = null;
        mission = null;
        newHandSign = null;
    }
}
